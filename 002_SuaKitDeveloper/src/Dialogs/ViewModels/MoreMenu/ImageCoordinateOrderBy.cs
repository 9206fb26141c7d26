using System.Collections.Generic;
using DalmeDor.Model.ProjectData;

namespace CyteVel.Dialogs.ViewModels.MoreMenu
{
    /// <summary>
    /// Orders labels by their place on the image: top to bottom, then left to right.
    /// </summary>
    public class ImageCoordinateOrderBy : IComparer<LabelModel>
    {
        public int Compare(LabelModel x, LabelModel y)
        {
            // Y is compared first, so rows come before columns; X only breaks ties between labels
            // on the same row.
            int result = x.Position.Y.CompareTo(y.Position.Y);
            return result != 0 ? result : x.Position.X.CompareTo(y.Position.X);
        }
    }
}
