/*
 * Keeps the augmentation settings of the training wizard in an AugDataModel and lets the user edit
 * one of five levels (contrast, brightness, sharpen, blur, noise) in a modal dialog.
 * CommandShowAugLevel receives the parent ModelCenterViewModel and a level name. It takes a Clone
 * of the matching level and collects every image file of the parent's training project. It then
 * hands both to an AugmentationLevelDialogViewModel. The edited object is assigned back to
 * DataModel only when the dialog returns true. Init resets the levels through DataModel.Init.
 */
using GalaSoft.MvvmLight.Command;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Train;
using CyteVel.Views.TrainWizard.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyteVel.ViewModels.TrainWizard
{
    public class AugmentationViewModel : BaseViewModel
    {
        #region Property

        /// <summary>
        /// Built once in the constructor. Its parameter must be an object array of at least two
        /// entries: a ModelCenterViewModel first, then a non-empty level name. Otherwise the
        /// command returns without doing anything.
        /// </summary>
        public RelayCommand<object> CommandShowAugLevel { get { return _CommandShowAugLevel; } }
        private RelayCommand<object> _CommandShowAugLevel = null;

        #endregion Property

        #region DataModel

        public AugDataModel DataModel {
            get
            {
                return _DataModel;
            }
            set
            {
                _DataModel = value;
                RaisePropertyChanged("DataModel");
            }
        }
        private AugDataModel _DataModel = new AugDataModel();

        #endregion DataModel

        #region Constructor

        public AugmentationViewModel()
        {
            /// Show Augmentation Parameter Load Dialog
            _CommandShowAugLevel = new RelayCommand<object>(p => {
                object[] parameters;
                if (p == null)
                    return;

                parameters = (object[])p;
                if (parameters.Length < 2 || parameters[0] as ModelCenterViewModel == null || parameters[1] as string == null || string.IsNullOrEmpty((string)parameters[1]))
                    return;

                ModelCenterViewModel ParentVM = (ModelCenterViewModel)parameters[0];
                // Upper-casing makes the name case-insensitive. For example, "Blur" becomes "BLUR"
                // and selects the blur case here and again in the write-back switch below.
                string strCommand = parameters[1].ToString().ToUpper();

                AugmentationLevelModel augmentationLevelModel = null;
                switch(strCommand)
                {
                    case "CONTRAST":
                        augmentationLevelModel = (AugmentationLevelModel)DataModel.ContrastLevel.Clone();
                        break;
                    case "BRIGHTNESS":
                        augmentationLevelModel = (AugmentationLevelModel)DataModel.BrightnessLevel.Clone();
                        break;
                    case "SHARPEN":
                        augmentationLevelModel = (AugmentationLevelModel)DataModel.SharpenLevel.Clone();
                        break;
                    case "BLUR":
                        augmentationLevelModel = (AugmentationLevelModel)DataModel.BlurLevel.Clone();
                        break;
                    case "NOISE":
                        augmentationLevelModel = (AugmentationLevelModel)DataModel.NoiseLevel.Clone();
                        break;
                    // An unknown name ends the command before the image list is built or any
                    // dialog opens.
                    default:
                        return;
                }

                // This query is deferred. For each image group it yields all of that group's
                // files, since the filter returns true for every file. Files with OrderInGroup 0
                // also receive the group's Set and Num in TempSet and TempNum.
                var oFistImageFile = ParentVM.TrainWizardProjectUnit.ImageList?.Select(a =>
                {
                    return a.ImageFiles.Where(b =>
                    {
                        if (b.OrderInGroup == 0)
                        {
                            b.TempSet = a.Set;
                            b.TempNum = a.Num;
                            return true;
                        }
                        else
                            return true;
                    });
                });
                

                // This is null when ImageList is null (through the ?. above) and empty when there
                // are no groups. In either case no dialog is shown.
                if (oFistImageFile == null || oFistImageFile.Count().Equals(0))
                    return;

                // Flattens the per-group sequences into one list for the dialog. Enumerating them
                // here is what runs the TempSet and TempNum assignments.
                List<ImagePathModel> filelist = new List<ImagePathModel>();
                foreach (var item in oFistImageFile)
                {
                    filelist.AddRange(item);
                }

                AugmentationLevelDialog dialog = new AugmentationLevelDialog();
                AugmentationLevelDialogViewModel vm = new AugmentationLevelDialogViewModel(augmentationLevelModel, filelist);
                dialog.DataContext = vm;
                dialog.Owner = System.Windows.Application.Current.MainWindow;
                var result = dialog.ShowDialog();
                // ShowDialog returns a nullable bool. Cancel or close (false or null) leaves
                // DataModel unchanged.
                if (!(result.HasValue && result.Value) || augmentationLevelModel == null)
                    return;

                // Uses the same upper-cased name as the first switch, so the edited object returns
                // to the level it was taken from. Each case assigns null before the edited object.
                switch (strCommand)
                {
                    case "CONTRAST":
                        DataModel.ContrastLevel = null;
                        DataModel.ContrastLevel = augmentationLevelModel;
                        break;
                    case "BRIGHTNESS":
                        DataModel.BrightnessLevel = null;
                        DataModel.BrightnessLevel = augmentationLevelModel;
                        break;
                    case "SHARPEN":
                        DataModel.SharpenLevel = null;
                        DataModel.SharpenLevel = augmentationLevelModel;
                        augmentationLevelModel = (AugmentationLevelModel)DataModel.SharpenLevel.Clone();
                        break;
                    case "BLUR":
                        DataModel.BlurLevel = null;
                        DataModel.BlurLevel = augmentationLevelModel;
                        augmentationLevelModel = (AugmentationLevelModel)DataModel.BlurLevel.Clone();
                        break;
                    case "NOISE":
                        DataModel.NoiseLevel = null;
                        DataModel.NoiseLevel = augmentationLevelModel;
                        break;
                }
            }, false);

        }

        #endregion Constructor

        #region Init

        /// <summary>
        /// Resets the augmentation levels through DataModel.Init. The command itself never calls
        /// this.
        /// </summary>
        public void Init()
        {
            DataModel.Init();
        }

        #endregion Init
    }
}
