/*
 * Checks whether an evaluation can be queued and builds the per-image records it needs, all using
 * this view model's own state. CheckAddEvaluateWaiting runs an ordered series of checks and stops
 * at the first failure, returning a localized reason. CreateEvaluateImageInfo snapshots one
 * image's labels, ROI and file paths, and IsInAfterEvaluateSet tests a record against the
 * after-evaluate filter. Both of these read TrainWizardProjectUnit rather than a passed project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using OpenCvSharp;
using TalmeVo;
using CyteVel.Dialogs;
using TalmeVo.Localization;
using CyteVel.ViewModels.Base;
using CyteVel.Views;
using DalmeDor;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Task;

namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : BaseViewModel
    {
        /// <summary>
        /// Each check needs the earlier ones to have passed, so Prj, ImageList and EvaluatedList
        /// are known to be non-null before they are dereferenced. FailMessage starts empty so the
        /// out value is assigned on every path, including success.
        /// </summary>
        bool CheckAddEvaluateWaiting(ProjectUnitViewModel Prj, out string FailMessage)
        {
            FailMessage = string.Empty;

            if (Prj == null || Prj.ProjectInfo == null)
            {
                FailMessage = $"{LocalizationLib.GetLocalizaionString($"String{1003}")}";
                return false;
            }

            if (Prj.ImageList == null || Prj.ImageList.Count.Equals(0))
            {
                FailMessage = $"{LocalizationLib.GetLocalizaionString($"String{1004}")}";
                return false;
            }

            if (EvaluatedList == null || EvaluatedList.Count.Equals(0))
            {
                FailMessage = $"{LocalizationLib.GetLocalizaionString($"String{1005}")}";
                return false;
            }

            if (EvaluatedList.Count(m => m != null && m.IsSelected).Equals(0))
            {
                FailMessage = $"{LocalizationLib.GetLocalizaionString($"String{1006}")}";
                return false;
            }

            // On failure, the numeric validation writes its own message into FailMessage.
            if (!CheckEvalNumericUpDownValidation(Prj, out FailMessage))
                return false;

            int cnt = 0;

            // If EvaluateSet matches none of these cases, cnt stays 0 and the check fails. For
            // example, with Train selected and only test images present, cnt is 0 and String1010
            // is returned.
            switch (EvaluateSet)
            {
                case EvaluateSetTypes.ALL:
                    cnt = Prj.ImageList.Count(img => img != null && (img.Set.Equals(ImageSet.Train) || img.Set.Equals(ImageSet.Validation) || img.Set.Equals(ImageSet.Test)));
                    break;
                case EvaluateSetTypes.Train:
                    cnt = Prj.ImageList.Count(img => img != null && img.Set.Equals(ImageSet.Train));
                    break;

                case EvaluateSetTypes.Test:
                    cnt = Prj.ImageList.Count(img => img != null && img.Set.Equals(ImageSet.Test));
                    break;

                case EvaluateSetTypes.TrainWithValidation:
                    cnt = Prj.ImageList.Count(img => img != null && (img.Set.Equals(ImageSet.Train) || img.Set.Equals(ImageSet.Validation)));
                    break;
            }

            if (cnt > 0)
            {
                return true;
            }
            else
            {
                FailMessage = $"{LocalizationLib.GetLocalizaionString($"String{1010}")}";
                return false;
            }
        }

        /// <summary>
        /// These are static, so every instance of this view model shares the same lock objects.
        /// </summary>
        static readonly object _SyncObj = new object();
        static readonly object TaskStateSyncObj = new object();
        static readonly object CountSync = new object();

        TaskItemEvalModel.EvaluateImageInfo CreateEvaluateImageInfo(ImageModel img)
        {
            return new TaskItemEvalModel.EvaluateImageInfo()
            {
                ImageUniqueKey = img.UniqueKey,
                SelectedClass = (img.SelectedClass?.Clone()) as ClassModel,
                UserLabels = img.UserLabels.Select(l => (l?.Clone() as LabelModel)).ToList(),
                Masks = img.Masks.Select(m => (m?.Clone() as LabelModel)).ToList(),
                Set = img.Set,
                Width = img.ImageWidth,
                Height = img.ImageHeight,

                ROI = !img.ROI.AlreadySet ?
                    new AreaModel(0, 0, img.ImageWidth, img.ImageHeight) :
                        new AreaModel((int)img.ROI.Data.X, (int)img.ROI.Data.Y, (int)img.ROI.Data.Width, (int)img.ROI.Data.Height)
                {
                    AlreadySet = img.ROI.AlreadySet
                },

                Paths = !TrainWizardProjectUnit.ProjectInfo.InputType.Equals(ImageInputType.Single) ?
                    img.ImageFiles.Select(g => g.FilePath).ToList() :
                        new List<string>() { img.ImageFiles[0].FilePath }
            };
        }

        bool IsInAfterEvaluateSet(TaskItemEvalModel.EvaluateImageInfo sm)
        {
            switch (TrainWizardProjectUnit.AfterEvaluateFilter.AfterEvaluateSet)
            {

                case EvaluateSetTypes.ALL:
                    // The first clause reduces to Train or Validation. Together with Test, this
                    // case accepts all three sets.
                    if (!(sm.Set != ImageSet.Train && sm.Set != ImageSet.Validation) || sm.Set == ImageSet.Test)
                    {
                        return true;
                    }
                    break;

                case EvaluateSetTypes.Train:
                    if (sm.Set == ImageSet.Train)
                    {
                        return true;
                    }
                    break;

                case EvaluateSetTypes.Test:
                    if (sm.Set == ImageSet.Test)
                    {
                        return true;
                    }
                    break;

                case EvaluateSetTypes.TrainWithValidation:
                    if (sm.Set == ImageSet.Train || sm.Set == ImageSet.Validation)
                    {
                        return true;
                    }
                    break;
            }
            // Set types not matched by any case reach this line and are treated as outside the
            // filter.
            return false;
        }

        void MarkTaskManagerAdded()
        {
            // The flag is only raised, never cleared here, so repeated calls leave it true.
            if (TrainWizardProjectUnit.IsAddedTaskManager.Equals(false))
            {
                TrainWizardProjectUnit.IsAddedTaskManager = true;
            }
        }
    }
}
