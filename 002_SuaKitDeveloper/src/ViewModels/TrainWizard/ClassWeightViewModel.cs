/*
 * Backs a class-weight editor with an IsEnabled flag and a ClassModel collection for binding. Two
 * commands raise or lower, by one step, the Weight of a ClassWeightModel passed as the command
 * parameter. Both commands ignore null and any parameter whose runtime type is not exactly
 * ClassWeightModel, subclasses included.
 */
using CyteVel.ViewModels.Base;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Train;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.CommandWpf;
using System.Windows.Input;

namespace CyteVel.ViewModels.TrainWizard
{
    public class ClassWeightViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// Only stored and announced for binding; the commands do not check it.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                _IsEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }

        private bool _IsEnabled = true;

        
        public ObservableCollection<ClassModel> Classes
        {
            get
            {
                return _Classes;
            }

            set
            {
                _Classes = value;
                RaisePropertyChanged("Classes");
            }
        }
        private ObservableCollection<ClassModel> _Classes = new ObservableCollection<ClassModel>();
        #endregion Properties

        #region Command

        public ICommand WeightPlusCommand { get; set; }
        public ICommand WeightMinusCommand { get; set; }

        #endregion Command

        #region Constructor

        public ClassWeightViewModel()
        {
            InitData();
            InitCommand();
        }        

        #endregion Constructor

        #region Init

        private void InitData()
        {
        }

        private void InitCommand()
        {
            WeightPlusCommand = new RelayCommand<object>(OnPlusWeight, false);
            WeightMinusCommand = new RelayCommand<object>(OnMinusWeight, false);
        }


        #endregion Init

        #region Method

        /// <summary>
        /// Lowers Weight by one but never below zero: 2 becomes 1, 1 becomes 0, and 0 stays 0.
        /// </summary>
        private void OnMinusWeight(object obj)
        {
            if(obj == null || obj.GetType() != typeof(ClassWeightModel))
            {

            }
            else
            {
                var target = obj as ClassWeightModel;
                if (target.Weight <= 0)
                    return;

                target.Weight--;    
            }

        }

        /// <summary>
        /// Raises Weight by one, with no upper bound applied here.
        /// </summary>
        private void OnPlusWeight(object obj)
        {
            if (obj == null || obj.GetType() != typeof(ClassWeightModel))
            {

            }
            else
            {
                var target = obj as ClassWeightModel;
                target.Weight++;
            }
        }

        #endregion Method
    }
}
