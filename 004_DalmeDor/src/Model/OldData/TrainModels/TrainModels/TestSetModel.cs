/*
 * Bindable row describing one test set: a number, total and labeled image counts, and a size text.
 * Each setter stores its value and raises PropertyChanged without comparing it to the old one.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.OldData.TrainModels.TrainModels
{
    public class TestSetModel : ObservableObject
    {
        private int _num;
        private int _totalImageCount;
        private int _labeledImageCount;
        private string _size;
                
        public int Num
        {
            get => _num;
            set
            {
                _num = value;
                RaisePropertyChanged(nameof(Num));
            }
        }
        /// <summary>
        /// Nothing here keeps LabeledImageCount at or below this total.
        /// </summary>
        public int TotalImageCount
        {
            get => _totalImageCount;
            set
            {
                _totalImageCount = value;
                RaisePropertyChanged(nameof(TotalImageCount));
            }
        }
        public int LabeledImageCount
        {
            get => _labeledImageCount;
            set
            {
                _labeledImageCount = value;
                RaisePropertyChanged(nameof(LabeledImageCount));
            }
        }
        /// <summary>
        /// Size is free text; nothing here parses it or ties it to the image counts.
        /// </summary>
        public string Size
        {
            get => _size;
            set
            {
                _size = value;
                RaisePropertyChanged(nameof(Size));
            }
        }
    }
}
