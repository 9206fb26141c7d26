/*
 * Contract for a class entry in the older training model: number, index, UUID and name, display
 * and selection state, color, shortcut key and weight, plus minimum width, height and score.
 */
using System.Windows;

namespace DalmeDor.Model.OldData.TrainModels
{
    public interface IClass
    {
        int Num { get; set; }
        int Idx { get; set; }
        string UUID { get; set; }
        string ClassName { get; set; }
        bool IsShow { get; set; }
        bool IsSelected { get; set; }

        string Color { get; set; }
        int ShortKey { get; set; }
        int Weight { get; set; }

        int MinWidth { get; set; }
        int MinHeight { get; set; }
        double MinScore { get; set; }
    }
}
