/*
 * Observable tag record with a number, a key, a name and per-split image counts for train,
 * validation and test. Every setter except PrimaryKey's raises PropertyChanged, so counts shown in
 * a bound list refresh when they are updated.
 */
using GalaSoft.MvvmLight;
using System;

namespace DalmeDor.Model.ProjectData
{
    public class TagModel : ObservableObject
    {
        private int _num;
        public int Num
        {
            get { return _num; }
            set { _num = value; RaisePropertyChanged(nameof(Num)); }
        }

        private Guid _primaryKey;
        public Guid PrimaryKey
        {
            get { return _primaryKey; }
            // Raises no notification, so changing the key after binding does not show in views.
            set { _primaryKey = value; }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged(nameof(Name)); }
        }

        /// <summary> 그룹별이 아닌, Image별 TagCnt  </summary>
        private int _trainCount;
        public int TrainCount
        {
            get { return _trainCount; }
            set { _trainCount = value; RaisePropertyChanged(nameof(TrainCount)); }
        }

        /// <summary>
        /// Counts start at zero; nothing here keeps them consistent with one another or
        /// non-negative.
        /// </summary>
        private int _validationCount;
        public int ValidationCount
        {
            get { return _validationCount; }
            set { _validationCount = value; RaisePropertyChanged(nameof(ValidationCount)); }
        }

        private int _testCount;
        public int TestCount
        {
            get { return _testCount; }
            set { _testCount = value; RaisePropertyChanged(nameof(TestCount)); }
        }
    }
}
