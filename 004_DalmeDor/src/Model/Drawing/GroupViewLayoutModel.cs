namespace DalmeDor.Model.Drawing
{
    // One layout of the group (multi-image) viewer: images per row and rows.
    public class GroupViewLayoutModel
    {
        /// <summary>
        /// Not validated: zero or negative counts are stored as passed.
        /// </summary>
        public GroupViewLayoutModel(int column, int row)
        {
            Column = column;
            Row = row;
        }

        public int Column { get; }

        public int Row { get; }
    }
}
