/*
 * Holds the parameters of this classification variant for binding. Init puts them back to their
 * defaults: 100 epochs, model selection 1, minimum epochs and patience 0, and normal model
 * capacity.
 */
using CyteVel.ViewModels.Base;
using DalmeDor.Model.Core;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Train;

namespace CyteVel.ViewModels.TrainWizard.Parameter
{
    public class ClassficationICParamViewModel : BaseViewModel, ITrainWizardParameter
    {
        #region Property

        public ClassficationICParamModel DataModel
        {
            get { return _DataModel; }
            set
            {
                _DataModel = value;
                RaisePropertyChanged("DataModel");
            }
        }
        private ClassficationICParamModel _DataModel = new ClassficationICParamModel();

        #endregion Property

        #region Constructor

        public ClassficationICParamViewModel()
        {
        }

        #endregion Constructor

        #region Init

        /// <summary>
        /// Does nothing when DataModel has been set to null.
        /// </summary>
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
            DataModel.ModelCapacity = ModelCapacityTypes.Normal;
        }
        #endregion Init
    }
}
