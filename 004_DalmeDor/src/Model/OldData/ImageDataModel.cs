/*
 * Holds a file path and four integer properties, ImageCh, ImageBit, ImageWidth and ImageHeight.
 * Each is a plain pass-through to its backing field, with no validation or change notification, so
 * any value is kept as given, including zero or a negative.
 */
namespace DalmeDor.Model.OldData
{
    public class ImageDataModel
    {
        public string FilePath { get; set; }

        private int _imageCh;
        public int ImageCh
        {
            get { return _imageCh; }
            set { _imageCh = value; }
        }

        private int _imageBit;
        public int ImageBit
        {
            get { return _imageBit; }
            set { _imageBit = value; }
        }

        private int _imgWidth;
        public int ImageWidth
        {
            get { return _imgWidth; }
            set { _imgWidth = value; }
        }

        private int _imgHeight;
        public int ImageHeight
        {
            get { return _imgHeight; }
            set { _imgHeight = value; }
        }
    }
}
