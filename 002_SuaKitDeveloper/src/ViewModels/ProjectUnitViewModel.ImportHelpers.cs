/*
 * Helpers for an image import and copy run. Start routines reset the RunStatus counters, and
 * StatusUpdateLoop copies _successCount into RunStatus.CopiedCount for as long as _successFlag
 * stays true. The FinalExecFunc variants end a run by showing a warning or OK state and hiding the
 * status display. FinalExecFunc_ImportData turns grouped paths into image models, keeps those that
 * are not high resolution in ImageList, and sends the high-resolution ones to another view. The
 * remaining helpers redraw the selected image, read ScoreMax for one-class learning from a model
 * file, and apply the selected image's crop to a list of images.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Threading;

using GalaSoft.MvvmLight.Messaging;

using Microsoft.WindowsAPICodePack.Dialogs;

using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

using Newtonsoft.Json;

using OpenCvSharp;
using OpenCvSharp.Extensions;

using Dragablz;

using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Axes;
using OxyPlot.Annotations;

using TalmeVo;

using CyteVel.ViewModels.Base;
using CyteVel.Dialogs;
using CyteVel.Views;
using DalmeDor.Model.ProjectData;
using DalmeDor.Message;
using TalmeVo.Localization;
using Xceed.Wpf.Toolkit;
using DalmeDor.Platform.FileSystem;
using DalmeDor.Platform.Error;
using CyteVel.Dialogs.ViewModels.Image;
using ImageModel = DalmeDor.Model.ProjectData.ImageModel;

namespace CyteVel.ViewModels
{
    public partial class ProjectUnitViewModel : BaseViewModel
    {
        /// <summary>
        /// Ends a run with warning 393. Unlike the copy variants it does not touch _successFlag,
        /// and it also clears DialogVisible.IsProcessVisible.
        /// </summary>
        private void FinalExecFunc()
        {
            this.KeyInitialize();
            DialogHelper.Instance.ShowWarning(393, null, null, null);
            this.RunStatus.Hide();

            this.DialogVisible.IsProcessVisible = false;
            this.IsDialogVisible = false;
        }
        private void FinalExecFunc_CopyError(int errorDialogMessageCode)
        {
            this.KeyInitialize();
            // Fills localized String817 with the localized text whose key is "String" plus the
            // code; code 12, for example, looks up "String12".
            DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String817"), LocalizationLib.GetLocalizaionString(string.Format("String{0}", errorDialogMessageCode))), null, null);
            this.RunStatus.Hide();

            this.DialogVisible.IsProcessVisible = false;
            this.IsDialogVisible = false;
        }
        private static void RemoveFile(List<string> files, string element)
        {
            // FirstOrDefault yields the matching string or null, and Remove takes out only the
            // first occurrence, so duplicates survive one call.
            files.Remove(files.FirstOrDefault(item => item == element));
        }
        /// <summary>
        /// Has an effect only when isDirectory is true. RemoveAt shifts every later entry in files
        /// down by one place.
        /// </summary>
        private static void MoveDirectoryToFolders(List<string> files, List<string> folders, int index, string path, bool isDirectory)
        {
            if (isDirectory)
            {
                files.RemoveAt(index);
                folders.Add(path);
            }
        }
        /// <summary>
        /// Pairs an evaluation record with an image only by key, so an image given a new UniqueKey,
        /// as ModifyAllImages does, no longer matches its earlier records.
        /// </summary>
        private static bool IsEvaluateDataOfImage(EvaluateDataModel element, ImageModel model)
        {
            return element.ImageKey == model.UniqueKey;
        }
        /// <summary>
        /// Clearing _successFlag here also ends StatusUpdateLoop. DialogVisible.IsProcessVisible is
        /// left as it is.
        /// </summary>
        private void FinalExecFunc_CountOverForGroupMode()
        {
            this.KeyInitialize();
            DialogHelper.Instance.ShowWarning(2040, null, null, null);
            _successFlag = false;
            this.RunStatus.Hide();
            this.IsDialogVisible = false;
        }
        private void FinalExecFunc_OverResolutionWarning(List<ImageModel> availableImages)
        {
            this._successFlag = false;
            this.RunStatus.Hide();
            this.RunStatus.CopiedCount = 0;
            this.IsDialogVisible = false;
            this.RunStatus.ProcessMessage = "";
            // Param is a deferred Where query, so the high-resolution filter runs only when the
            // receiver enumerates it.
            Messenger.Default.Send(new ViewChangeMessage()
            {
                Order = MsgType.View,
                Index = 1,
                Param = availableImages.Where(img => img.IsHighResolution)
            });
        }
        private void StatusUpdate()
        {
            this.RunStatus.CopiedCount = this._successCount;
        }
        /// <summary>
        /// async void polling loop. Each pass awaits one dispatcher call, so the loop ends on the
        /// first pass after _successFlag turns false, and then it zeroes the counter for the next
        /// run.
        /// </summary>
        private async void StatusUpdateLoop()
        {
            while (this._successFlag)
            {
                // Background priority places each counter update behind input and rendering, so
                // polling does not freeze the UI.
                await Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(this.StatusUpdate));
            }
            this._successCount = 0;
        }
        private void AddImageModels(List<ImageModel> models)
        {
            // Builds a new list instead of changing the current one, so assigning ImageList and
            // CurrentImages.Source hands consumers a new reference.
            List<ImageModel> data = new List<ImageModel>(this.ImageList.ToList());

            data.AddRange(models.Where(img => !img.IsHighResolution));
            // Stops StatusUpdateLoop before the list is swapped.
            this._successFlag = false;
            this.ImageList = new List<ImageModel>(data);
            this.CurrentImages.Source = this.ImageList;
            bool isDefect = this.ProjectInfo.ProjectType == ProjectType.Segmentation;
            int classCount = this.ClassInfo.ClassList.Count;
            // The limit check gets the full incoming list, including high-resolution images that
            // were not added. isDefect is true only for Segmentation projects.
            bool isInvalidMaxCountWithClassCount = this.InvalidMaxImageWithClassCount(isDefect, classCount, models);
            if (isInvalidMaxCountWithClassCount)
            {
                this.KeyInitialize();
                DialogHelper.Instance.ShowWarning(2254, null, null, null);
            }
        }
        private void FinalExecFunc_Copy()
        {
            this._successFlag = false;
            this.RunStatus.Hide();
            this.RunStatus.CopiedCount = 0;
            this.IsDialogVisible = false;
            this.RunStatus.ProcessMessage = "";
            this.RunStatus.SetOK();
        }
        /// <summary>
        /// UI work goes through Dispatcher.Invoke, so this runs from a worker thread. A null list
        /// ends the run like a plain copy. Otherwise valid images are added first, and any
        /// high-resolution image switches to the warning path.
        /// </summary>
        private void FinalExecFunc_ImportData(List<List<ImagePathModel>> data)
        {
            List<ImageModel> list = this.GetImageDatas(data);
            if (list == null)
            {
                Application.Current.Dispatcher.Invoke(new Action(this.FinalExecFunc_Copy));
                this._processRunStop = false;
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() => this.AddImageModels(list));
                if (list.Any(img => img.IsHighResolution))
                {
                    Application.Current.Dispatcher.Invoke(() => this.FinalExecFunc_OverResolutionWarning(list));
                    this._processRunStop = false;
                }
                else
                {
                    // On the success path _processRunStop is left unchanged. _successFlag was
                    // already cleared inside AddImageModels.
                    this.RunStatus.ProcessMessage = "Completed";
                    this.RunStatus.SetOK();
                }
            }
        }

        private void StartExecFunc_Copy(List<List<ImagePathModel>> datas, int totalCnt)
        {
            // With groups present, progress counts groups, not files: three groups of two paths
            // give a TotalCount of 3. With no groups, the caller's totalCnt is used.
            if (datas.Count > 0)
            {
                this.RunStatus.TotalCount = datas.Count;
            }
            else
            {
                this.RunStatus.TotalCount = totalCnt;
            }
            this.RunStatus.ProcessMessage = "Copying image files...";
            this.RunStatus.BarVisible = true;
            this.RunStatus.CopiedCount = 0;
            this._successCount = 0;
            this.RunStatus.CancelVisible = true;

        }
        private void StartExecFunc_GroupMode(List<string> files)
        {
            this.RunStatus.CopiedCount = 0;
            // Integer division drops an incomplete group: 10 files with ImageCountByGroup 3 give
            // 3. An ImageCountByGroup of 0 throws DivideByZeroException.
            this.RunStatus.TotalCount = files.Count / this.ProjectInfo.ImageCountByGroup;
        }

        private void FinalExecFunc_ImageValidCheck(List<string> files, int invalidCount)
        {
            this.KeyInitialize();
            // The warning receives the total file count and the invalid count as text arguments.
            DialogHelper.Instance.ShowWarning(312, files.Count.ToString(), invalidCount.ToString(), null);
        }

        private void RefreshSelectedImageDrawing()
        {
            // Does nothing when no image is selected. One-class learning projects show their own
            // data instead of drawing by DataVisible.
            if (this.SelectedImage != null)
            {
                this.Drawing.CommonInitialize();
                this.Drawing.SetClass(this.SelectedImage.SelectedClass, this.ProjectInfo, this.ClassInfo.ClassList);
                this.OnUnCheckedCommand();
                if (this.ProjectInfo.ProjectType != ProjectType.OneClassLearning)
                {
                    this.Drawing.DrawFromVisible(this.DataVisible, false);
                }
                else
                {
                    this.ShowOCLData();
                }
            }
        }

        private void LoadScoreMaxFromModel(string modelPath, float max)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.RunStatus.ProcessMessage = "Get Score From Model....";
            });
            // max starts as the caller's value and is passed by ref, so the ScoreMax property read
            // from the model file can replace it.
            UnitFunction.GetCustomPropertyFromModelFile_float(modelPath, "ScoreMax", ref max);
            this.ScoreMax = max;
            // Only a model whose threshold has not been applied takes ScoreMax as its threshold.
            // An applied model keeps its stored OCL_Threshold.
            if (!this.SelectedModel.IsApplied)
            {
                this.SelectedModel.OCL_Threshold = (double)this.ScoreMax;
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                // _plotMouseFlag is true only while DefectScoreThreshold is assigned, which marks
                // this change as coming from code and not from the plot.
                this._plotMouseFlag = true;
                if (!this.SelectedModel.IsApplied)
                {
                    this.DefectScoreThreshold = this.ScoreMax;
                }
                else
                {
                    this.DefectScoreThreshold = this.SelectedModel.OCL_Threshold;
                }
                this._plotMouseFlag = false;
            });
            DalmeDor.Utility.Logger.Info(string.Format("OneClassLearning Score Max : {0}", this.ScoreMax));
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.SetOCLConfusionMatrix();
            });
        }

        private void ModifyAllImages(List<ImageModel> datas)
        {


            // Reads the crop from SelectedImage, which must be non-null. Every image gets its own
            // AreaModel with these values.
            int posX = SelectedImage.CROP.PosX;
            int posY = SelectedImage.CROP.PosY;
            int width = SelectedImage.CROP.Width;
            int height = SelectedImage.CROP.Height;
            int cnt = 0;
            foreach (var model in datas)
            {
                model.CROP = new AreaModel(posX, posY, width, height);
                bool? fixResult = this.FixArea(model, false);
                // A null or false result from FixArea skips the image completely, including the
                // validity update below.
                if (fixResult == null || fixResult == false)
                    continue;


                if (_imageService.CropImageData(model, ProjectInfo, this._projectMananger))
                {
                    // After a successful crop the image is reset to a fresh, untrained state. Its
                    // size becomes the crop size, ROI and CROP start at the origin, and labels,
                    // detections, masks and OCL data are cleared.
                    Application.Current.Dispatcher.Invoke(() =>
                    {

                        // Logged before ImageWidth and ImageHeight are overwritten, so the entry
                        // records the old size next to the new one.
                        model.SystemLog += String.Format("Crop W : {0} H : {1} to W : {2} H : {3}\r\n", model.ImageWidth, model.ImageHeight, model.CROP.Width, model.CROP.Height);
                        model.ImageWidth = model.CROP.Width;
                        model.ImageHeight = model.CROP.Height;

                        model.ROI = new AreaModel(0, 0, model.CROP.Width, model.CROP.Height);
                        model.CROP = new AreaModel(0, 0, model.CROP.Width, model.CROP.Height);
                        model.UserLabels?.Clear();
                        model.DetectedLabels?.Clear();
                        model.DetectedClass = null;
                        // A new key separates the cropped image from evaluation data recorded
                        // under the old key.
                        model.UniqueKey = Guid.NewGuid();
                        model.Masks?.Clear();
                        model.TotalProbability?.Clear();
                        model.OclContours?.Clear();
                        model.OclFiltering = null;
                        model.OclGuides?.Clear();
                        model.IsResized = false;
                        model.IsCropped = true;
                        model.IsTrained = false;
                        model.IsTested = false;
                        model.OclFiltering = new OclFilterModel();

                        model.OclMapDatas = new List<DataPoint>();
                        model.OclGuides = new ObservableCollection<LabelModel>();
                        model.OclContours = new ObservableCollection<LabelModel>();
                        // The progress count goes up only for images whose crop succeeded.
                        this.RunStatus.CopiedCount = ++cnt;
                    });
                }

                bool flag1 = false;
                // Also runs when the crop failed, using the CROP values assigned above. The area
                // is computed in long: 50000 by 50000 gives 2,500,000,000, which would overflow an
                // int.
                if (model.CROP.Width >= _projectInfo.MinWidth && model.CROP.Height >= _projectInfo.MinHeight && ((long)model.CROP.Width * (long)model.CROP.Height) <= _projectInfo.MaxPixelCount)
                {
                    flag1 = true;
                }
                // Every file of the image gets the same validity flag.
                for (int i = 0; i < model.ImageFiles.Count; i++)
                {
                    model.ImageFiles[i].IsValid = flag1;
                }



            }
        }
    }
}
