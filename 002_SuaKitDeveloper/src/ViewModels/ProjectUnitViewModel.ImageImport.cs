/*
 * Imports picked image groups into the project's image list and manages the popup, right-click
 * selection, drawing-tool and display-mode state around that list. SetImageDatas takes the pending
 * groups from the multi or comparison loader and runs GetImageDatas on a worker thread, then
 * appends the returned models to ImageList. GetImageDatas first asks CheckOverwirteData which
 * existing models share a base file name with the incoming files, lets the user overwrite, skip or
 * cancel those, and loads the remaining groups in parallel into the project folder. Progress is
 * shared through RunStatus and the _successFlag and _successCount fields. GetImageDatas and
 * CheckOverwirteData reach RunStatus and dialogs through the application dispatcher.
 */
#region +using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Remoting;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Shapes;
using Microsoft.WindowsAPICodePack.Dialogs;

using OpenCvSharp;
using OpenCvSharp.Extensions;

using Path = System.IO.Path;
using Point = System.Windows.Point;
using Microsoft.WindowsAPICodePack.Shell;

using CyteVel.Dialogs.ViewModels.Image;
using CyteVel.Dialogs.ViewModels.MoreMenu;
using CyteVel.DrawingTool;
using CyteVel.ViewModels.Base;

using DalmeDor;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Visibility;
using DalmeDor.Platform.FileSystem;
using DalmeDor.Utility;


using PelvoNia.DrawingService;
using PelvoNia.DrawingService.Shape;
using PelvoNia.ImageService;
using PelvoNia.Interfaces;
using PelvoNia.ProjectService;
using PelvoNia.ProjectService.Detection;
using PelvoNia.ProjectService.OneClassLearning;


using CyteVel.Dialogs.ViewModels;
using DalmeDor.Message;
using PelvoNia.ProjectService.Classification;
using PelvoNia.ProjectService.Segmentation;

#endregion

namespace CyteVel.ViewModels
{
    public partial class ProjectUnitViewModel : BaseViewModel
    {
        #region Method

        // 팝업 가시성 변화 메소드
        public void HideDialog()
        {
            // Closes the popup and drops all pending import and export state: both loaders are
            // emptied, and the export, import, file-name set, auto-set and label-noise models are
            // released, so the next time the popup opens it starts with nothing carried over.
            IsDialogVisible = false;
            IsRunningStatus = false;
            MultiLoad?.Clear();
            ComparisonLoad?.Clear();
            if (ImageExport != null)
            {
                ImageExport = null;
            }

            if (ImportData != null)
            {
                ImportData = null;
            }

            if (ImageSetByFileName != null)
            {
                ImageSetByFileName = null;
            }
            ImageAutoSet = null;
            LabelNoise = null;
        }

        // 이미지 등록 메소드
        public async void SetImageDatas()
        {
            // 백그라운드에서 숫자 증가 진행되면서 이미지 리스트 갱신
            ShowProcess(ProcessType.CHECK_FILE);
            // Only the Multi and Comparison input types fill this list; for any other input type
            // it stays empty, nothing is imported, and the loaders are still cleared at the end.
            var data = new List<List<ImagePathModel>>();
            if (ProjectInfo.InputType == ImageInputType.Multi)
            {
                data = MultiLoad.ReturnData();
            }
            else if (ProjectInfo.InputType == ImageInputType.Comparison)
            {
                data = ComparisonLoad.ReturnData();
            }


            // An empty selection skips the whole import, including the progress reset by SetOK.
            if (data != null && data.Count > 0)
            {
                // While this flag is true the counter task keeps polling; it is cleared once
                // GetImageDatas returns so that the task's loop can end.
                _successFlag = true;
                // Background poller that copies the shared _successCount into
                // RunStatus.CopiedCount while the load runs; any exception in the loop is
                // swallowed, so the awaited task finishes normally.
                var countTask = new Task(
                    () =>
                    {
                        try
                        {
                            while (_successFlag)
                            {
                                RunStatus.CopiedCount = _successCount;
                                Task.Delay(300);
                            }
                        }
                        catch
                        {
                        }
                    });
                countTask.Start();
                // One unit of progress per group, because each group becomes one image model.
                RunStatus.TotalCount = data.Count;
                List<ImageModel> added = null;
                // The load runs off the UI thread, so the window keeps responding while files are
                // read and copied; it reaches UI objects only through Dispatcher.Invoke.
                await Task.Run(() => { added = GetImageDatas(data); });
                // The flag must be cleared before the counter task is awaited, because the task's
                // loop only ends when it reads false.
                _successFlag = false;
                await countTask;
                // added is null when the input was empty or the user cancelled the overwrite
                // prompt, and in that case ImageList is left as it was.
                if (added != null)
                {
                    // ImageList is replaced by a new list holding the old models followed by the
                    // new ones, and the view source is pointed at that new list.
                    ImageList = new List<ImageModel>(ImageList.Concat(added));
                    CurrentImages.Source = ImageList;
                }
                // Marks the run finished even when the load returned nothing.
                RunStatus.SetOK();
            }

            if (MultiLoad != null)
            {
                MultiLoad.Clear();
            }

            if (ComparisonLoad != null)
            {
                ComparisonLoad.Clear();
            }
        }

        private IDataService InitDataService(ProjectType type)
        {
            // Maps the project type to its data service; a type not covered by the switch leaves
            // the result null, so callers get null for it.
            IDataService resultService = null;
            switch (type)
            {
                case ProjectType.Classification:
                    resultService = new ClassificationService();
                    break;
                case ProjectType.Detection:
                    resultService = new DetectionService();
                    break;
                case ProjectType.OneClassLearning:
                    resultService = new OneClassLearningService();
                    break;
                case ProjectType.Segmentation:
                    resultService = new SegmentationService();
                    break;
            }

            return resultService;
        }

        // 이미지 넘버링을 위한 비교 메소드
        public int Compare(ImageModel x, ImageModel y)
        {
            // Orders image models by FirstName with string CompareTo, which is culture-sensitive;
            // GetImageDatas uses it to sort new models before numbering them.
            return x.FirstName.CompareTo(y.FirstName);
        }

        public int StringCompare(ImagePathModel path1, ImagePathModel path2)
        {
            // Compares by file name without the extension, so "a.png" and "a.bmp" compare equal
            // and give 0.
            return string.Compare(Path.GetFileNameWithoutExtension(path1.FileName),
                Path.GetFileNameWithoutExtension(path2.FileName));
        }

        // OverWrite 확인 함수
        private List<ImageModel> CheckOverwirteData(List<List<ImagePathModel>> insertDatas)
        {
            // 반환 결과
            var result = new List<ImageModel>();

            // 전체 파일명 조회
            var fileNames = ImageList.SelectMany(image => image.ImageFiles,
                                     (image, files) => Path.GetFileNameWithoutExtension(files.FileName))
                .ToList();
            // Collects the base names of every incoming file. Removing these from the existing
            // names and then removing that remainder from the existing names again leaves only the
            // existing names that also appear in the import. Example: existing {a, b, c} and
            // incoming {b, c, d} give {a} and then {b, c}.
            var tempStrings1 = new List<string>();
            // One lock object serves both parallel loops below, guarding tempStrings1 and then
            // result and _successCount.
            var locked = new object();

            // 등록할 파일명 조회
            Parallel.ForEach(insertDatas, unit =>
            {
                // Parallel.ForEach runs groups on several threads, and List<T>.Add is not
                // thread-safe, so each add is locked.
                unit.ForEach(element =>
                {
                    lock (locked)
                    {
                        tempStrings1.Add(Path.GetFileNameWithoutExtension(element.FileName));
                    }
                });
            });

            // 등록할 파일명을 제외한 리스트
            var duplNames = fileNames.Except(tempStrings1).ToList();

            // 이미 등록되어있는 이미지들만 조회
            var already = fileNames.Except(duplNames).ToList();

            // 이미 등록되어 있는 데이터가 있으면 덮어쓰기 확인
            if (already.Count > 0)
            {
                // 진행 상태 초기화
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The total is counted in groups: the number of clashing file names divided by
                    // ImageCountByGroup, with integer division. For example, 6 clashing names with
                    // 3 images per group gives 2.
                    RunStatus.BarVisible = true;
                    RunStatus.TotalCount = already.Count / ProjectInfo.ImageCountByGroup;
                    RunStatus.CopiedCount = 0;
                }));
                // Parallelism is capped at four threads here and in the load loop of
                // GetImageDatas.
                var po = new ParallelOptions
                {
                    MaxDegreeOfParallelism = 4
                };
                // _successCount is reused as the processed counter, so a poller such as the one in
                // SetImageDatas can show progress of this scan.
                _successCount = 0;
                Parallel.ForEach(already, po, temp =>
                {
                    lock (locked)
                    {
                        // The whole lookup runs under the lock, so the iterations are in effect
                        // serialized. A name is skipped if a model already in result owns a file
                        // with that base name, so a group with several clashing files is added
                        // once.
                        if (!result.Any(element =>
                                element.ImageFiles.Any(item => Path.GetFileNameWithoutExtension(item.FileName) == temp)))
                        {
                            // This takes the first ImageList model that owns a file with this base
                            // name; every name in already was drawn from ImageList's files.
                            result.Add(
                                    ImageList.AsParallel()
                                        .FirstOrDefault(item =>
                                            item.ImageFiles.Any(element =>
                                                Path.GetFileNameWithoutExtension(element.FileName) ==
                                                temp))
                                );
                            _successCount++;
                        }


                    }
                    
                });
            }

            // The counter and the bar are reset on every path, including when nothing clashed and
            // the result is empty.
            _successCount = 0;
            Application.Current.Dispatcher.Invoke(new Action(() => { RunStatus.BarVisible = false; }));
            return result;
        }

        // 이미지 데이터 로딩 메소드
        private List<ImageModel> GetImageDatas(List<List<ImagePathModel>> datas)
        {
            // Returns null for empty input, and SetImageDatas treats null as nothing added.
            if (datas == null || datas.Count == 0)
            {
                Logger.Debug($"{nameof(GetImageDatas)}(): data is empty, abort.");
                return null;
            }

            var totalCnt = datas.Count;
            var updatedList = new List<ImageModel>();

            var num = ImageList.Count;

            // The overwrite check only matters once the project already holds images.
            if (ImageList != null && ImageList.Count > 0)
            {
                var alreadyDatas = CheckOverwirteData(datas);

                if (alreadyDatas.Count() > 0)
                {
                    // The prompt result has three states. True overwrites the clashing images in
                    // place, false aborts the whole import, and null drops only the clashing
                    // groups and imports the rest.
                    var result = default(bool?);
                    // Dispatcher.Invoke runs the dialog on the UI thread and blocks this worker
                    // until the user answers.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        KeyInitialize();
                        result = CyteVel.Dialogs.DialogHelper.Instance.ShowOkCancelDialog(CyteVel.Dialogs.DialogNum.ExistCheckOverWrite); // 덮어쓰기 팝업 활성화
                    }));

                    if (result == true)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // The overwrite pass counts one unit of progress per clashing model.
                            RunStatus.TotalCount = alreadyDatas.Count;
                        }));
                        var destinationPath = new LongPathUri(ProjectInfo.LongProjectPath.FullDirectory, LongPathUri.Type.Directory);
                        // Incremented from the copy error callback for each failed overwrite.
                        var overWriteFailCount = 0;
                        foreach (var tempData in alreadyDatas)
                        {
                            // Picks the first incoming group that has any file whose base name
                            // matches a file of the existing model.
                            var targetData =
                                datas.FirstOrDefault(element =>
                                    element.Any(
                                        item =>
                                            tempData.ImageFiles.Any(unit =>
                                                Path.GetFileNameWithoutExtension(item.FileName) ==
                                                Path.GetFileNameWithoutExtension(unit.FileName))));

                            // In a single-image project, the incoming file is read first. The
                            // existing model's channel, bit depth and size are updated, and its
                            // file is overwritten, only when width, height, channel and bit depth
                            // are all nonzero and the pixel count is below
                            // OPEN_CV_SUPPORT_IMAGE_SIZE. For example, a 4000×3000 image counts as
                            // 12,000,000 pixels against that limit.
                            if (ProjectInfo.InputType == ImageInputType.Single)
                            {
                                #region Check Resolution

                                Mat mat = OpenCVHelper.ImReadW(targetData[0].OriginPath, ImreadModes.Unchanged);
                                int ch = _imageService.GetCh(mat);
                                int bit = _imageService.GetBit(mat);
                                if (mat.Width > 0 && mat.Height > 0 && ch != 0 && bit != 0 && mat.Width * mat.Height < OPEN_CV_SUPPORT_IMAGE_SIZE)
                                {
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        RunStatus.CopiedCount++;
                                        RunStatus.FlickingCheck();
                                        tempData.ImageChannel = ch;
                                        tempData.ImageBit = bit;
                                        tempData.ImageWidth = mat.Width;
                                        tempData.ImageHeight = mat.Height;
                                    }));
                                    LongPathUri.CopyTo(targetData[0].OriginPath, tempData.ImageFiles[0].FilePath, true, (string targetPath) => { }, (errorBox) => { overWriteFailCount++; });
                                    // The group is removed from datas in either branch, so the
                                    // load pass below does not add it a second time as a new
                                    // image.
                                    datas.Remove(targetData);
                                }
                                else
                                {
                                    // An image that fails the check is dropped: the existing file
                                    // is kept, and neither a warning nor a progress step is given.
                                    datas.Remove(targetData);
                                }
                                // The Mat holds native OpenCV memory, so it is released explicitly
                                // once the header values have been copied out.
                                mat.Release();
                                mat.Dispose();

                                #endregion
                            }
                            else
                            {
                                // For multi-image groups, there is no resolution check. Each file
                                // of the existing model is overwritten by the incoming file with
                                // the same base name, and existing files without a match are left
                                // untouched.
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    RunStatus.CopiedCount++;
                                    RunStatus.FlickingCheck();
                                }));
                                foreach (var file in tempData.ImageFiles)
                                {
                                    var unitFile = targetData.FirstOrDefault(element => Path.GetFileNameWithoutExtension(element.FileName) == Path.GetFileNameWithoutExtension(file.FileName));
                                    if (unitFile != null)
                                    {
                                        LongPathUri.CopyTo(unitFile.OriginPath, file.FilePath, true, (string targetPath) => { }, (errorBox) => { overWriteFailCount++; });
                                    }
                                }
                                datas.Remove(targetData);
                            }
                        }
                        // Hides the bar once every clashing model has been handled.
                        Application.Current.Dispatcher.Invoke(
                            new Action(() => { RunStatus.BarVisible = false; }));
                    }
                    else if (result == false)
                    {
                        // Cancel: null is returned, so nothing is imported, and SetImageDatas
                        // still clears the loaders.
                        return null;
                    }
                    else
                    {
                        // Skip: every incoming group that clashes with an existing model is
                        // removed, and only groups with new names go on to the load pass.
                        foreach (var tempData in alreadyDatas)
                        {
                            datas.Remove(
                                datas.FirstOrDefault(element =>
                                    element.Any(
                                        item =>
                                            tempData.ImageFiles.Any(unit =>
                                                Path.GetFileNameWithoutExtension(item.FileName) ==
                                                Path.GetFileNameWithoutExtension(unit.FileName)))));
                        }
                    }
                }
            }

            var po = new ParallelOptions
            {
                MaxDegreeOfParallelism = 4
            };
            // Resets the bar and counters for the load pass, which counts from zero again.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                RunStatus.TotalCount = 0;
                RunStatus.BarVisible = false;
                RunStatus.CopiedCount = 0;
            }));
            // These counters and lists are written from the parallel loop, so all changes to them
            // happen under the locked object.
            var invalidResolutionImageCount = 0;
            var copyFailCount = 0;
            var failList = new List<ImagePathModel>();
            var locked = new object();
            Parallel.ForEach(datas, po, (sets, loopState) =>
            {

                // An empty group is skipped without counting any progress.
                if (sets.Count <= 0)
                    return;

                ResultEntry<ImageModel> loadResult;

                // In a single-image project only the first path of the group is loaded; otherwise
                // the whole group goes to the loader. The third argument is true when a group
                // holds more than one image.
                if (ProjectInfo.InputType == ImageInputType.Single)
                {
                    loadResult = SingleImageLoader.ImageDataLoad(ProjectInfo.LongProjectPath.FullDirectory, sets[0],
                        ProjectInfo.ImageCountByGroup > 1, true);
                }
                else
                {
                    loadResult = SingleImageLoader.ImageDataLoad(ProjectInfo.LongProjectPath.FullDirectory, sets,
                        ProjectInfo.ImageCountByGroup > 1, true);
                }

                // Loading happens outside the lock, so files are read and copied concurrently;
                // only the bookkeeping after it is serialized.
                var imageData = loadResult.ResultValue;
                lock (locked)
                {
                    // A failed load counts as a copy failure and still advances progress; this
                    // return ends only this group's iteration.
                    if (loadResult.ResultCode != ResultCodes.Ok)
                    {
                        copyFailCount++;
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            RunStatus.CopiedCount++;
                            RunStatus.FlickingCheck();
                        }));
                        return;
                    }


                    // 이미지 리스트에 추가
                    if (imageData.ImageWidth > 0 && imageData.ImageHeight > 0 && imageData.ImageChannel > 0 && imageData.ImageBit > 0 &&
                        imageData.ImageWidth * imageData.ImageHeight < OPEN_CV_SUPPORT_IMAGE_SIZE)
                    {
                        // A model is kept only when width, height, channel and bit depth are all
                        // positive and the pixel count is below OPEN_CV_SUPPORT_IMAGE_SIZE.
                        updatedList.Add(imageData);
                    }
                    else
                    {
                        // A rejected group is counted for the warning below, and its paths are
                        // gathered in failList.
                        invalidResolutionImageCount++;
                        failList.AddRange(sets);
                    }

                    // Progress advances once per group, whether the group was accepted or
                    // rejected.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        RunStatus.CopiedCount++;
                        RunStatus.FlickingCheck();
                    }));

                }
                
            });

            // Shows one warning with the number of groups that failed to load; the message comes
            // from localization with the count filled in.
            if (copyFailCount > 0)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    KeyInitialize();
                    CyteVel.Dialogs.DialogHelper.Instance.ShowWarning(-1, string.Format(TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2265"), copyFailCount));
                }));
            }

            // Shows one warning with the number of groups rejected for their size or format.
            if (invalidResolutionImageCount > 0)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    KeyInitialize();
                    CyteVel.Dialogs.DialogHelper.Instance.ShowWarning(-1, string.Format(TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2041"), invalidResolutionImageCount));
                }));
            }

            // Every path still in datas gets an "add" prefix and is passed to WriteTempFiles. That
            // includes groups that failed or were rejected above, because only the overwrite step
            // removes groups from datas.
            var paths = new List<string>();

            foreach (var sets in datas)
            {
                foreach (var path in sets)
                {
                    paths.Add($"add{path.FilePath}");
                }
            }

            _projectMananger.WriteTempFiles(ProjectInfo, paths);
            // New models are sorted by FirstName and numbered on from the current count. For
            // example, 10 existing images and 3 new ones get numbers 11, 12 and 13.
            updatedList.Sort(Compare);

            var count = ImageList.Count;
            foreach (var image in updatedList)
            {
                image.Num = ++count;
            }

            // If no groups remained, for example because every group was overwritten or skipped,
            // the popup is closed here.
            if (datas.Count <= 0)
            {
                Application.Current.Dispatcher.Invoke(new Action(() => { IsDialogVisible = false; }));
            }

            return updatedList;
        }

        // 필터 조회
        private ImageSet CheckFilterImageSet()
        {
            // None means no filter applies. None is also returned when All is checked, and Train
            // wins over Test when both are checked without All.
            if (FilterCheck == null)
            {
                return ImageSet.None;
            }

            if (FilterCheck.IsAllChecked)
            {
                return ImageSet.None;
            }

            if (FilterCheck.IsTrainChecked)
            {
                return ImageSet.Train;
            }

            if (FilterCheck.IsTestChecked)
            {
                return ImageSet.Test;
            }

            return ImageSet.None;
        }

        // 마우스 오른쪽 버튼 클릭 이벤트
        private void OnContextMenuPreviewCommand(RoutedEventArgs e)
        {
            // Decides whether a right-click opens the grid context menu, for borders, text blocks
            // and shape paths bound to image rows. The exact type must match, so subclasses fall
            // through. If the clicked image is already selected, the menu opens (Handled false)
            // when select-all is active, or when the grid exists and some selection is recorded;
            // otherwise Handled true suppresses it. If the clicked image is not selected, the
            // previous selection is cleared and the image becomes the only selection before the
            // menu opens.
            if (e.OriginalSource.GetType() == typeof(Border))
            {
                var tempBorder = (Border) e.OriginalSource;
                if (tempBorder.DataContext.GetType() == typeof(ImageModel))
                {
                    var imageModel = (ImageModel) tempBorder.DataContext;
                    if (imageModel.IsSelected)
                    {
                        // While select-all is active, the whole list is already the selection, so
                        // the menu opens without further checks.
                        if (!_isAllFlag)
                        {
                            if (_imageDataGrid != null)
                            {
                                if ((_beforeSelected.Count > 0 || _allSelected.Count > 0 || SelectedImage != null))
                                {
                                    DataGridContextVisible = true;
                                    e.Handled = false;
                                }
                                else
                                {
                                    e.Handled = true;
                                }
                            }
                            else
                            {
                                e.Handled = true;
                            }
                        }
                        else
                        {
                            DataGridContextVisible = true;
                            e.Handled = false;
                        }
                    }
                    else
                    {
                        // Clicking an unselected image while select-all is active first deselects
                        // every image in the list.
                        if (_isAllFlag)
                        {
                            foreach (var img in ImageList)
                            {
                                img.IsSelected = false;
                            }

                            _isAllFlag = false;
                        }

                        // After that reset the flag is false, so this clears whatever
                        // multi-selection _beforeSelected still holds.
                        if (!_isAllFlag && _beforeSelected.Count > 0)
                        {
                            _beforeSelected.ForEach(element => { element.IsSelected = false; });
                            _beforeSelected.Clear();
                        }

                        SelectedImage = null;
                        imageModel.IsSelected = true;
                        SelectedImage = imageModel;
                        DataGridContextVisible = true;
                        e.Handled = false;
                    }
                }
                else if (tempBorder.DataContext.GetType() == typeof(ImagePathModel))
                {
                    // A file row is mapped to the ImageModel that owns that exact ImagePathModel
                    // instance. First throws if no listed image owns it.
                    var pathModel = (ImagePathModel) tempBorder.DataContext;
                    var data = ImageList.First(element =>
                        element.ImageFiles.Any(item => item == pathModel));
                    if (data.IsSelected)
                    {
                        if (!_isAllFlag)
                        {
                            if (_imageDataGrid != null)
                            {
                                if ((_beforeSelected.Count > 0 || _allSelected.Count > 0 || SelectedImage != null))
                                {
                                    DataGridContextVisible = true;
                                    e.Handled = false;
                                }
                                else
                                {
                                    e.Handled = true;
                                }
                            }
                            else
                            {
                                e.Handled = true;
                            }
                        }
                        else
                        {
                            DataGridContextVisible = true;
                            e.Handled = false;
                        }
                    }
                    else
                    {
                        if (_isAllFlag)
                        {
                            foreach (var img in ImageList)
                            {
                                img.IsSelected = false;
                            }

                            _isAllFlag = false;
                        }

                        if (!_isAllFlag && _beforeSelected.Count > 0)
                        {
                            _beforeSelected.ForEach(element => { element.IsSelected = false; });
                            _beforeSelected.Clear();
                        }

                        SelectedImage = null;
                        data.IsSelected = true;
                        SelectedImage = data;
                        DataGridContextVisible = true;
                        e.Handled = false;
                    }
                }
            }
            else if (e.OriginalSource.GetType() == typeof(TextBlock))
            {
                // Text blocks follow the same rules as borders, for both file rows and image rows.
                var textBlock = (TextBlock) e.OriginalSource;


                if (textBlock.DataContext.GetType() == typeof(ImagePathModel))
                {
                    var pathModel = (ImagePathModel) textBlock.DataContext;
                    var data = ImageList.First(element =>
                        element.ImageFiles.Any(item => item == pathModel));
                    if (data.IsSelected)
                    {
                        if (!_isAllFlag)
                        {
                            if (_imageDataGrid != null)
                            {
                                if ((_beforeSelected.Count > 0 || _allSelected.Count > 0 || SelectedImage != null))
                                {
                                    DataGridContextVisible = true;
                                    e.Handled = false;
                                }
                                else
                                {
                                    e.Handled = true;
                                }
                            }
                            else
                            {
                                e.Handled = true;
                            }
                        }
                        else
                        {
                            DataGridContextVisible = true;
                            e.Handled = false;
                        }
                    }
                    else
                    {
                        if (_isAllFlag)
                        {
                            foreach (var img in ImageList)
                            {
                                img.IsSelected = false;
                            }

                            _isAllFlag = false;
                        }

                        if (!_isAllFlag && _beforeSelected.Count > 0)
                        {
                            _beforeSelected.ForEach(element => { element.IsSelected = false; });
                            _beforeSelected.Clear();
                        }

                        SelectedImage = null;
                        data.IsSelected = true;
                        SelectedImage = data;
                        DataGridContextVisible = true;
                        e.Handled = false;
                    }
                }
                else if (textBlock.DataContext.GetType() == typeof(ImageModel))
                {
                    var imageModel = (ImageModel) textBlock.DataContext;
                    if (imageModel.IsSelected)
                    {
                        if (!_isAllFlag)
                        {
                            if (_imageDataGrid != null)
                            {
                                if ((_beforeSelected.Count > 0 || _allSelected.Count > 0 || SelectedImage != null))
                                {
                                    DataGridContextVisible = true;
                                    e.Handled = false;
                                }
                                else
                                {
                                    e.Handled = true;
                                }
                            }
                            else
                            {
                                e.Handled = true;
                            }
                        }
                        else
                        {
                            DataGridContextVisible = true;
                            e.Handled = false;
                        }
                    }
                    else
                    {
                        if (_isAllFlag)
                        {
                            foreach (var img in ImageList)
                            {
                                img.IsSelected = false;
                            }

                            _isAllFlag = false;
                        }

                        if (!_isAllFlag && _beforeSelected.Count > 0)
                        {
                            _beforeSelected.ForEach(element => { element.IsSelected = false; });
                            _beforeSelected.Clear();
                        }

                        SelectedImage = null;
                        imageModel.IsSelected = true;
                        SelectedImage = imageModel;
                        DataGridContextVisible = true;
                        e.Handled = false;
                    }
                }
            }
            else if (e.OriginalSource.GetType() == typeof(System.Windows.Shapes.Path))
            {
                // Shape paths are handled only when they are bound to an image row.
                var path = (System.Windows.Shapes.Path) e.OriginalSource;
                if (path.DataContext.GetType() == typeof(ImageModel))
                {
                    var imageData = (ImageModel) path.DataContext;
                    if (imageData.IsSelected)
                    {
                        if (!_isAllFlag)
                        {
                            if (_imageDataGrid != null)
                            {
                                if ((_beforeSelected.Count > 0 || _allSelected.Count > 0 || SelectedImage != null))
                                {
                                    DataGridContextVisible = true;
                                    e.Handled = false;
                                }
                                else
                                {
                                    e.Handled = true;
                                }
                            }
                            else
                            {
                                e.Handled = true;
                            }
                        }
                        else
                        {
                            DataGridContextVisible = true;
                            e.Handled = false;
                        }
                    }
                    else
                    {
                        if (_isAllFlag)
                        {
                            foreach (var img in ImageList)
                            {
                                img.IsSelected = false;
                            }

                            _isAllFlag = false;
                        }

                        if (!_isAllFlag && _beforeSelected.Count > 0)
                        {
                            _beforeSelected.ForEach(element => { element.IsSelected = false; });
                            _beforeSelected.Clear();
                        }

                        SelectedImage = null;
                        imageData.IsSelected = true;
                        SelectedImage = imageData;
                        DataGridContextVisible = true;
                        e.Handled = false;
                    }
                }
            }
        }

        // OCL UnChecked 기능
        public void OnUnCheckedCommand()
        {
            // Does nothing while any ROI, crop, label or mask tool is shown; the restore below
            // runs only once all of them are off.
            if (SelectToolInfo.IsShowROI || SelectToolInfo.IsShowCrop || SelectToolInfo.IsShowLabel ||
                SelectToolInfo.IsShowMask)
            {
            }
            else
            {
                Logger.Info("OnUnchecked Command Called");
                // Projects other than one-class learning redraw from the visibility settings. At
                // most one map is reapplied, with probability first, then uncertainty, then visual
                // debug.
                if (ProjectInfo.ProjectType != ProjectType.OneClassLearning)
                {
                    if (!SelectToolInfo.IsShowROI && !SelectToolInfo.IsShowCrop && !SelectToolInfo.IsShowLabel &&
                        !SelectToolInfo.IsShowMask)
                    {
                        Drawing.AdornerClear();
                        Drawing.DrawFromVisible(DataVisible, true);
                        if (DataVisible.IsContainProbMap || DataVisible.IsContainUnMap ||
                            DataVisible.IsContainVisualDebug)
                        {
                            if (DataVisible.IsContainProbMap)
                            {
                                SetMap(MapType.Probability);
                            }
                            else if (DataVisible.IsContainUnMap)
                            {
                                SetMap(MapType.Uncertainty);
                            }
                            else if (DataVisible.IsContainVisualDebug)
                            {
                                SetMap(MapType.VisualDebug);
                            }
                        }
                        // Both branches end by going back to the arrow tool in select mode.
                        OnSelectToolCommand("Arrow");
                        SelectToolInfo.IsSelectMode = true;
                    }
                }
                else
                {
                    // One-class learning clears adorners and the OCL drawing and redraws the OCL
                    // data instead of the visibility-based view.
                    if (!SelectToolInfo.IsShowROI && !SelectToolInfo.IsShowCrop)
                    {
                        Drawing.AdornerClear();
                        Drawing.OclClear();
                        ShowOCLData();
                        OnSelectToolCommand("Arrow");
                        SelectToolInfo.IsSelectMode = true;
                    }
                }
            }
        }

        // 이미지 보기 모드 변경 명령
        public void OnDisplayModeChangedCommand(object displayModeItem)
        {
            // The item's text is parsed as an index into DisplayModes; text that is not a number
            // is ignored, and the index must lie within DisplayModes.
            int subMenuIndex = 0;
            if (!int.TryParse(displayModeItem.ToString(), out subMenuIndex))
            {
            }
            else
            {
                Logger.Info("Display Mode Change to " + DisplayModes[subMenuIndex]);

                Drawing.SetDisplay(DisplayModes[subMenuIndex]);
            }
        }

        #endregion Method
    }
}
