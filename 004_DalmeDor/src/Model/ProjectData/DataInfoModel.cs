/*
 * Carries the counts of a data summary: total, selected, viewed, labeled and per set. Every setter
 * raises PropertyChanged so bound labels refresh.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.ProjectData
{
    public class DataInfoModel : ObservableObject
    {
        private int _total;
        private int _selected;
        private int _views;
        private int _labeled;
        private int _train;
        private int _validation;
        private int _test;

        /// <summary>
        /// The counts are independent; nothing here keeps them consistent, so Labeled exceeding
        /// Total, for example, would be stored without complaint.
        /// </summary>
        public int Total { get => _total; set { _total = value; RaisePropertyChanged(nameof(this.Total)); } }
        public int Selected { get => _selected; set { _selected = value; RaisePropertyChanged(nameof(this.Selected)); } }
        public int Views { get => _views; set { _views = value; RaisePropertyChanged(nameof(this.Views)); } }
        public int Labeled { get => _labeled; set { _labeled = value; RaisePropertyChanged(nameof(this.Labeled)); } }
        public int Train { get => _train; set { _train = value; RaisePropertyChanged(nameof(this.Train)); } }
        public int Validation { get => _validation; set { _validation = value; RaisePropertyChanged(nameof(this.Validation)); } }
        public int Test { get => _test; set { _test = value; RaisePropertyChanged(nameof(this.Test)); } }
    }
}
