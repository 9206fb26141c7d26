/*
 * Holds a title and a class value, each with its own color string.
 */
namespace DalmeDor.Model.Drawing
{
    public class ShowClassModel
    {
        public string Title { get; set; }
        public string TitleColor { get; set; }
        public string ClassValue { get; set; }
        public string ClassColor { get; set; }
    }
}
