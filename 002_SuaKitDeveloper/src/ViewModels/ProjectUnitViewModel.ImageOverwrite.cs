/*
 * Imports a batch of image groups into the project, where each inner list holds the files of one
 * image and files match across the batch and the project by file name without extension. Groups
 * that match an existing ImageModel are overwrite candidates: after the user confirms in a dialog,
 * each matched model's labels and results are reset and its files are copied into the project's
 * Image folder, with size, channel and bit checks. The remaining groups are copied in parallel,
 * read with OpenCV and, if acceptable, appended to updatedList as new models; otherwise their
 * copies are queued for deletion. UI-bound state is only touched inside synchronous
 * Dispatcher.Invoke calls, and the parallel phase guards updatedList, num, failList and the
 * resolution counter with one shared lock object. The method ends by showing two warning dialogs,
 * deleting rejected copies and setting _successCount to the batch size.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using OxyPlot;
using TalmeVo.Localization;
using CyteVel.Dialogs;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.ProjectData;
using DalmeDor.Platform.FileSystem;
using DalmeDor.Utility;

namespace CyteVel.ViewModels
{
    public partial class ProjectUnitViewModel : BaseViewModel
    {
        /// <summary>
        /// updatedList receives the newly created models, and each inner list of datas is one
        /// image's files. Names are compared without extension, so "a.bmp" and "a.png" count as the
        /// same image.
        /// </summary>
        private void GetDatas(List<ImageModel> updatedList, List<List<ImagePathModel>> datas)
        {
            // Shared by every Parallel.ForEach iteration below to serialize updates to the
            // counters and lists declared here.
            object locked = new object();
            // Group count of the whole batch, overwrite candidates included, written to
            // _successCount once everything finishes.
            int totalCnt = datas.Count;
            int copyFailCount = 0;
            int num = 0;
            List<ImagePathModel> failList = new List<ImagePathModel>();
            int invalidResolutionImageCount = 0;

            // Keeps only groups in which no file shares a name with any file of any existing
            // image. A group with even one match is dropped here as a whole. For example, with an
            // existing "A.png", a group ["A.bmp", "C.bmp"] is excluded while ["B.png"] is kept.
            List<List<ImagePathModel>> newDatas = datas.Where(element => !ImageList.Any(image => element.Any(item =>
                image.ImageFiles.Any(unit => Path.GetFileNameWithoutExtension(item.FileName) == Path.GetFileNameWithoutExtension(unit.FileName))))).ToList();

            if (ImageList.Count > 0)
            {
                // The existing models whose files share a name with some incoming file; these are
                // the ones that may be overwritten.
                List<ImageModel> alreadyDatas = ImageList.Where(image => datas.Any(element => element.Any(item =>
                    image.ImageFiles.Any(unit => Path.GetFileNameWithoutExtension(item.FileName) == Path.GetFileNameWithoutExtension(unit.FileName))))).ToList();

                if (alreadyDatas.Count > 0)
                {
                    // Nullable because the dialog result is nullable; only an explicit true
                    // overwrites. On cancel the matched groups are neither overwritten nor
                    // imported, since newDatas already excludes them.
                    bool? result = null;
                    // Invoke blocks this worker until the UI thread returns, so result is set
                    // before the check below reads it.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        KeyInitialize();
                        result = DialogHelper.Instance.ShowOkCancelDialog(DialogNum.ExistCheckOverWrite);
                    });

                    if (result == true)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            RunStatus.ProcessMessage = "Overwriting....";
                            RunStatus.BarVisible = true;
                            _successCount = 0;
                            RunStatus.TotalCount = alreadyDatas.Count;
                            // When the selected image is about to be reset, the grid selection,
                            // the selection caches and the drawing surface are cleared first.
                            if (SelectedImage != null && alreadyDatas.Contains(SelectedImage))
                            {
                                ImageList.ForEach(item => { item.IsSelected = false; });
                                _beforeSelected.Clear();
                                _allSelected.Clear();
                                _imageDataGrid.SelectedItems.Clear();
                                Drawing.ImageClear();
                                Drawing.SetClass(null, null, null);
                                Drawing.CurrentGroups = null;
                            }
                        });

                        // One path object is reused for every overwrite copy; SetRelativeDirectory
                        // and SetFileName change it in place for each file.
                        var destinationPath = new LongPathUri(ProjectInfo.LongProjectPath.FullDirectory, LongPathUri.Type.Directory);
                        // Raised by the copy error callbacks in both overwrite branches.
                        int overWriteFailCount = 0;

                        foreach (var tempData in alreadyDatas)
                        {
                            // For one-class learning the whole incoming group replaces the image's
                            // file list, and size, channel and bit come from its first file. Other
                            // project types replace files one by one and keep old entries that
                            // fail the checks.
                            if (ProjectInfo.ProjectType == ProjectType.OneClassLearning)
                            {
                                // The first incoming group with a file named like one of this
                                // model's files.
                                var targetData = datas.FirstOrDefault(element => element.Any(item =>
                                    tempData.ImageFiles.Any(unit => Path.GetFileNameWithoutExtension(item.FileName) == Path.GetFileNameWithoutExtension(unit.FileName))));

                                if (targetData != null && targetData.Count > 0)
                                {
                                    // Read from the original source location, not the project
                                    // copy, to get the new dimensions, channel count and bit
                                    // depth.
                                    var mat = OpenCVHelper.ImReadW(targetData[0].OriginPath, OpenCvSharp.ImreadModes.Unchanged);
                                    var ch = _imageService.GetCh(mat);
                                    var bit = _imageService.GetBit(mat);

                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        // Clears training and test state, labels, masks and the
                                        // memo so that no result from the old image stays attached
                                        // to the new pixels.
                                        tempData.IsTested = false;
                                        tempData.IsTrained = false;
                                        tempData.ImageMemo = "";
                                        tempData.SelectedClass = null;
                                        tempData.DetectedClass = null;
                                        tempData.UserLabels?.Clear();
                                        tempData.Masks?.Clear();
                                        tempData.DetectedLabels?.Clear();
                                        // The set follows the filter: All gives None, Train gives
                                        // Train, Test gives Test. If no filter flag is set, the
                                        // previous Set value stays.
                                        if (FilterCheck.IsAllChecked)
                                        {
                                            tempData.Set = ImageSet.None;
                                        }
                                        else if (FilterCheck.IsTrainChecked)
                                        {
                                            tempData.Set = ImageSet.Train;
                                        }
                                        else if (FilterCheck.IsTestChecked)
                                        {
                                            tempData.Set = ImageSet.Test;
                                        }

                                        // ROI and CROP reset to the full image; a 640x480 file
                                        // gives AreaModel(0, 0, 640, 480) for both.
                                        int width = mat.Width;
                                        int height = mat.Height;
                                        tempData.ROI = new AreaModel(0, 0, width, height);
                                        tempData.CROP = new AreaModel(0, 0, width, height);
                                        tempData.OclContours = new ObservableCollection<LabelModel>();
                                        tempData.OclFiltering = new OclFilterModel();
                                        tempData.OclGuides = new ObservableCollection<LabelModel>();
                                        tempData.OclMapDatas = new List<DataPoint>();
                                        tempData.OclThreshold = 0;
                                        tempData.ProbMapData = new MapModel();
                                        tempData.ImageWidth = width;
                                        tempData.ImageHeight = height;
                                        tempData.ImageChannel = ch;
                                        tempData.ImageBit = bit;

                                        foreach (var model in targetData)
                                        {
                                            // Each file of the group goes into the project's Image
                                            // folder under its own name and extension.
                                            var filePath = new LongPathUri(model.OriginPath, LongPathUri.Type.File);
                                            destinationPath.SetRelativeDirectory("Image");
                                            destinationPath.SetFileName(filePath.FileNameWithExt);

                                            LongPathUri.CopyTo(filePath.FullPath, destinationPath.FullPath, true,
                                                (string targetPath) =>
                                                {
                                                    // On success the model points at the project copy
                                                    // and its validity comes from the size check on that
                                                    // copy. On failure FilePath keeps its old value.
                                                    model.FilePath = destinationPath.FullPath;
                                                    model.IsValid = _dataService.ImageSizeCheck(destinationPath.FullPath);
                                                },
                                                (errorBox) =>
                                                {
                                                    overWriteFailCount++;
                                                });
                                        }

                                        // The model now holds the incoming group objects as its
                                        // files.
                                        tempData.ImageFiles = new ObservableCollection<ImagePathModel>(targetData);
                                        _successCount++;
                                    });

                                    // Safe to free here because the synchronous Invoke above has
                                    // finished reading mat.
                                    mat.Release();
                                    mat.Dispose();
                                }
                            }
                            else
                            {
                                // Non-one-class projects keep the stored ImageWidth and
                                // ImageHeight for the ROI and CROP reset; the size is updated only
                                // after the file loop.
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    tempData.IsTested = false;
                                    tempData.IsTrained = false;
                                    tempData.ImageMemo = "";
                                    tempData.SelectedClass = null;
                                    tempData.DetectedClass = null;
                                    tempData.UserLabels?.Clear();
                                    tempData.Masks?.Clear();
                                    tempData.DetectedLabels?.Clear();
                                    if (FilterCheck.IsAllChecked)
                                    {
                                        tempData.Set = ImageSet.None;
                                    }
                                    else if (FilterCheck.IsTrainChecked)
                                    {
                                        tempData.Set = ImageSet.Train;
                                    }
                                    else if (FilterCheck.IsTestChecked)
                                    {
                                        tempData.Set = ImageSet.Test;
                                    }
                                    tempData.ROI = new AreaModel(0, 0, tempData.ImageWidth, tempData.ImageHeight);
                                    tempData.CROP = new AreaModel(0, 0, tempData.ImageWidth, tempData.ImageHeight);
                                    tempData.OclContours = new ObservableCollection<LabelModel>();
                                    tempData.OclFiltering = new OclFilterModel();
                                    tempData.OclGuides = new ObservableCollection<LabelModel>();
                                    tempData.OclMapDatas = new List<DataPoint>();
                                    tempData.OclThreshold = 0;
                                    tempData.ProbMapData = new MapModel();

                                    // Rebuilds the file list in the order of the existing
                                    // ImageFiles; width and height hold the reference size taken
                                    // from the first entry added.
                                    List<ImagePathModel> files = new List<ImagePathModel>();
                                    int width = 0;
                                    int height = 0;

                                    foreach (ImagePathModel file in tempData.ImageFiles)
                                    {
                                        // This existing file has an incoming counterpart somewhere
                                        // in the batch.
                                        if (datas.Any(element => element.Any(item => Path.GetFileNameWithoutExtension(item.FileName) == Path.GetFileNameWithoutExtension(file.FileName))))
                                        {
                                            // The same name search runs twice: once for the group,
                                            // then for the matching file within it.
                                            var targetData = datas.FirstOrDefault(element => element.Any(item => Path.GetFileNameWithoutExtension(item.FileName) == Path.GetFileNameWithoutExtension(file.FileName)));
                                            var unitFile = targetData.FirstOrDefault(element => Path.GetFileNameWithoutExtension(element.FileName) == Path.GetFileNameWithoutExtension(file.FileName));

                                            // If the original source no longer exists, the old
                                            // entry is kept and checked against the stored size.
                                            if (File.Exists(unitFile.OriginPath))
                                            {
                                                var mat = OpenCVHelper.ImReadW(unitFile.OriginPath, OpenCvSharp.ImreadModes.Unchanged);
                                                var ch = _imageService.GetCh(mat);
                                                var bit = _imageService.GetBit(mat);

                                                // The first file processed sets the reference size
                                                // that later files are compared with.
                                                if (files.Count == 0)
                                                {
                                                    width = mat.Width;
                                                    height = mat.Height;
                                                }

                                                // A file is replaced only if its channel count and
                                                // bit depth equal the model's. For example, a
                                                // 3-channel file for a 1-channel image keeps the old
                                                // entry.
                                                if (ch == tempData.ImageChannel && bit == tempData.ImageBit)
                                                {
                                                    var filePath = new LongPathUri(unitFile.OriginPath, LongPathUri.Type.File);
                                                    destinationPath.SetRelativeDirectory("Image");
                                                    destinationPath.SetFileName(filePath.FileNameWithExt);

                                                    LongPathUri.CopyTo(filePath.FullPath, destinationPath.FullPath, true,
                                                        (string targetPath) =>
                                                        {
                                                            unitFile.FilePath = destinationPath.FullPath;
                                                            unitFile.IsValid = _dataService.ImageSizeCheck(destinationPath.FullPath);
                                                        },
                                                        (errorBox) =>
                                                        {
                                                            overWriteFailCount++;
                                                        });

                                                    // A replaced file with a size different from the
                                                    // reference is marked invalid; a reference of
                                                    // 1024x768 and a file of 1024x1024 fail.
                                                    if (width != mat.Width || height != mat.Height)
                                                    {
                                                        unitFile.IsValid = false;
                                                    }
                                                    files.Add(unitFile);
                                                }
                                                else
                                                {
                                                    files.Add(file);
                                                }
                                                mat.Dispose();
                                            }
                                            else
                                            {
                                                // A kept entry uses the stored image size; it fails
                                                // only when the reference came from a replaced file
                                                // of a different size.
                                                if (files.Count == 0)
                                                {
                                                    width = tempData.ImageWidth;
                                                    height = tempData.ImageHeight;
                                                }
                                                if (width != tempData.ImageWidth || height != tempData.ImageHeight)
                                                {
                                                    file.IsValid = false;
                                                }
                                                files.Add(file);
                                            }
                                        }
                                        else
                                        {
                                            if (files.Count == 0)
                                            {
                                                width = tempData.ImageWidth;
                                                height = tempData.ImageHeight;
                                            }
                                            if (width != tempData.ImageWidth || height != tempData.ImageHeight)
                                            {
                                                file.IsValid = false;
                                            }
                                            files.Add(file);
                                        }
                                    }

                                    // One invalid entry invalidates the whole list, and ImageFiles
                                    // is not replaced. Kept entries in files are the same objects
                                    // as in the current collection, so they are flagged invalid
                                    // too.
                                    if (files.Any(element => !element.IsValid))
                                    {
                                        files.ForEach(item => item.IsValid = false);
                                    }
                                    else
                                    {
                                        tempData.ImageFiles = new ObservableCollection<ImagePathModel>(files);
                                    }
                                    // The size is updated from the reference even when the file
                                    // list was not replaced.
                                    tempData.ImageWidth = width;
                                    tempData.ImageHeight = height;
                                    _successCount++;
                                });
                            }
                        }
                    }
                }
            }

            // New groups are copied and inspected concurrently; each iteration handles one group.
            Parallel.ForEach(newDatas, (data, state) =>
            {
                try
                {
                    lock (locked)
                    {
                        // Break stops later iterations from starting, but the current one
                        // continues to the end.
                        if (_processRunStop)
                        {
                            state.Break();
                        }
                    }

                    // Each iteration builds its own path object, because it is changed in place
                    // for every file.
                    var destinationPath = new LongPathUri(ProjectInfo.LongProjectPath.FullDirectory, LongPathUri.Type.Directory);
                    destinationPath.SetRelativeDirectory("Image");

                    foreach (ImagePathModel model in data)
                    {
                        var filePath = new LongPathUri(model.OriginPath, LongPathUri.Type.File);
                        destinationPath.SetFileName(filePath.FileNameWithExt);

                        // Success points FilePath at the project copy. A failed copy leaves
                        // FilePath unchanged, which the check below relies on for the first file.
                        LongPathUri.CopyTo(filePath.FullPath, destinationPath.FullPath, true,
                            (string targetPath) => { model.FilePath = destinationPath.FullPath; },
                            (errorBox) =>
                            {
                                copyFailCount++;
                            });
                    }

                    // Continues only if the group's first file has a FilePath. A group that fails
                    // here is neither added nor queued for deletion.
                    if (data != null && data[0] != null && String.IsNullOrEmpty(data[0].FilePath) == false)
                    {
                        var mat = OpenCVHelper.ImReadW(data[0].FilePath, OpenCvSharp.ImreadModes.Unchanged);
                        int ch = _imageService.GetCh(mat);
                        int bit = _imageService.GetBit(mat);

                        // Accepts the image only with positive dimensions, a nonzero channel count
                        // and bit depth, and a pixel count below OPEN_CV_SUPPORT_IMAGE_SIZE.
                        if (mat.Width > 0 && mat.Height > 0 && ch != 0 && bit != 0 &&
                            mat.Width * mat.Height < OPEN_CV_SUPPORT_IMAGE_SIZE)
                        {
                            //UI에 표시되는 정보
                            lock (locked)
                            {
                                // Num comes from ++num under the lock, so numbers are unique from
                                // 1 but follow completion order, not the order of datas.
                                updatedList.Add(new ImageModel()
                                {
                                    Num = ++num,
                                    Set = CheckFilterImageSet(),
                                    ImageWidth = mat?.Width ?? 0,
                                    ImageHeight = mat?.Height ?? 0,
                                    ROI = new AreaModel(0, 0, mat?.Width ?? 0, mat?.Height ?? 0),
                                    CROP = new AreaModel(0, 0, mat?.Width ?? 0, mat?.Height ?? 0),
                                    ImageChannel = ch,
                                    ImageBit = bit,
                                    Masks = new ObservableCollection<LabelModel>(),
                                    UserLabels = new ObservableCollection<LabelModel>(),
                                    DetectedLabels = new ObservableCollection<LabelModel>(),
                                    ImageFiles = new ObservableCollection<ImagePathModel>(data),
                                    FirstName = Path.GetFileName(data.FirstOrDefault(element =>
                                            Path.GetFileNameWithoutExtension(element.FileName) ==
                                            Path.GetFileNameWithoutExtension(element.FileName))
                                        .FileName),
                                    OclContours = new ObservableCollection<LabelModel>(),
                                    OclGuides = new ObservableCollection<LabelModel>(),
                                    OclFiltering = new OclFilterModel(),
                                    IsHighResolution = mat.Width * mat.Height > HIGH_RESOLUTION_IMAGE_SIZE
                                });

                                // In one-class learning a Train image gets the first class, but
                                // only when exactly two classes exist; otherwise an error is
                                // logged and no class is set.
                                if (updatedList.Last() != null)
                                {
                                    if (updatedList.Last().Set == ImageSet.Train &&
                                        ProjectInfo.ProjectType == ProjectType.OneClassLearning)
                                    {
                                        if (ClassInfo != null && ClassInfo.ClassList != null && ClassInfo.ClassList.Count == 2)
                                        {
                                            updatedList.Last().SelectedClass = ClassInfo.ClassList[0];
                                        }
                                        else
                                        {
                                            Logger.Error("OnImageSetChangeCommand OneClassLearning 클래스 정보가 없습니다.");
                                        }
                                    }
                                }

                                // Counts accepted groups for progress, under the same lock as the
                                // list update.
                                _successCount++;
                            }
                        }
                        else
                        {
                            // Rejected groups put all their files into failList for deletion; the
                            // counter rises once per group, not per file.
                            lock (locked)
                            {
                                foreach (ImagePathModel file in data)
                                {
                                    failList.Add(file);
                                }
                                invalidResolutionImageCount++;
                            }
                        }

                        // Runs for accepted and rejected images alike.
                        mat.Release();
                        mat.Dispose();
                    }
                }
                catch (OperationCanceledException oce)
                {
                    Logger.Error($"ProjectUnitViewModel GetDatas Function Error __ Parallel __ FileCopy Message is {oce.Message}");
                }
            });

            // The copy-failure warning is shown even when the count is zero.
            Application.Current.Dispatcher.Invoke(() =>
            {
                KeyInitialize();
                DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String2265"), copyFailCount));
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                KeyInitialize();
                // Reports how many groups were rejected for their size, channel or bit values.
                DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String2041"), invalidResolutionImageCount));

                if (failList.Count > 0)
                {
                    Logger.Info($"ProjectUnitViewModel InvalidFile Delete __ Count is {failList.Count} __ Start");
                    // Deletes the project copies of rejected files; the paths are the destinations
                    // set by successful copies. This runs inside Invoke, so the UI thread waits
                    // until deletion ends.
                    Parallel.ForEach(failList, fail =>
                    {
                        try
                        {
                            if (File.Exists(fail.FilePath))
                            {
                                File.Delete(fail.FilePath);
                                Logger.Info("InvalidFile Delete Target is " + fail.FilePath);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("InvalidFile Delete Fail __ " + ex.Message);
                        }
                    });
                    Logger.Info($"ProjectUnitViewModel InvalidFile Delete __ Count is {failList.Count} __ End");
                }

                // The list is emptied and released once its copies have been handled.
                failList.Clear();
                failList = null;
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                // Progress is set to the full batch size whether or not each group was imported.
                _successCount = totalCnt;
            });
        }
    }
}
