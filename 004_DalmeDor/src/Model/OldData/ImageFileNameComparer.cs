/*
 * Orders ImageModel items by the file name of their first image file, ignoring case, for anything
 * that takes an IComparer<ImageModel>, such as List.Sort.
 */
using DalmeDor.Model.ProjectData;
using System.Collections.Generic;

namespace DalmeDor.Model.OldData
{
    public class ImageFileNameComparer : IComparer<ImageModel>
    {
        public int Compare(ImageModel x, ImageModel y)
        {
            // A null x sorts first, and when both are null the result is -1, not 0.
            if (x == null)
            {
                return -1;
            }
            else if (y == null)
            {
                return 1;
            }
            else
            {
                return x.ImageFiles[0].FileName.ToLower().CompareTo(y.ImageFiles[0].FileName.ToLower());
            }
        }
    }
}
