/*
 * Holds the multi-input classification parameters for binding. Init restores the defaults: 100
 * epochs, model selection 1, minimum epochs and patience 0, and normal capacity.
 */
using CyteVel.ViewModels.Base;
using DalmeDor.Model.Train;

namespace CyteVel.ViewModels.TrainWizard.Parameter
{
    public class ClassficationMultiParamViewModel : BaseViewModel, ITrainWizardParameter
    {
        #region Property

        public ClassficationMultiParamModel DataModel
        {
            get { return _DataModel; }
            set
            {
                _DataModel = value;
                RaisePropertyChanged("DataModel");
            }
        }
        private ClassficationMultiParamModel _DataModel = new ClassficationMultiParamModel();

        #endregion Property

        #region Constructor

        public ClassficationMultiParamViewModel()
        {
        }

        #endregion Constructor

        #region Init

        /// <summary>
        /// Returns without changes when DataModel has been set to null.
        /// </summary>
        public void Init()
        {
            //Image Classfitcation
            if (DataModel == null)
                return;

            DataModel.Epochs = 100;
            // The ratio is set to 20 only while it is enabled, so a disabled ratio keeps its
            // earlier value.
            if (DataModel.IsEnableValidSetRatio)
            {
                DataModel.ValidSetRatio = 20;
            }
            DataModel.ModelSelection = 1;
            DataModel.MinEpochs = 0;
            DataModel.Patience = 0;
            DataModel.ModelCapacity = DalmeDor.Model.Core.ModelCapacityTypes.Normal;
        }

        #endregion Init
    }
}
