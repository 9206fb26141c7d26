/*
 * Holds detection training parameters and derives anchor box sizes by running k-means on labelled
 * box sizes, each taken relative to its image's size. The constructor keeps only a weak reference
 * to the image list and computes the initial anchors from it. The add and remove commands
 * recompute the anchors with one more or one fewer cluster from the parent's current image list,
 * within 1 to 5. Init resets the model type to Dolphin and recomputes two anchors if the weakly
 * held list still exists.
 */
using GalaSoft.MvvmLight.Command;
using TalmeVo;
using CyteVel.ViewModels.Base;
using DalmeDor;
using DalmeDor.Model.Core;
using DalmeDor.Model.Train;
using DalmeDor.Model.ProjectData;
using System;
using System.Collections.Generic;
using System.Linq;
using CyteVel.Dialogs;

namespace CyteVel.ViewModels.TrainWizard.Parameter
{
    public class DetectionParamViewModel : BaseViewModel, ITrainWizardParameter
    {
        #region Property

        public RelayCommand<ModelCenterViewModel> CommandAddAnchor { get { return _CommandAddAnchor; } }

        private RelayCommand<ModelCenterViewModel> _CommandAddAnchor = null;

        public RelayCommand<ModelCenterViewModel> CommandRemoveAnchor { get { return _CommandRemoveAnchor; } }

        private RelayCommand<ModelCenterViewModel> _CommandRemoveAnchor = null;

        public RelayCommand CommandChangeModelType { get { return _CommandChangeModelType; } }

        private RelayCommand _CommandChangeModelType = null;
        #endregion Property

        #region Anchor

        /// <summary>
        /// Held weakly, so this view model does not keep the image list alive. Init recomputes
        /// anchors only if the list has not been collected.
        /// </summary>
        private WeakReference<List<ImageModel>> _AnchorReference = null;

        #endregion

        #region DataModel

        public DetectionParamModel DataModel
        {
            get { return _DataModel; }
            set
            {
                _DataModel = value;
                RaisePropertyChanged("DataModel");
            }
        }
        private DetectionParamModel _DataModel = new DetectionParamModel();

        #endregion DataModel

        #region Constructor

        public DetectionParamViewModel(int AnchorCnt, List<ImageModel> imageList)
        {
            if (imageList != null)
            {
                _AnchorReference = new WeakReference<List<ImageModel>>(imageList);
                ResetAnchorList(AnchorCnt, imageList);
            }

            _CommandAddAnchor = new RelayCommand<ModelCenterViewModel>(parentVm =>
            {
                // Without a parent, a project unit, or at least one class, the command shows
                // warning 2260 and changes nothing.
                if (parentVm == null || parentVm.TrainWizardProjectUnit == null || parentVm.TrainWizardProjectUnit.ClassInfo == null || parentVm.TrainWizardProjectUnit.ClassInfo.ClassList == null || parentVm.TrainWizardProjectUnit.ClassInfo.ClassList.Count < 1)
                {
                    DialogHelper.Instance.ShowWarning(2260);
                    return;
                }

                // Allows up to five anchors. With 3 anchors the list is recomputed with 4
                // clusters; at 5 the command does nothing.
                if (DataModel.Anchors.Count < 5)
                {
                    int anchorCnt = DataModel.Anchors.Count+1;
                    List<ImageModel> images = parentVm.TrainWizardProjectUnit.ImageList?.ToList();
                    
                    ResetAnchorList(anchorCnt, images);
                }                
            }, false);

            _CommandRemoveAnchor = new RelayCommand<ModelCenterViewModel>(parentVm =>
            {
                if (DataModel.Anchors.Count < 1)
                {
                    return;
                }

                // At one anchor this yields 0, which ResetAnchorList rejects, so the last anchor
                // cannot be removed.
                int anchorCnt = DataModel.Anchors.Count - 1;
                List<ImageModel> images = parentVm.TrainWizardProjectUnit.ImageList?.ToList();

                ResetAnchorList(anchorCnt, images);

            }, false);

            _CommandChangeModelType = new RelayCommand(() => {
                // Only the Dolphin type enables the anchor buttons.
                if(DataModel.ModelType == DetectionModelTypes.Dolphin)
                {
                    DataModel.IsEnableAnchorButton = true;
                }
                else
                {
                    DataModel.IsEnableAnchorButton = false;
                }
            }, false);
        }

        public void ResetAnchorList(int anchorCnt, List<ImageModel> imageList)
        {
            // Rejects counts outside 1 to 5, a null or empty list, and any list containing an
            // image with no user labels. In those cases the current anchors are kept unchanged.
            if (anchorCnt < 1 || anchorCnt > 5 || imageList == null || imageList.Count == 0 || imageList.Count(img => img?.UserLabels.Count < 1) > 0)
            {
                return;
            }

            DataModel.Anchors.Clear();

            List<DalmeDor.Model.OldData.TrainModels.SizeModel> LabelSizes = new List<DalmeDor.Model.OldData.TrainModels.SizeModel>();

            kmeans2d oKobj = new kmeans2d();
            foreach (var image in imageList)
            {
                foreach (var label in image.UserLabels)
                {
                    // Each label contributes one point: its width divided by the image width and
                    // its height divided by the image height.
                    oKobj.Push2dItem((float)(label.Size.Width / image.ImageWidth), (float)(label.Size.Height / image.ImageHeight));
                }
            }

            FloatArray oArray = new FloatArray();
            // The result array holds anchorCnt pairs, with the width at index 2i and the height at
            // index 2i+1.
            oKobj.CalcKmeans((ulong)anchorCnt, oArray);
            for (ulong i = 0; i < (ulong)anchorCnt; i++)
            {
                // Fractions are turned into percentages rounded to one decimal; for example,
                // 0.2534 becomes 25.3.
                DataModel.Anchors.Add(new AnchorBoxSizeModel(
                   Math.Round((double)(oArray.GetAt(2 * i) * 100.0f), 1),
                    Math.Round((double)(oArray.GetAt(2 * i + 1) * 100.0f), 1))
                );
            }
        }
        #endregion Constructor

        #region Init

        public void Init()
        {
            //Image Classfitcation
            DataModel.ModelType = DetectionModelTypes.Dolphin;
            List<ImageModel> imageList;
            // TryGetTarget fails when no list was given to the constructor or the list has been
            // collected. The anchors are then simply cleared.
            if(_AnchorReference != null && _AnchorReference.TryGetTarget(out imageList))
            {
                DataModel.Anchors.Clear();
                if(imageList != null)
                { 
                    // Init always starts from two anchors.
                    ResetAnchorList(2, imageList);
                }
            }
            else
            {
                DataModel.Anchors.Clear();
            }

            DataModel.Epochs = 100;
            if (DataModel.IsEnableValidSetRatio)
            {
                DataModel.ValidSetRatio = 20;
            }
            DataModel.ModelSelection = 1;
            DataModel.MinEpochs = 0;
            DataModel.Patience = 0;
            DataModel.ModelCapacity = ModelCapacityTypes.Normal;
            // Matches the Dolphin model type set at the start of Init.
            DataModel.IsEnableAnchorButton = true;
        }

        #endregion Init


    }
}
