/*
 * Holds classification training parameters and the list of already trained models that training
 * can continue from. Selecting a trained model copies its Guid and CreationDate into DataModel's
 * ContinueModel fields. Init restores the defaults, sets LearningMethod to New, and reselects the
 * first entry of TrainedList.
 */
using CyteVel.ViewModels.Base;
using DalmeDor.Model.Train;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Core;
using System;
using System.Collections.ObjectModel;
using DalmeDor;

namespace CyteVel.ViewModels.TrainWizard.Parameter
{
    public class ClassficationParamViewModel : BaseViewModel, ITrainWizardParameter
    {
        #region Property

        public ClassficationParamModel DataModel
        {
            get { return _DataModel; }
            set
            {
                _DataModel = value;
                RaisePropertyChanged("DataModel");
            }
        }
        private ClassficationParamModel _DataModel = new ClassficationParamModel();

        public ObservableCollection<TrainDataModel> TrainedList
        {
            get
            {
                return _TrainedList;
            }
            set
            {
                _TrainedList = value;
                RaisePropertyChanged("TrainedList");
            }
        }
        /// <summary>
        /// Starts empty; Init only selects from it when it holds at least one entry.
        /// </summary>
        private ObservableCollection<TrainDataModel> _TrainedList = new ObservableCollection<TrainDataModel>();

        public TrainDataModel SelectedTrainedModel
        {
            get
            {
                return _SelectedTrainedModel;
            }
            set
            {
                _SelectedTrainedModel = value;
                RaisePropertyChanged("SelectedTrainedModel");

                // A null selection keeps the ContinueModel values of the previous selection in
                // DataModel.
                if(value != null)
                {
                    DataModel.ContinueModelGUID = value.Guid;
                    DataModel.ContinueModelCreationDate = value.CreationDate;
                }
            }
        }
        private TrainDataModel _SelectedTrainedModel = null;



        #endregion Property

        #region Constructor


        public ClassficationParamViewModel()
        {
        }       

        #endregion Constructor

        #region Init

        public void Init()
        {
            //Image Classfitcation
            if (DataModel == null)
                return;


            DataModel.Epochs = 100;
            // The validation ratio is reset to 20 only while it is enabled; otherwise the previous
            // value is kept.
            if (DataModel.IsEnableValidSetRatio)
            {
                DataModel.ValidSetRatio = 20;
            }
            DataModel.ModelSelection = 1;
            DataModel.MinEpochs = 0;
            DataModel.Patience = 0;
            DataModel.LearningMethod = LearningMethods.New;
            DataModel.ModelCapacity = ModelCapacityTypes.Normal;
            DataModel.LearningMethod = LearningMethods.New;

            // Clears IsSelected on every non-null entry, then selects the first entry through the
            // property so its setter fills ContinueModelGUID and ContinueModelCreationDate. An
            // empty list leaves the selection and those fields as they were.
            if (TrainedList != null && TrainedList.Count > 0)
            {
                foreach(var item in TrainedList)
                {
                    if (item != null)
                        item.IsSelected = false;
                }
                SelectedTrainedModel = TrainedList[0];
            }
        }

        #endregion Init
    }
}
