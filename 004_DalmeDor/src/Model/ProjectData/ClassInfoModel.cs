/*
 * Holds the project's class list and the selected class for binding. It hands out detached copies
 * of the list, with an optional extra unlabeled entry, and writes weights back from such a copy by
 * matching PrimaryKey.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.ProjectData
{
    public class ClassInfoModel : ObservableObject
    {
        public ClassInfoModel()
        {
            this.ClassList = new ObservableCollection<ClassModel>();
        }

        private bool _isPixelWiseOnOff = true;
        private ObservableCollection<ClassModel> _classList;
        /// <summary>
        /// Replacing the collection raises PropertyChanged; adding or removing items is reported by
        /// the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<ClassModel> ClassList { get => _classList; set { _classList = value;  RaisePropertyChanged(nameof(this.ClassList)); } }

        private ClassModel _selectedClass;
        public ClassModel SelectedClass
        {
            get => _selectedClass;
            set
            {
                _selectedClass = value; 
                RaisePropertyChanged(nameof(this.SelectedClass));
            }
        }

        private bool _isOneClass;
        public bool IsOneClass { get => _isOneClass; set { _isOneClass = value; RaisePropertyChanged(nameof(this.IsOneClass)); } }

        public bool IsPixelWiseOnOff { get => _isPixelWiseOnOff; set { _isPixelWiseOnOff = value; RaisePropertyChanged(nameof(this.IsPixelWiseOnOff)); } }

        /// <summary>
        /// Each element is copied with ClassModel.Clone, a memberwise copy: edits to scalar values
        /// on a copy leave the original alone, but the rank lists stay shared.
        /// </summary>
        public IList<ClassModel> GetClassListCopy(bool UnLabledAdd)
        {
            if (this.ClassList == null)
            {
                return new List<ClassModel>();
            }

            var list = new List<ClassModel>();
            foreach (var item in this.ClassList)
            {
                list.Add((ClassModel)item.Clone());
            }

            if (UnLabledAdd)
            {
                // The extra entry takes the next Num after the highest, or 1 for an empty list
                // through DefaultIfEmpty; Nums 1, 2 and 5 give 6. It gets a new Guid on every
                // call, so two copies never share its key.
                list.Add(new ClassModel()
                {
                    Num = list.Select(c => c.Num).DefaultIfEmpty().Max() + 1,
                    PrimaryKey = System.Guid.NewGuid(),
                    ClassType = ClassType.Unlabeled,
                    Color = Brushes.White.Color.ToString(),
                    Name = ClassType.Unlabeled.ToString()
                });
            }

            return list;
        }

        // 존재하는 class 에 대해서만 변경 내용 갱신
        public void SetMatchClassWeightChange(IList<ClassModel> ClassList)
        {
            // Only Weight is copied back. Null items and items whose PrimaryKey has no match here
            // are skipped, and only the first match is updated.
            if(ClassList == null)
            {
                return;
            }

            foreach (var item in ClassList)
            {
                // The parameter hides the property, so this.ClassList is needed to reach the
                // stored collection.
                var exist = this.ClassList.FirstOrDefault(c => c.PrimaryKey == item?.PrimaryKey);
                if (exist != null && item != null)
                {
                    exist.Weight = item.Weight;
                }
            }
        }
    }
}
