/*
 * Supplies the image-handling helpers of a project: extension checks, recursive folder scans and
 * name-based grouping turn raw file paths into ImagePathModel lists, either one file per entry or
 * validated multi-image groups. Copy, resize and crop routines derive new ImageModel states;
 * resizing rescales label rectangles into the new dimensions, and cropping writes new files beside
 * their sources and repoints the models at them. Validity passes mark every file of an image
 * against pixel-count and minimum-size limits. Search filtering is a two-step cycle over shared
 * state: RefreshSearchFilter compiles SearchFilterCollection into OR-joined groups of AND-joined
 * filters, then refreshes ImageListSource, and OnFiltering, as a FilterEventArgs handler, accepts
 * or rejects each item against those groups.
 */
namespace PelvoNia.ImageService {
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using DalmeDor.Model.ProjectData;
    using OpenCvSharp;
    using System.Windows.Input;
    using DalmeDor.Utility;
    using PelvoNia.ProjectService;
    using System.Windows.Data;

    /// <summary>
    /// Instance state is only needed by the members that read it: Info by GetCh and several filter
    /// cases, ViewType by the labeled filters, and SearchFilterCollection with ImageListSource by
    /// the filter refresh cycle; the path, copy and validity helpers use only their arguments.
    /// </summary>
    public class ImageService
    {
        /// <summary>
        /// Lower-case extensions, dot included, as Path.GetExtension returns them; callers
        /// lower-case the extension before comparing, so ".JPG" and ".jpg" both match, while a path
        /// with no extension yields an empty string and matches nothing.
        /// </summary>
        public static readonly string[] _availableExtensions = new string[] { ".jpg", ".png", ".bmp", ".tif", ".tiff", ".jpe", ".jpeg" };

        /// <summary>
        /// Open-file dialog filter in description|pattern pairs; it offers bmp, jpg, jpeg and png,
        /// while the extension checks below also accept tif, tiff and jpe files found by folder
        /// scans.
        /// </summary>
        public static readonly string IMAGE_DIALOG_FILTER = "All Graphics Types|*.bmp;*.jpg;*.jpeg;*.png;" +
                                                            "|BMP Files (*.bmp)|*.bmp" +
                                                            "|JPG Files (*.jpg)|*.jpg" +
                                                            "|JPEG Files (*.jpeg)|*.jpeg" +
                                                            "|PNG Files (*.png)|*.png";
        /// <summary>
        /// Read by GetCh and by the LABELED, NOT_LABELED, PROBABILITY and NOISE filter cases, so it
        /// has to be assigned before any of those run.
        /// </summary>
        public ProjectInfoModel Info { get; set; }
        public DataService DataService { get; set; }
        /// <summary>
        /// Chooses, together with Info.ProjectType, whether the labeled filters test SelectedClass
        /// or the UserLabels count.
        /// </summary>
        public ViewType ViewType { get; set; }

        /// <summary>
        /// Scratch result of OnFiltering; it is reset at the start of every call and only
        /// meaningful inside that call.
        /// </summary>
        private bool _isFilterOK;
        /// <summary>
        /// Compiled filter groups: each group is an AND of its items and the list as a whole is an
        /// OR of groups; rebuilt by UpdateFilterANDConditionGroupList and read by OnFiltering.
        /// </summary>
        private List<SearchFilterGroupModel> _searchFilterGroupList { get; set; }

        /// <summary>
        /// User-edited filter rows; read as a snapshot on each refresh, so parse failures drop a
        /// row from that pass without removing it from this collection.
        /// </summary>
        public ObservableCollection<SearchFilterModel> SearchFilterCollection { get; set; }
        /// <summary>
        /// The view whose Refresh re-runs filtering; RefreshSearchFilter does nothing while it or
        /// its View is null.
        /// </summary>
        public CollectionViewSource ImageListSource { get; set; }



        #region Constructor
        /// <summary>
        /// Create a new instance of the <see cref="ImageService"/> class.
        /// </summary>
        public ImageService()
        {
            // Created up front so that OnFiltering before the first refresh sees zero groups and
            // accepts every item.
            this._searchFilterGroupList = new List<SearchFilterGroupModel>();
        }
        #endregion Constructor

        #region Public Methods
        /// <summary>
        /// Check image file path is valid
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public bool CheckExtensions(string filepath)
        {
            // Only the final dot-suffix counts, so "a.tar.png" is judged by ".png".
            var extension = Path.GetExtension(filepath);
            // Linear scan over the seven entries with exact string equality after lower-casing,
            // e.g. "IMG.TIFF" gives ".tiff" and returns true.
            return _availableExtensions.Any(element => element == extension.ToLower());
        }

        /// <summary>
        /// Returns the files to drop, not the files to keep, and leaves the input list untouched;
        /// e.g. ["a.png", "b.gif"] returns ["b.gif"].
        /// </summary>
        public List<string> CheckExtensionsAll(List<string> files)
        {
            var deleteList = new List<string>();

            deleteList.AddRange(files.Where(s => !_availableExtensions.Contains(Path.GetExtension(s).ToLower())));
            return deleteList;
        }

        public ImageModel CreateImageDataFromJsonOld()
        {
            return null;
        }

        public ImageModel CreateImageDataFromJsonNew()
        {
            return null;
        }

        /// <summary>
        /// Builds a resized variant from a copy of target: newPath must hold exactly one entry per
        /// existing image file, otherwise null is returned; w, h, c and bit become the new size,
        /// channel count and bit depth, and all per-image results are reset.
        /// </summary>
        public ImageModel ResizeImageData(List<ImagePathModel> newPath, int w, int h, int c, int bit, ImageModel target, ImageModel origin)
        {
            // Working on a copy keeps target unchanged; the copy owns new ImagePathModel and label
            // objects, so the label rescaling below touches only the copy.
            ImageModel copyData = CopyImageData(target);

            // A count mismatch means the new files cannot stand in one-for-one for the old ones,
            // so nothing is produced.
            if (newPath.Count != copyData.ImageFiles.Count)
            {
                return null;
            }

            // Index 0 is read right after, so newPath must not be empty.
            copyData.ImageFiles = new ObservableCollection<ImagePathModel>(newPath);

            // The first file's name becomes the display name of the resized image.
            copyData.FirstName = copyData.ImageFiles[0].FileName;
            copyData.ImageWidth = w;
            copyData.ImageHeight = h;
            copyData.ImageChannel = c;
            copyData.ImageBit = bit;
            // New AreaModel objects replace the ROI and CROP references the copy still shares with
            // target, so resetting them here cannot alter target's areas; both start as the full w
            // by h frame and marked as not yet set.
            copyData.ROI = new AreaModel();
            copyData.CROP = new AreaModel();
            copyData.ROI.PosX = 0;
            copyData.ROI.PosY = 0;
            copyData.ROI.Width = w;
            copyData.ROI.Height = h;
            copyData.ROI.Data = new System.Windows.Rect(0, 0, w, h);
            copyData.ROI.AlreadySet = false;
            copyData.CROP.PosX = 0;
            copyData.CROP.PosY = 0;
            copyData.CROP.Width = w;
            copyData.CROP.Height = h;
            copyData.CROP.Data = new System.Windows.Rect(0, 0, w, h);
            copyData.CROP.AlreadySet = false;
            copyData.IsTested = false;
            copyData.IsTrained = false;
            copyData.IsResized = false;
            copyData.IsCropped = false;
            // Every inference result, one-class contour and map, detection and heatmap list is
            // cleared, since results computed at the old size no longer match the new pixels.
            copyData.ProbMapData = new MapModel();

            copyData.OclContours = new ObservableCollection<LabelModel>();
            copyData.OclGuides = new ObservableCollection<LabelModel>();
            copyData.OclThreshold = 0;
            copyData.OclFiltering = new OclFilterModel();

            copyData.DetectedClass = new ClassModel();
            copyData.DetectedLabels = new ObservableCollection<LabelModel>();
            copyData.OclMapDatas = new List<OxyPlot.DataPoint>();

            copyData.UncerMapData = new MapModel();
            copyData.Noise = default(float?);
            copyData.Uncertainty = 0;
            copyData.Probability = 0;
            copyData.TotalProbability = new List<double>();

            copyData.VisualDebug = new MapModel();
            copyData.VisualHeatmapPaths = new List<string>();

            // Labels and masks are rescaled by the ratio of target's size to origin's size, not by
            // w and h; see ResizeLabel for the rounding and clamping.
            if (copyData.UserLabels != null)
            {
                foreach (var label in copyData.UserLabels)
                {
                    ResizeLabel(label, target.ImageWidth, origin.ImageWidth, target.ImageHeight, origin.ImageHeight);
                }
            }

            if (copyData.Masks != null)
            {
                foreach (var label in copyData.Masks)
                {
                    ResizeLabel(label, target.ImageWidth, origin.ImageWidth, target.ImageHeight, origin.ImageHeight);
                }
            }

            return copyData;
        }

        /// <summary>
        /// Rescales one label's rectangle in place from the origin dimensions to the target
        /// dimensions and clamps it to the target frame; originWidth and originHeight must be
        /// non-zero for the ratios to be finite.
        /// </summary>
        private void ResizeLabel(LabelModel label, int targetWidth, int originWidth, int targetHeight, int originHeight)
        {
            // Coordinates are rounded half-up to whole pixels before scaling, e.g. X 101.6 becomes
            // 102.
            int posX = (int)(label.Position.X + 0.5);
            int posY = (int)(label.Position.Y + 0.5);
            int width = (int)(label.Size.Width + 0.5);
            int height = (int)(label.Size.Height + 0.5);

            // Example: target width 500 and origin width 1000 give wMul 0.5, so X 102 becomes
            // (int)(51 + 0.5) = 51 and width 300 becomes 150.
            var wMul = (double)targetWidth / (double)originWidth;
            var hMul = (double)targetHeight / (double)originHeight;

            posX = (int)((posX * wMul) + 0.5);
            posY = (int)((posY * hMul) + 0.5);
            width = (int)((width * wMul) + 0.5);
            height = (int)((height * hMul) + 0.5);

            // A start that falls on or past the right or bottom edge is pulled back to two pixels
            // inside, e.g. posX 500 in a 500-wide frame becomes 498.
            if (posX >= targetWidth)
            {
                posX = targetWidth - 2;
            }

            if (posY >= targetHeight)
            {
                posY = targetHeight - 2;
            }

            // The extent is then cut so the box ends at the edge; with target width 500, posX 498
            // and width 10, the width becomes 2.
            if (posX + width > targetWidth)
            {
                width = targetWidth - posX;
            }

            if (posY + height > targetHeight)
            {
                height = targetHeight - posY;
            }

            // Position and Size are WPF structs, so new values are assigned rather than edited
            // field by field.
            label.Position = new System.Windows.Point((int)posX, (int)posY);
            label.Size = new System.Windows.Size((int)width, (int)height);
        }

        /// <summary>
        /// Maps an OpenCV element type to bits per channel: unsigned 8-bit types with 1 to 4
        /// channels give 8, unsigned 16-bit types with 1 to 4 channels give 16.
        /// </summary>
        public int GetBit(Mat image)
        {
            if (image == null)
            {
                return 0;
            }

            // Each MatType encodes depth and channel count together, which is why every channel
            // count is listed separately.
            MatType imgType = image.Type();
            if (imgType == MatType.CV_8UC1)
            {
                return 8;
            }
            else if (imgType == MatType.CV_8UC2)
            {
                return 8;
            }
            else if (imgType == MatType.CV_8UC3)
            {
                return 8;
            }
            else if (imgType == MatType.CV_8UC4)
            {
                return 8;
            }
            else if (imgType == MatType.CV_16UC1)
            {
                return 16;
            }
            else if (imgType == MatType.CV_16UC2)
            {
                return 16;
            }
            else if (imgType == MatType.CV_16UC3)
            {
                return 16;
            }
            else if (imgType == MatType.CV_16UC4)
            {
                return 16;
            }

            // Null images and any other depth, such as signed or floating-point types, give 0,
            // which callers can read as unsupported.
            return 0;
        }

        /// <summary>
        /// Raw channel count with no validation and no null guard, unlike GetCh.
        /// </summary>
        public int GetRealCh(Mat image)
        {
            return image.Channels();
        }

        /// <summary>
        /// Returns the channel count when it is 1, 3 or 4, and 0 for a null image or any other
        /// count, e.g. 2 channels.
        /// </summary>
        public int GetCh(Mat image)
        {
            if (image == null)
            {
                return 0;
            }

            int ch = image.Channels();

            // One-class projects with single-image input also require the count to equal the
            // project's ImageCh, e.g. a 3-channel image in a project with ImageCh 1 gives 0.
            if (Info.ProjectType == ProjectType.OneClassLearning && Info.InputType == ImageInputType.Single)
            {
                switch (ch)
                {
                    case 1:
                    case 3:
                    case 4:
                        break;
                    default:
                        ch = 0;
                        break;
                }

                if (ch != Info.ImageCh)
                {
                    ch = 0;
                }

                return ch;
            }

            // Every other project type applies only the 1, 3 or 4 rule.
            switch (ch)
            {
                case 1:
                case 3:
                case 4:
                    break;
                default:
                    ch = 0;
                    break;
            }

            return ch;
        }

        /// <summary>
        /// Crops every file of the model to model.CROP, saves the result as a new file in the same
        /// folder, and repoints the file entry at it; returns false at the first file that cannot
        /// be read or saved, after earlier files have already been cropped and repointed.
        /// </summary>
        public bool CropImageData(ImageModel model, ProjectInfoModel info, ProjectManager manager)
        {
            // Each file is handled on its own; there is no rollback, so a failure midway leaves
            // the model partly updated.
            foreach (var target in model.ImageFiles)
            {
                Mat dataMat = null;
                String filePath = null;

                /// 사이즈 조정후 저장하는 부분
                if (!string.IsNullOrEmpty(target.FilePath))
                {
                    // An already processed FilePath wins over the original import path.
                    filePath = target.FilePath;
                }
                else if(!string.IsNullOrEmpty(target.OriginPath))
                {
                    filePath = target.OriginPath;
                }

                // A file entry with neither path stops the whole crop and returns false.
                if (string.IsNullOrEmpty(filePath))
                {
                    return false;
                }
                // Unchanged keeps the file's own depth and channel count, including any alpha
                // channel.
                dataMat = new Mat(filePath, ImreadModes.Unchanged);

                if (dataMat == null)
                {
                    return false;
                }

                // The rectangle in model.CROP selects a submatrix that shares pixel memory with
                // the loaded image, so it has to lie inside the image bounds.
                dataMat = new Mat(dataMat, new OpenCvSharp.Rect(model.CROP.PosX, model.CROP.PosY, model.CROP.Width, model.CROP.Height));

                // A submatrix narrower than its parent is not contiguous in memory, so it is
                // cloned into its own buffer before saving.
                if (!dataMat.IsContinuous())
                {
                    dataMat = dataMat.Clone();
                }
                // See CheckForCropFileNameReturnNewName for how repeated crops number the prefix.
                String newFileName = CheckForCropFileNameReturnNewName(target.FileName);
                // The new file sits beside the source, joined with a backslash separator.
                string newSaveFilePath = Path.GetDirectoryName(filePath) + @"\" + newFileName;

                // The encoder follows the new name's extension, which is the source file name with
                // a prefix, so the format stays the same.
                if (!dataMat.SaveImage(newSaveFilePath))
                {
                    return false;
                }

                // Invoke blocks until the dispatcher runs the update, so the model changes land on
                // the application's UI thread before the next file starts.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The removal record must be written before FilePath is reassigned, because it
                    // logs the old path; the addition record then logs the new one.
                    manager.WriteTempFile(info, "del" + target.FilePath);
                    target.FileName = newFileName;
                    target.FilePath = newSaveFilePath;
                    manager.WriteTempFile(info, "add" + target.FilePath);
                });   
            }

            return true;
        }

        /// <summary>
        /// Computes the crop file name: a name whose first underscore-separated part is "crop(n)"
        /// gets n+1, anything else gets the prefix "crop(1)_".
        /// </summary>
        private string CheckForCropFileNameReturnNewName(string originFileName)
        {
            if (originFileName.StartsWith("crop"))
            {
                // Example "crop(2)_a.png": the first part "crop(2)" has length 7, so Substring(5,
                // 1) reads "2".
                string[] devideByUnderBar = originFileName.Split(new char[] {'_'});
                int cropCount = 0;
                // The digits sit between index 5, just after "crop(", and the closing parenthesis;
                // a first part shorter than 6 or with non-numeric contents fails here, e.g.
                // "cropped.png" yields "crop(1)_cropped.png".
                if (devideByUnderBar[0].Length >= 6 && int.TryParse(devideByUnderBar[0].Substring(5, devideByUnderBar[0].Length-6), out cropCount))
                {
                    cropCount++;
                    // With the example above the count becomes 3, giving the prefix "crop(3)_".
                    string newFirstPathName = string.Empty + string.Format("crop({0})_", cropCount);
                    // Everything after the first underscore is kept, so "crop(2)_a.png" becomes
                    // "crop(3)_a.png" instead of stacking a second prefix.
                    string finalPath = originFileName.Substring(devideByUnderBar[0].Length + 1);
                    return newFirstPathName + finalPath;
                }
                else
                {
                    // A name starting with "crop" that does not parse, e.g. "crop(x)_a.png", is
                    // treated as never cropped and gets "crop(1)_" in front.
                    return "crop(1)_" + originFileName;
                }
            }
            return "crop(1)_" + originFileName;
        }

        /// <summary>
        /// Builds a new ImageModel from origin: scalars are copied, several reference members are
        /// shared with origin, and the file, label, mask and one-class contour and guide lists are
        /// rebuilt with new objects.
        /// </summary>
        public ImageModel CopyImageData(ImageModel origin)
        {
            // CROP, ROI, DetectedClass, DetectedLabels, SelectedClass, Tag, OclFiltering,
            // ProbMapData and a non-null VisualHeatmapPaths are the same objects as on origin, so
            // editing them through the copy affects origin too; TotalProbability gets its own
            // list.
            ImageModel copyData = new ImageModel()
            {
                UniqueKey = origin.UniqueKey,
                Num = origin.Num,
                CROP = origin.CROP,
                
                DetectedClass = origin.DetectedClass,
                DetectedLabels = origin.DetectedLabels,

                FirstName = origin.FirstName,
                ImageChannel = origin.ImageChannel,
                ImageHeight = origin.ImageHeight,
                ImageWidth = origin.ImageWidth,
                
                Noise = origin.Noise,

                Probability = origin.Probability,
                ROI = origin.ROI,
                
                SelectedClass = origin.SelectedClass,
                Set = origin.Set,
                Tag = origin.Tag,

                Uncertainty = origin.Uncertainty,
                TotalProbability = origin.TotalProbability == null ? new List<double>() : origin.TotalProbability.ToList(),
               

                
                ImageBit = origin.ImageBit,
                
               
                ImageMemo = origin.ImageMemo,
             
                IsCropped = origin.IsCropped,
                IsResized = origin.IsResized,
                IsTested = origin.IsTested,
                IsTrained = origin.IsTrained,
                MaxScore = origin.MaxScore,
                MinScore = origin.MinScore,
                SystemLog = origin.SystemLog,
                
                VisualHeatmapPaths = origin.VisualHeatmapPaths == null ? new List<string>() : origin.VisualHeatmapPaths,
                TempResizeWidth = origin.ImageWidth,
                TempResizeHeight = origin.ImageHeight,
                
                OclFiltering = origin.OclFiltering,
                ProbMapData = origin.ProbMapData,
                OclGuides = origin.OclGuides,
                OclThreshold = origin.OclThreshold,
                OclContours = origin.OclContours,
                IsHighResolution = origin.IsHighResolution,

                IsSelected = false,
            };

            // OclGuides and OclContours first point at origin's collections in the initializer and
            // are replaced here by lists of Clone results whenever origin has them.
            if (origin.OclGuides != null)
            {
                copyData.OclGuides = new ObservableCollection<LabelModel>(origin.OclGuides.Select(x => (LabelModel)x.Clone()));
            }

            if (origin.OclContours != null)
            {
                copyData.OclContours = new ObservableCollection<LabelModel>(origin.OclContours.Select(x => (LabelModel)x.Clone()));
            }
            
            // OclMapDatas gets its own list with the same entries; when origin's is null the
            // copy's stays at the ImageModel default.
            if (origin.OclMapDatas != null)
            {
                copyData.OclMapDatas = new List<OxyPlot.DataPoint>();
                foreach (var data in origin.OclMapDatas)
                {
                    copyData.OclMapDatas.Add(data);
                }
            }

            // ImageFiles, UserLabels and Masks are enumerated without a null check, so origin must
            // have all three set.
            copyData.ImageFiles = new ObservableCollection<ImagePathModel>();
            foreach (var data in origin.ImageFiles)
            {
                copyData.ImageFiles.Add(new ImagePathModel()
                {
                    Num = data.Num,
                   
                    FileName = data.FileName,
                    FilePath = data.FilePath,
                    IsValid = data.IsValid,
                    OrderInGroup = data.OrderInGroup,
                    OriginPath = data.OriginPath,
                    TempNum = data.TempNum,
                    TempSet = data.TempSet,
                   
                });
            }

            // Each label gets a new LabelModel and a new ShapeModel, but Shape.Points is assigned
            // as is, so the points object is shared with origin.
            copyData.UserLabels = new ObservableCollection<LabelModel>();
            foreach (var data in origin.UserLabels)
            {
                copyData.UserLabels.Add(new LabelModel()
                {
                    Num = data.Num,
                    Class = data.Class,
                    MaxScore = data.MaxScore,
                    Position = data.Position,
                    PrimaryKey = data.PrimaryKey,
                    Shape = new ShapeModel()
                    {
                        Class = data.Shape.Class,
                        MaxScore = data.Shape.MaxScore,
                        Points = data.Shape.Points,
                        Shape = data.Shape.Shape,
                        StrokeThickness = data.Shape.StrokeThickness
                    },
                    Size = data.Size
                });
            }

            // Masks are copied with exactly the same field set as UserLabels.
            copyData.Masks = new ObservableCollection<LabelModel>();
            foreach (var data in origin.Masks)
            {
                copyData.Masks.Add(new LabelModel()
                {
                    Num = data.Num,
                    Class = data.Class,
                    MaxScore = data.MaxScore,
                    Position = data.Position,
                    PrimaryKey = data.PrimaryKey,
                    Shape = new ShapeModel()
                    {
                        Class = data.Shape.Class,
                        MaxScore = data.Shape.MaxScore,
                        Points = data.Shape.Points,
                        Shape = data.Shape.Shape,
                        StrokeThickness = data.Shape.StrokeThickness
                    },
                    Size = data.Size
                });
            }

            return copyData;
        }

        /// <summary>
        /// Returns the entries of second that also occur in first, in second's order and with
        /// second's duplicates, e.g. first [c, a] and second [a, d, a] give [a, a].
        /// </summary>
        public List<string> GetExistFiles(List<string> first, List<string> second)
        {
            List<string> result = new List<string>();
            // Sorts first in place, so the caller's list order changes; binary search needs this
            // sort and the search to use the same comparison.
            first.Sort((a, b) => a.CompareTo(b));

            foreach (var target in second)
            {
                // A non-negative index means an exact match was found.
                var index = first.BinarySearch(target, (a, b) => a.CompareTo(b));

                if (index >= 0)
                {
                    result.Add(first[index]);
                }
            }

            return result;
        }

        /// <summary>
        /// Rejects a null or empty name and any name containing one of the listed punctuation
        /// characters; letters, digits, spaces, dots, hyphens and underscores pass.
        /// </summary>
        public bool IsValidFileName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            // The character class covers ~ ! @ # $ % ^ & * ( ) = + | \ / : ; ? " < > and the
            // single quote.
            System.Text.RegularExpressions.Regex rex = new System.Text.RegularExpressions.Regex(@"[~!@\#$%^&*\()\=+|\\/:;?""<>']");
            if (rex.IsMatch(name))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Depth-first walk that appends files with supported extensions from folder and every
        /// subfolder to files and adds the count of other files to unsupportedImageCount.
        /// </summary>
        public void GetAllFilesFromSubFolder(string folder, List<string> files, ref int unsupportedImageCount)
        {
            // this function check the sub directory
            // parameter 'folder' is image folder path.
            try
            {
                // parameter 'files' is output that include image file list.
                string[] allfile = Directory.GetFiles(folder, "*.*", SearchOption.TopDirectoryOnly);
                // Lazy query; it is enumerated twice below, once to append and once to count.
                var availableFiles = allfile.Where(f => _availableExtensions.Contains(Path.GetExtension(f).ToLower()));

                files.AddRange(availableFiles);
                // Counts every non-matching file, e.g. a folder with 5 files of which 3 are images
                // adds 2.
                unsupportedImageCount += (allfile.Length - availableFiles.Count());

                // check the sub directory in folder.
                foreach (var subdirectory in Directory.GetDirectories(folder))
                {
                    // Each recursive call has its own try block, so one unreadable subfolder is
                    // skipped while its siblings are still scanned.
                    GetAllFilesFromSubFolder(subdirectory, files, ref unsupportedImageCount);
                }
            }
            catch (Exception e)
            {
                // Failures are only written to the console; files already appended before the
                // failure stay in the list.
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Wraps each path model in its own one-element list, keeping input order, the single-image
        /// counterpart of MultiImageCheckAndReturn.
        /// </summary>
        public List<List<ImagePathModel>> GetSingleImagePathData(List<ImagePathModel> datas)
        {
            List<List<ImagePathModel>> result = new List<List<ImagePathModel>>();
            datas.ForEach(element =>
            {
                result.Add(new List<ImagePathModel>() { element });
            });

            return result;
        }
        /// <summary>
        /// Turns raw paths into path models that carry only OriginPath, FileName and the given
        /// OrderInGroup; FilePath stays unset.
        /// </summary>
        public List<ImagePathModel> GetPathModelsFromString(List<string> files, int orderInGroup)
        {
            // A null or empty input returns null rather than an empty list, so callers must check
            // for null.
            if(files == null || files.Count == 0)
            {
                return null;
            }

            List<ImagePathModel> result = new List<ImagePathModel>();
            try
            {
                // Any exception, such as a path Path.GetFileName rejects, discards the partial
                // list and yields null after logging.
                files.ForEach(element =>
                {
                    result.Add(
                        new ImagePathModel()
                        {
                            OrderInGroup = orderInGroup,
                            OriginPath = element,
                            FileName = Path.GetFileName(element),
                        });
                });
            }
            catch(Exception ex)
            {
                Logger.Error("ImageService GetPathModelsFromString Function Exception Error __ Message __ " + ex.Message, null);
                return null;
            }

            return result;
        }
        /// <summary>
        /// Buckets path models by Num into multiImageCount lists, each sorted by OrderInGroup; a
        /// Num outside 0 to multiImageCount-1 is dropped and an unused Num gives an empty list.
        /// </summary>
        public List<List<ImagePathModel>> GetMultiImagePathData(List<ImagePathModel> datas, int multiImageCount)
        {
            List<List<ImagePathModel>> result = new List<List<ImagePathModel>>();

            for (int iter = 0; iter < multiImageCount; iter++)
            {
                // Example with count 2: items (Num 1, Order 1), (Num 0, Order 0), (Num 1, Order 0)
                // give [[Num 0]], [Num 1 Order 0, Num 1 Order 1]].
                var orderedList = datas.Where(data => data.Num == iter).OrderBy(data => data.OrderInGroup);
                result.Add(orderedList.ToList());
            }

            return result;
        }

        /// <summary>
        /// Groups files into multi-image sets by file name, keeps only groups of exactly imageCnt
        /// files whose names end in _0, _1, ... in input order, and reports the number of files in
        /// rejected groups through invalidCount.
        /// </summary>
        public List<List<ImagePathModel>> MultiImageCheckAndReturn(List<string> files, int imageCnt, out int invalidCount)
        {         
            List<string> existFiles = new List<string>();

            // existFiles starts empty, so newFiles comes back empty and the Any check further down
            // excludes no file.
            List<string> newFiles = GetExistFiles(existFiles, files.ToList()); // 이 리스트에 있는 것들은 하지 말아야 하고,

            // The group key is the file name without extension and without its last three
            // characters, or the whole name when it has three characters or fewer; e.g. "scan12_0"
            // and "scan12_1" both give "scan1". Groups keep the order in which their first file
            // appears in files, and their files keep input order.
            var groupList = from f in files group f by Path.GetFileNameWithoutExtension(f).Length > 3 ? Path.GetFileNameWithoutExtension(f).Substring(0, Path.GetFileNameWithoutExtension(f).Length - 3)
                            : Path.GetFileNameWithoutExtension(f) into g select new { Key = g.Key, fileNames = g.ToList() };


            // One list per accepted group, ready for use as a multi-image entry.
            List<List<ImagePathModel>> addedList = new List<List<ImagePathModel>>();
            // imageCount 만큼 파일이 그룹별로 있는지 
            int invalidCnt = 0;
            foreach (var target in groupList)
            {
                int nonOverLappedCount = target.fileNames.Count();

                // A group of the wrong size is rejected as a whole, e.g. two files when imageCnt
                // is 3 adds 2 to the invalid count.
                if (nonOverLappedCount != imageCnt)
                {
                    invalidCnt += nonOverLappedCount;
                    continue;
                }

                // Set when the numbering check fails for any member of the group.
                bool numCheck = false;
                for (int i = 0; i < nonOverLappedCount; i++)
                {
                    // Only the text after the last underscore is read, e.g. "scan12_1" gives "1".
                    string[] sp = Path.GetFileNameWithoutExtension(target.fileNames[i]).Split('_');
                    int num;
                    // The suffix must parse and equal the file's position in the group, so ["a_1",
                    // "a_0"] fails at position 0 even though both indices exist.
                    if(int.TryParse(sp[sp.Length-1], out num))
                    {
                        if(num.Equals(i))
                        {
                            continue;
                        }
                        else
                        {
                            numCheck = true;
                            break;
                        }                    
                    }
                    else
                    {
                        numCheck = true;
                        break;
                    }
                }


                // A numbering failure also rejects every file of the group.
                if (numCheck)
                {
                    invalidCnt += nonOverLappedCount;
                    continue;
                }


                // OrderInGroup is the position in the group, which the check above made equal to
                // the name's suffix.
                List<ImagePathModel> data = new List<ImagePathModel>();
                for (int i = 0; i < nonOverLappedCount; i++)
                {
                    String fileFullPath = target.fileNames[i];
                    // Files present in newFiles are left out of the group's list.
                    if(!newFiles.Any( f => f.Equals(fileFullPath)))
                    {
                        ImagePathModel fileModel = new ImagePathModel()
                        {
                            FileName = Path.GetFileName(fileFullPath),
                            OriginPath = fileFullPath,
                            OrderInGroup = i
                        };
                        data.Add(fileModel);
                    }
                }

                // The list is added even if every member was filtered out by the check above.
                addedList.Add(data);
            }

            invalidCount = invalidCnt;
            Logger.Info("Validting rules for MultiImage is completed: invalidCnt=" + invalidCnt + ", addedList.Count=" + addedList.Count);
            return addedList;
        }

        /// <summary>
        /// Marks every file of each image valid when width times height is at most maxPixelCount
        /// and invalid otherwise, e.g. 2000 x 1500 = 3,000,000 against a limit of 4,000,000 is
        /// valid.
        /// </summary>
        public void UpdateInvalidImages(List<ImageModel> images, double maxPixelCount)
        {
            foreach (var image in images)
            {
                if (image.ImageWidth * image.ImageHeight <= maxPixelCount)
                {
                    foreach (var file in image.ImageFiles)
                    {
                        file.IsValid = true;
                    }
                }
                else
                {
                    foreach (var file in image.ImageFiles)
                    {
                        file.IsValid = false;
                    }
                }
            }
        }

        /// <summary>
        /// Sets IsValid on every file of each image in afters and of its match in origins, judged
        /// by the TempResize size against the minimum sizes and the pixel limit; when exactly one
        /// of standardWidth and standardHeight is zero, nothing is changed.
        /// </summary>
        public void UpdateInvalidImages(List<ImageModel> origins, List<ImageModel> afters, double maxPixelCount, int standardWidth, int standardHeight, int minWidth, int minHeight)
        {
            // Both standard sizes zero: only the minimum sizes and the resized pixel count are
            // checked.
            if (standardWidth == 0 && standardHeight == 0)
            {
                afters.ForEach(item =>
                {
                    // Example with minimums 32 x 32 and limit 4,000,000: a 2000 x 1800 resize
                    // gives 3,600,000 and is valid, while a 20 x 500 resize fails the minimum
                    // width.
                    if ((item.TempResizeWidth >= minWidth) && (item.TempResizeHeight >= minHeight) && item.TempResizeWidth * item.TempResizeHeight <= maxPixelCount)
                    {
                        // The origin is found by the first file's FilePath; First requires a match
                        // to exist for every item in afters, and both lists need at least one file
                        // per image.
                        var data = origins.First(element => element.ImageFiles[0].FilePath == item.ImageFiles[0].FilePath);

                        if (data != null)
                        {
                            foreach (var file in data.ImageFiles)
                            {
                                file.IsValid = true;
                            }

                            foreach (var file in item.ImageFiles)
                            {
                                file.IsValid = true;
                            }
                        }
                    }
                    else
                    {
                        var data = origins.First(element => element.ImageFiles[0].FilePath == item.ImageFiles[0].FilePath);

                        if (data != null)
                        {
                            foreach (var file in data.ImageFiles)
                            {
                                file.IsValid = false;
                            }

                            foreach (var file in item.ImageFiles)
                            {
                                file.IsValid = false;
                            }
                        }
                    }
                });
            }
            else if (standardWidth != 0 && standardHeight != 0)
            {
                // Both standard sizes set: the resized image is also checked against the pixel
                // limit when paired with the other standard dimension.
                afters.ForEach(item =>
                {
                    // Example with standard 2000 x 2000 and limit 4,000,000: 1800 x 1800 passes,
                    // since 3,240,000 and 1800 x 2000 = 3,600,000 are both within the limit, while
                    // 2100 x 1800 fails because 2100 x 2000 = 4,200,000.
                    if (item.TempResizeWidth >= minWidth && item.TempResizeHeight >= minHeight && (item.TempResizeWidth * item.TempResizeHeight) <= maxPixelCount &&
                        (item.TempResizeWidth * standardHeight) <= maxPixelCount && (item.TempResizeHeight * standardWidth) <= maxPixelCount)
                    {
                        // Same origin lookup and requirement as in the branch above.
                        var data = origins.First(element => element.ImageFiles[0].FilePath == item.ImageFiles[0].FilePath);

                        if (data != null)
                        {
                            foreach (var file in data.ImageFiles)
                            {
                                file.IsValid = true;
                            }

                            foreach (var file in item.ImageFiles)
                            {
                                file.IsValid = true;
                            }
                        }
                    }
                    else
                    {
                        var data = origins.First(element => element.ImageFiles[0].FilePath == item.ImageFiles[0].FilePath);

                        if (data != null)
                        {
                            foreach (var file in data.ImageFiles)
                            {
                                file.IsValid = false;
                            }

                            foreach (var file in item.ImageFiles)
                            {
                                file.IsValid = false;
                            }
                        }
                    }
                });
            }
        }


        /// <summary>
        /// Entry point for applying edited filters: rebuilds the compiled groups and then makes the
        /// view filter its items again.
        /// </summary>
        public void RefreshSearchFilter()
        {
            // Without a view there is nothing to filter, and the groups are not rebuilt either.
            if (ImageListSource == null ||
                ImageListSource.View == null)
            {
                return;
            }

            // The groups must be rebuilt before Refresh, because filtering during Refresh reads
            // them.
            this.UpdateFilterANDConditionGroupList();

            // Refresh makes the view evaluate its filter for each item again.
            ImageListSource.View.Refresh();
        }

        /// <summary>
        /// Parses each filter's text into its typed value, drops filters whose text does not parse,
        /// and regroups the rest into OR-joined groups of AND-joined filters.
        /// </summary>
        private void UpdateFilterANDConditionGroupList()
        {
            // Works on a copy, so removing invalid filters below leaves SearchFilterCollection
            // unchanged.
            var searchFilterList = this.SearchFilterCollection.ToList();

            List<SearchFilterModel> invalidSearchFilterList = new List<SearchFilterModel>();

            foreach (var item in searchFilterList)
            {
                // The two count filters need an integer; text such as "3" sets NumberValue to 3,
                // while "abc", or an empty text, drops the filter from this pass.
                if (item.FilterType == SearchFilterTypes.DETECTED_NUM ||
                    item.FilterType == SearchFilterTypes.LABELED_NUM)
                {
                    int numValue;
                    if (int.TryParse(item.SearchText, out numValue))
                    {
                        item.NumberValue = numValue;
                    }
                    else
                    {
                        invalidSearchFilterList.Add(item);
                    }
                }
                else if (item.FilterType == SearchFilterTypes.LOWER_THRESHOLD ||
                         item.FilterType == SearchFilterTypes.LOWER_UNCERTAINTY)
                {
                    double doubleValue;
                    if (double.TryParse(item.SearchText, out doubleValue))
                    {
                        item.DoubleValue = doubleValue;
                    }
                    else
                    {
                        invalidSearchFilterList.Add(item);
                    }
                }
                else
                {
                    item.StringValue = item.SearchText;
                }
            }

            // Filters are removed after the loop so the list is not changed while being
            // enumerated.
            foreach (var item in invalidSearchFilterList)
            {
                searchFilterList.Remove(item);
            }

            // Cleared before the empty check, so a pass with no usable filters leaves zero groups
            // and every item is accepted.
            _searchFilterGroupList.Clear();

            if (searchFilterList.Count == 0)
            {
                return;
            }

            // Order matters: AND appends to the current group and OR starts a new one, so [A and,
            // B and, C or, D and] compiles to (A and B) or (C and D); filters with any other
            // operator are skipped.
            foreach (var item in searchFilterList)
            {
                if (item.OperatorType == FilterOperatorTypes.AND)
                {
                    // An AND filter that comes first opens the first group itself.
                    if (this._searchFilterGroupList.Count == 0)
                    {
                        this._searchFilterGroupList.Add(new SearchFilterGroupModel());
                    }

                    this._searchFilterGroupList.LastOrDefault().AndItems.Add(item);
                }
                else if (item.OperatorType == FilterOperatorTypes.OR)
                {
                    // An OR filter opens a new group with itself as the first member.
                    this._searchFilterGroupList.Add(new SearchFilterGroupModel());

                    this._searchFilterGroupList.LastOrDefault().AndItems.Add(item);
                }
            }
        }

        /// <summary>
        /// FilterEventArgs handler: accepts the item when every filter of at least one group
        /// matches it, or when there are no groups.
        /// </summary>
        public void OnFiltering(object sender, FilterEventArgs e)
        {
            // Reset
            this._isFilterOK = false;

            // A non-ImageModel item becomes null, and the filter cases read its members, so the
            // view is expected to hold ImageModel items.
            ImageModel imageData = e.Item as ImageModel;

            // Groups are tried in order and the search stops at the first group that matches.
            foreach (var groupItem in this._searchFilterGroupList)
            {
                // Inside a group the first failing filter ends the group with a false result.
                foreach (var item in groupItem.AndItems)
                {
                    if (Filtering(imageData, item))
                    {
                        this._isFilterOK = true;
                    }
                    else
                    {
                        this._isFilterOK = false;
                        break;
                    }
                }

                // One fully matching group is enough, since groups are OR-joined.
                if (this._isFilterOK)
                {
                    break;
                }
            }

            // Zero groups means no usable filters, so everything stays visible.
            if (this._isFilterOK || this._searchFilterGroupList.Count == 0)
            {
                e.Accepted = true;
                return;
            }

            e.Accepted = false;
        }
        #endregion Public Methods

        /// <summary>
        /// Tests one image against one filter; a filter type with no case here leaves the result
        /// false, and an empty SearchText on the numeric cases matches every image.
        /// </summary>
        private bool Filtering(ImageModel imageData, SearchFilterModel filter)
        {
            bool result = false;

            switch (filter.FilterType)
            {
                case SearchFilterTypes.TRAIN_VAL:
                    {
                        if (imageData.Set == ImageSet.Train ||
                            imageData.Set == ImageSet.Validation)
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.NOT_RESIZED:
                    {
                        if (imageData.IsResized == false)
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.INVALID:
                    {
                        // INVALID matches only images in which no file is marked valid.
                        if (!imageData.ImageFiles.Any(item => item.IsValid))
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.VALID:
                    {
                        // VALID matches images in which no file is marked invalid, so an image
                        // with no files counts as valid.
                        if (!imageData.ImageFiles.Any(item => !item.IsValid))
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.ALL:
                    {
                        result = true;
                    }
                    break;
                case SearchFilterTypes.FILE_NAME:
                    {
                        string text = filter.StringValue;
                        foreach (var file in imageData.ImageFiles)
                        {
                            var stringValue = file.FileName;

                            // The match ignores the extension: the text before the last dot is
                            // searched, e.g. "Scan_01.png" is searched as "Scan_01".
                            string fileNameOnly = stringValue.Substring(0, stringValue.LastIndexOf('.'));

                            // Case-insensitive substring test across all files; one matching file
                            // is enough.
                            result |= fileNameOnly.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
                        }
                    }
                    break;
                case SearchFilterTypes.TRAIN:
                    {
                        if (imageData.Set == ImageSet.Train)
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.VALIDATION:
                    {
                        if (imageData.Set == ImageSet.Validation)
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.TEST:
                    {
                        if (imageData.Set == ImageSet.Test)
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.SET:
                    {
                        if (imageData.Set != ImageSet.None)
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.NONE:
                    {
                        if (imageData.Set == ImageSet.None)
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.LABELED_CLASS:
                    {
                        // An empty search text matches every image; otherwise the selected class
                        // name must contain the text, ignoring case.
                        if (string.IsNullOrEmpty(filter.SearchText) ||
                            (imageData.SelectedClass != null &&
                             imageData.SelectedClass.Name.ToLower().Contains(filter.SearchText.ToLower())))
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.DETECTED_CLASS:
                    {
                        // The text is lower-cased once, and a null text is treated as empty.
                        string text = filter.SearchText == null ? "" : filter.SearchText.ToLower();
                        // "unknown" is folded into the empty text, so both select images without a
                        // detected class.
                        if (text.Equals("unknown"))
                        {
                            text = "";
                        }

                        // With a text, the detected class name must contain it, e.g. "scr" matches
                        // a class named "Scratch".
                        if (imageData.DetectedClass != null &&
                            !text.Equals("") &&
                            imageData.DetectedClass.Name.ToLower().Contains(text))
                        {
                            result = true;
                        }
                        else if (text.Equals(""))
                        {
                            // With an empty text, an image matches when it has no detected class
                            // or the class name is empty.
                            if (imageData.DetectedClass == null ||
                                imageData.DetectedClass.Name.Equals(""))
                            {
                                result = true;
                            }
                        }
                    }
                    break;
                case SearchFilterTypes.LABELED:
                    {
                        // For VL views and for one-class or classification projects, labeled means
                        // a selected class; for other project types it means at least one user
                        // label.
                        if (this.ViewType == ViewType.VL ||
                            Info.ProjectType == ProjectType.OneClassLearning ||
                            Info.ProjectType == ProjectType.Classification)
                        {
                            if (imageData.SelectedClass != null)
                            {
                                result = true;
                            }
                        }
                        else if (imageData.UserLabels != null &&
                                 imageData.UserLabels.Count != 0)
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.NOT_LABELED:
                    {
                        if (this.ViewType == ViewType.VL ||
                            Info.ProjectType == ProjectType.OneClassLearning ||
                            Info.ProjectType == ProjectType.Classification)
                        {
                            if (imageData.SelectedClass == null)
                            {
                                result = true;
                            }
                        }
                        else if (imageData.UserLabels == null ||
                                 imageData.UserLabels.Count <= 0)
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.LABELED_NUM: //UserLabel
                    {
                        if (string.IsNullOrEmpty(filter.SearchText))
                        {
                            result = true;
                        }
                        else
                        {
                            int num = 0;
                            // A text that does not parse leaves num at 0, so only label-free
                            // images would match.
                            int.TryParse(filter.SearchText, out num);

                            // An image whose UserLabels is null matches any number.
                            if (imageData.UserLabels == null ||
                                imageData.UserLabels.Count == num)
                            {
                                result = true;
                            }
                        }
                    }
                    break;
                case SearchFilterTypes.TRAINED:
                    {
                        if (imageData.IsTrained == true)
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.NOT_TRAINED:
                    {
                        if (imageData.IsTrained == false)
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.DETECTED:
                    {
                        if (imageData.DetectedLabels != null &&
                            imageData.DetectedLabels.Count != 0)
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.NOT_DETECTED:
                    {
                        if (imageData.DetectedLabels == null ||
                            imageData.DetectedLabels.Count <= 0)
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.DETECTED_NUM: //DetectedLabel
                    {
                        if (string.IsNullOrEmpty(filter.SearchText))
                        {
                            result = true;
                        }
                        else
                        {
                            int num = 0;
                            int.TryParse(filter.SearchText, out num);

                            // Same rule as LABELED_NUM, applied to detected labels.
                            if (imageData.DetectedLabels == null ||
                                imageData.DetectedLabels.Count == num)
                            {
                                result = true;
                            }
                        }
                    }
                    break;
                case SearchFilterTypes.TESTED:
                    {
                        if (imageData.IsTested == true)
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.NOT_TESTED:
                    {
                        if (imageData.IsTested == false)
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.MATCH:
                    {
                        // MATCH needs both a selected and a detected class with equal names,
                        // compared case-sensitively; an image missing either matches neither MATCH
                        // nor MISMATCH.
                        if (imageData.SelectedClass != null &&
                            imageData.DetectedClass != null &&
                            string.Equals(imageData.SelectedClass.Name, imageData.DetectedClass.Name) == true)
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.MISMATCH:
                    {
                        if (imageData.SelectedClass != null &&
                            imageData.DetectedClass != null &&
                            string.Equals(imageData.SelectedClass.Name, imageData.DetectedClass.Name) == false)
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.PROBABILITY_HIGHER_THAN:
                    {
                        if (string.IsNullOrEmpty(filter.SearchText))
                        {
                            result = true;
                        }
                        else
                        {
                            double thres = 0;
                            // An unparseable text leaves thres at 0.
                            double.TryParse(filter.SearchText, out thres);

                            // One-class projects compare the image probability inclusively, e.g.
                            // threshold 0.8 keeps an image with Probability 0.8; other projects
                            // use the strict test below.
                            if (Info.ProjectType == ProjectType.OneClassLearning &&
                                imageData.Probability < thres)
                            {
                                result = false;
                            }
                            else if (Info.ProjectType != ProjectType.OneClassLearning)
                            {
                                if (imageData.DetectedLabels != null &&
                                    imageData.DetectedLabels.Count != 0)
                                {
                                    // The best detection decides, e.g. scores 0.5 and 0.9 against
                                    // threshold 0.8 match; an image with no detections never
                                    // matches.
                                    var maxProbability = imageData.DetectedLabels.Max(pl => pl.MaxScore);
                                    if (maxProbability > thres)
                                    {
                                        result = true;
                                    }
                                }

                            }
                            else
                            {
                                result = true;
                            }
                        }
                    }
                    break;
                case SearchFilterTypes.PROBABILITY_LOWER_THAN:
                    {
                        if (string.IsNullOrEmpty(filter.SearchText))
                        {
                            result = true;
                        }
                        else
                        {
                            double thres = 0;
                            double.TryParse(filter.SearchText, out thres);

                            // One-class projects keep images whose probability is at or below the
                            // threshold.
                            if (Info.ProjectType == ProjectType.OneClassLearning &&
                                imageData.Probability > thres)
                            {
                                result = false;
                            }
                            else if (Info.ProjectType != ProjectType.OneClassLearning)
                            {
                                // Other projects need at least one detection and every detection
                                // score strictly below the threshold, e.g. scores 0.2 and 0.7
                                // against 0.8 match, while 0.2 and 0.8 do not.
                                if (imageData.DetectedLabels != null &&
                                    imageData.DetectedLabels.Count != 0 &&
                                    imageData.DetectedLabels.All(pl => pl.MaxScore < thres))
                                {
                                    result = true;
                                }
                            }
                            else
                            {
                                result = true;
                            }
                        }
                    }
                    break;
                case SearchFilterTypes.UNCERTAINTY_HIGHER_THAN:
                    {
                        if (string.IsNullOrEmpty(filter.SearchText))
                        {
                            result = true;
                        }
                        else
                        {
                            double thres = 0;
                            double.TryParse(filter.SearchText, out thres);

                            // Both uncertainty bounds are inclusive, so an image exactly at the
                            // threshold passes either filter.
                            if (imageData.Uncertainty >= thres)
                            {
                                result = true;
                            }
                        }
                    }
                    break;
                case SearchFilterTypes.UNCERTAINTY_LOWER_THAN:
                    {
                        if (string.IsNullOrEmpty(filter.SearchText))
                        {
                            result = true;
                        }
                        else
                        {
                            double thres = 0;
                            double.TryParse(filter.SearchText, out thres);

                            if (imageData.Uncertainty <= thres)
                            {
                                result = true;
                            }
                        }
                    }
                    break;
                // Same test as LABELED for non-classification projects, without the project-type
                // switch.
                case SearchFilterTypes.PIXEL_LABELED:
                    {
                        if (imageData.UserLabels != null &&
                            imageData.UserLabels.Count != 0)
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.PIXEL_NOT_LABELED:
                    {
                        if (imageData.UserLabels == null ||
                                imageData.UserLabels.Count <= 0)
                        {
                            result = true;
                        }
                    }
                    break;
                case SearchFilterTypes.NOISE_HIGHER_THAN:
                    {
                        if (string.IsNullOrEmpty(filter.SearchText))
                        {
                            result = true;
                        }
                        else
                        {
                            double std = 0;

                            // An unparseable noise threshold fails the filter instead of falling
                            // back to 0.
                            if (double.TryParse(filter.SearchText, out std))
                            {
                                // Only one-class projects can match; Noise is nullable, and a
                                // lifted comparison with a null value is false, so images without
                                // a noise value never match.
                                if (Info.ProjectType == ProjectType.OneClassLearning &&
                                    imageData.Noise >= std)
                                {
                                    result = true;
                                }
                            }
                            else
                            {
                                result = false;
                            }
                        }
                    }
                    break;
                case SearchFilterTypes.NOISE_LOWER_THAN:
                    {
                        if (string.IsNullOrEmpty(filter.SearchText))
                        {
                            result = true;
                        }
                        else
                        {
                            double std = 0;

                            if (double.TryParse(filter.SearchText, out std))
                            {
                                if (Info.ProjectType == ProjectType.OneClassLearning &&
                                         imageData.Noise <= std)
                                {
                                    result = true;
                                }
                            }
                            else
                            {
                                result = false;
                            }
                        }
                    }
                    break;
                case SearchFilterTypes.TAG:
                    {
                        string text = filter.StringValue;
                        // Images without a tag, or with an empty tag name, never match.
                        if (imageData.Tag != null &&
                            !string.IsNullOrEmpty(imageData.Tag.Name))
                        {
                            // Case-insensitive substring of the tag name, e.g. "def" matches the
                            // tag "Defect".
                            result |= imageData.Tag.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
                        }
                    }
                    break;
                case SearchFilterTypes.BLOB_NUM:
                    {
                        if (string.IsNullOrEmpty(filter.SearchText))
                        {
                            result = true;
                        }
                        else
                        {
                            int num = 0;
                            int.TryParse(filter.SearchText, out num);

                            // Exact contour count; an image whose contour list is null matches any
                            // number.
                            if (imageData.OclContours == null ||
                                imageData.OclContours.Count == num)
                            {
                                result = true;
                            }
                        }
                    }
                    break;
                case SearchFilterTypes.MAX_SCORE_HIGHER_THAN:
                    {
                        if (string.IsNullOrEmpty(filter.SearchText))
                        {
                            result = true;
                        }
                        else
                        {
                            double num = 0;
                            double.TryParse(filter.SearchText, out num);

                            // Both score bounds are inclusive, compared against the image-level
                            // MaxScore.
                            if (imageData.MaxScore >= num)
                            {
                                result = true;
                            }
                        }
                    }
                    break;
                case SearchFilterTypes.MAX_SCORE_LOWER_THAN:
                    {
                        if (string.IsNullOrEmpty(filter.SearchText))
                        {
                            result = true;
                        }
                        else
                        {
                            double num = 0;
                            double.TryParse(filter.SearchText, out num);

                            if (imageData.MaxScore <= num)
                            {
                                result = true;
                            }
                        }
                    }
                    break;
                case SearchFilterTypes.THRESHOLD_HIGHER_THAN:
                    {
                        if (string.IsNullOrEmpty(filter.SearchText))
                        {
                            result = true;
                        }
                        else
                        {
                            double thres = 0;
                            double.TryParse(filter.SearchText, out thres);

                            // Compares the image's one-class threshold inclusively, e.g. text
                            // "0.5" keeps images with OclThreshold 0.5 or more.
                            if (imageData.OclThreshold >= thres)
                            {
                                result = true;
                            }
                        }
                    }
                    break;
                case SearchFilterTypes.THRESHOLD_LOWER_THAN:
                    {
                        if (string.IsNullOrEmpty(filter.SearchText))
                        {
                            result = true;
                        }
                        else
                        {
                            double thres = 0;
                            double.TryParse(filter.SearchText, out thres);

                            if (imageData.OclThreshold <= thres)
                            {
                                result = true;
                            }
                        }
                    }
                    break;
                case SearchFilterTypes.BLOB_MIN_HEIGHT:
                    {
                        if (string.IsNullOrEmpty(filter.SearchText))
                        {
                            result = true;
                        }
                        else
                        {
                            int height = 0;
                            int.TryParse(filter.SearchText, out height);

                            // Exact equality with the stored blob filter setting, not a range
                            // test; OclFiltering must be set on the image.
                            if (imageData.OclFiltering.MinHeight == height)
                            {
                                result = true;
                            }
                        }
                    }
                    break;
                case SearchFilterTypes.BLOB_MIN_WIDTH:
                    {
                        if (string.IsNullOrEmpty(filter.SearchText))
                        {
                            result = true;
                        }
                        else
                        {
                            int width = 0;
                            int.TryParse(filter.SearchText, out width);

                            if (imageData.OclFiltering.MinWidth == width)
                            {
                                result = true;
                            }
                        }
                    }
                    break;
                case SearchFilterTypes.IMAGE_WIDTH:
                    {
                        if (string.IsNullOrEmpty(filter.SearchText))
                        {
                            result = true;
                        }
                        else
                        {
                            int width = 0;
                            int.TryParse(filter.SearchText, out width);

                            // Compares the temporary resize size, which CopyImageData initialises
                            // from the image's own width and height.
                            if (imageData.TempResizeWidth == width)
                            {
                                result = true;
                            }
                        }
                    }
                    break;
                case SearchFilterTypes.IMAGE_HEIGHT:
                    {
                        if (string.IsNullOrEmpty(filter.SearchText))
                        {
                            result = true;
                        }
                        else
                        {
                            int height = 0;
                            int.TryParse(filter.SearchText, out height);

                            if (imageData.TempResizeHeight == height)
                            {
                                result = true;
                            }
                        }
                    }
                    break;
            }

            // Reached with false for every filter type that has no case above.
            return result;
        }
    }
}
