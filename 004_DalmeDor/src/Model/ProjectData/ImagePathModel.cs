/*
 * Describes one image file inside an image entry: its number, order within its group, file name,
 * original and current paths, and a validity flag. It also holds two session-only fields for a
 * temporary number and set. Setters store values directly, and every one except OriginPath raises
 * a change notice each time.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace DalmeDor.Model.ProjectData
{
    public class ImagePathModel : ObservableObject
    {
        private int _num;
        private int _orderInGroup;
        private string _fileName;
        private string _originPath;
        private string _filePath;
        /// <summary>
        /// Starts true, so a file counts as valid until code marks it otherwise. The flag is saved.
        /// </summary>
        private bool _isValid = true;
        private int _TempNum;
        private ImageSet _TempSet;


        public int Num
        {
            get { return _num; }
            set
            {
                _num = value;
                RaisePropertyChanged("Num");
            }
        }
        public int OrderInGroup
        {
            get { return _orderInGroup; }
            set
            {
                _orderInGroup = value;
                RaisePropertyChanged("OrderInGroup");
            }
        }
        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                RaisePropertyChanged("FileName");
            }
        }
        /// <summary>
        /// Stores the value without a change notice, so views bound to it do not update when it
        /// changes after loading. FilePath is separate and does announce its changes.
        /// </summary>
        public string OriginPath
        {
            get { return _originPath; }
            set { _originPath = value; }
        }
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                RaisePropertyChanged("FilePath");
            }
        }
        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                _isValid = value;
                RaisePropertyChanged("IsValid");
            }
        }
        /// <summary>
        /// Not saved with the project, and neither is TempSet. Both return to zero or null after a
        /// reload.
        /// </summary>
        [JsonIgnore]
        public int TempNum
        {
            get { return _TempNum; }
            set
            {
                _TempNum = value;
                RaisePropertyChanged("TempNum");
            }
        }
        [JsonIgnore]
        public ImageSet TempSet
        {
            get { return _TempSet; }
            set
            {
                _TempSet = value;
                RaisePropertyChanged("TempSet");
            }
        }
    }
}
