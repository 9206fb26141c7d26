/*
 * Imports label or mask shapes from files the user picks and attaches them to the matching images
 * in ImageList. InitData must run first to choose label or mask mode, which sets the dialog title,
 * the file-name suffix that pairs a picked file with an image, and the JSON key the shapes are
 * read from. When the select command runs, Import pairs each image with a picked file whose base
 * name equals the image's base name plus that suffix. It reads that file as JSON text or, for
 * image files, builds the JSON from its contours through FindContours, then turns each shape into
 * a LabelModel appended to the image's UserLabels or Masks. Both the select and close commands end
 * by sending a ProjectMessage whose order depends on the mode, with Flag false only on close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenCvSharp;
using CyteVel.ViewModels.Base;
using DalmeDor.Message;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using PelvoNia.DrawingService.Shape;
using PelvoNia.ProjectService;
using TalmeVo.Localization;
using Size = OpenCvSharp.Size;

namespace CyteVel.Dialogs.ViewModels.MoreMenu
{
    /// <summary>
    /// ImageImportDialogViewModel.
    /// </summary>
    public class ImageImportDialogViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// Json and Image choose how a matched file is read in Import; Json is checked first, so
        /// when both are true the file is read as JSON text. Image is also passed to the file
        /// picker.
        /// </summary>
        public bool Json
        {
            get => _json;
            set
            {
                _json = value;
                this.RaisePropertyChanged("Json");
            }
        }

        public bool Image
        {
            get => _image;
            set
            {
                _image = value;
                this.RaisePropertyChanged("Image");
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// True while the select command's import is running; it is reset once Import returns.
        /// </summary>
        public bool IsRun
        {
            get => _isRun;
            set
            {
                _isRun = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Images that receive imported shapes; Import returns without doing anything when this is
        /// null or empty.
        /// </summary>
        public List<ImageModel> ImageList { get; set; }

        /// <summary>
        /// ClassList gives both the number of gray values FindContours scans and the classes that
        /// imported shapes are matched to by Num.
        /// </summary>
        public ClassInfoModel ClassInfo { get; set; }
        #endregion

        #region Command
        public ICommand SelectTargetFilesCommand { get; set; }

        public ICommand CloseCommand { get; set; }
        #endregion

        private bool _json = true;
        private bool _image;
        /// <summary>
        /// Suffix appended to an image's base name to find its file; for example, image "a.png" in
        /// mask mode pairs with a picked file named "a_mask" with any extension. It stays empty
        /// until InitData sets it, and Import stops early while it is empty.
        /// </summary>
        private string _extension = "";
        /// <summary>
        /// JSON property that holds the shape array, and also the array name FindContours writes.
        /// </summary>
        private string _keyString = "";
        private string _title;
        private bool _isRun;
        private ImportType _currentMode;

        /// <summary>
        /// constructor.
        /// </summary>
        public ImageImportDialogViewModel()
        {
            InitCommand();
        }

        /// <summary>
        /// Initialize Data.
        /// </summary>
        public void InitData(ImportType mode, bool isClassification = false)
        {
            // Must run before an import; any mode other than Label or Mask leaves the suffix
            // empty, so Import later does nothing.
            this._currentMode = mode;

            switch (this._currentMode)
            {
                case ImportType.Label:
                     {
                         // isClassification changes only the title; the suffix and key are the
                         // same as for plain labels.
                         this.Title = isClassification ? "Import pixel-wise label" : "Import Label";
                         this._extension = "_label";
                         this._keyString = "Labels";
                     }
                    break;

                case ImportType.Mask:
                       {
                           this.Title = "Import Mask";
                           this._extension = "_mask";
                           this._keyString = "Masks";
                       }
                    break;
            }
        }
        /// <summary>
        /// Initialize command.
        /// </summary>
        private void InitCommand()
        {
            SelectTargetFilesCommand = new RelayCommand(OnSelectTargetFilesCommand);

            CloseCommand = new RelayCommand(OnClose);
        }

        /// <summary>
        /// Select target files command execution method.
        /// </summary>
        private async void OnSelectTargetFilesCommand()
        {
            // The task body immediately marshals Import back onto the UI dispatcher with Invoke,
            // so Import runs on the UI thread and the await resumes only after it has finished;
            // IsRun is cleared and the message is sent after every image has been processed.
            this.IsRun = true;
            await System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this.Import();
                });
            });

            this.IsRun = false;
            // Label mode sends ActivatorCompulsion and mask mode sends PreActivatorCompulsion;
            // Flag is true here and false in OnClose, which tells the two exits apart.
            Messenger.Default.Send(new ProjectMessage { Flag = true, Order = this._currentMode == ImportType.Label ? Order.ActivatorCompulsion : Order.PreActivatorCompulsion });
        }

        /// <summary>
        /// Close command execution method.
        /// </summary>
        private void OnClose()
        {
            // Same order as after an import but with Flag false, so a close without an import can
            // be told apart from one that ran.
            Messenger.Default.Send(new ProjectMessage { Flag = false, Order = this._currentMode == ImportType.Label ? Order.ActivatorCompulsion : Order.PreActivatorCompulsion });
        }

        /// <summary>
        /// Maps each path's file name without extension to its full path; when two picked files
        /// share a base name, such as "a_mask.png" and "a_mask.bmp", the one later in the list
        /// wins.
        /// </summary>
        private Dictionary<string, string> GetHashMap(List<string> filePaths)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            filePaths.ForEach(element =>
            {
                var filename = Path.GetFileNameWithoutExtension(element);
                result[filename] = element;
            });
            return result;
        }

        /// <summary>
        /// Converts a grayscale class-index image into polygon shapes: each pixel whose gray value
        /// equals a class index becomes part of that class's regions. The result has the form
        /// {arrayName: [{Class, Shape, StrokeThickness, Points}]}, which Import then parses.
        /// </summary>
        private string FindContours(string filePath, string arrayName)
        {
            var image = OpenCVHelper.ImReadW(filePath, ImreadModes.Grayscale);

            var root = new JObject();
            var array = new JArray();

            var indices = new List<int>();
            // Gray values 0 to ClassList.Count - 1 are scanned; with three classes, values 0, 1
            // and 2 are checked and any other value is ignored.
            for (var i = 0; i < ClassInfo.ClassList.Count; i++)
            {
                indices.Add(i);
            }

            foreach (int index in indices)
            {
                // Equal lower and upper bounds give a mask of exactly the pixels whose value
                // equals index.
                var mat = image.InRange(new Scalar(index, index, index), new Scalar(index, index, index));

                // External retrieval keeps only outer boundaries, so holes inside a region are not
                // returned, and ApproxSimple keeps only the end points of straight horizontal,
                // vertical and diagonal runs.
                Cv2.FindContours(mat, out OpenCvSharp.Point[][] contours, out HierarchyIndex[] hierarchyIndexes, RetrievalModes.External, ContourApproximationModes.ApproxSimple);

                // The contour order from FindContours is reversed before the shapes are written.
                var srtContours = contours.Reverse();

                foreach (var points in srtContours)
                {
                    JObject data = new JObject();
                    // The raw gray value is stored as Class; Import later looks up the class whose
                    // Num is Class + 1, so gray value 0 maps to Num 1.
                    data.Add("Class", index);
                    data.Add("Shape", "polygon");
                    data.Add("StrokeThickness", 1.0);

                    JArray point = new JArray();
                    foreach (var p in points)
                    {
                        // Each point is written as an "X,Y" string, for example "12,40".
                        point.Add(p.X + "," + p.Y);
                    }
                    data.Add("Points", point);

                    array.Add(data);
                }
            }

            root.Add(arrayName, array);

            return root.ToString();
        }

        /// <summary>
        /// Reads the files the user picks and appends shapes to each image that has a matching
        /// file; a failure is reported for that image with a warning, and the loop moves on to the
        /// next image.
        /// </summary>
        private void Import()
        {
            var filePaths = DialogHelper.Instance.LoadImportFiles(this.Image);

            // Nothing happens when no file is picked, no images are loaded, or InitData has not
            // set a suffix.
            if (filePaths.Count == 0 || ImageList == null || ImageList.Count == 0 || this._extension == "")
                return;

            var filePathInfo = this.GetHashMap(filePaths);

            foreach (ImageModel image in ImageList)
            {
                bool bExist = false;
                string filePath = null;

                // Every file of the image is checked, so when several of its files match, the path
                // for the last match is used.
                foreach (ImagePathModel imagePath in image.ImageFiles)
                {
                    string removedExtensionFileName = Path.GetFileNameWithoutExtension(imagePath.FileName) + this._extension;

                    if (filePathInfo.ContainsKey(removedExtensionFileName))
                    {
                        filePath = filePathInfo[removedExtensionFileName];
                        bExist = true;
                    }
                }

                if (!bExist || string.IsNullOrEmpty(filePath))
                    continue;

                string labelJson = null;
                try
                {
                    // With both Json and Image false, labelJson stays null and the image is
                    // skipped below.
                    if (Json) labelJson = File.ReadAllText(filePath);
                    else if (Image) labelJson = this.FindContours(filePath, this._keyString);
                }
                catch (Exception)
                {
                    // A read or contour failure skips only this image.
                    DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String817"), LocalizationLib.GetLocalizaionString("String2288")), null, null);
                    continue;
                }

                if (string.IsNullOrEmpty(labelJson))
                    continue;

                try
                {
                    // The top level must be a JSON object; its values come back as Json.NET
                    // tokens, which is why the array value can be cast to JArray.
                    Dictionary<string, object> labelMap = JsonConvert.DeserializeObject<Dictionary<string, object>>(labelJson);

                    // The mode's key ("Labels" or "Masks") is tried first; the else branch falls
                    // back to an "Array" key.
                    if (labelMap.TryGetValue(_keyString, out object val))
                    {
                        var arr = (JArray)val;
                        ShapeModel[] shapes = JsonConvert.DeserializeObject<ShapeModel[]>(arr.ToString());

                        foreach (ShapeModel shape in shapes)
                        {
                            // Shape Class is zero-based while class Num starts at 1, so Class 2
                            // matches the class with Num 3; shapes with no matching class are
                            // dropped.
                            var cityObj = this.ClassInfo.ClassList.Where(t => t.Num == (shape.Class + 1)).FirstOrDefault();
                            if (cityObj == null) continue;

                            var pointCollection = new StylusPointCollection();

                            for (int j = 0; j < shape.Points.Count(); j++)
                            {
                                pointCollection.Add(new StylusPoint(shape.Points[j].X, shape.Points[j].Y));
                            }

                            DrawData drawData = null;

                            // Any shape name not listed in the switch below, including different
                            // casing such as "Polygon", is drawn as an ellipse.
                            var mode = DrawData.DrawMode.Ellipse;
                            switch (shape.Shape)
                            {
                                case "line":
                                    mode = DrawData.DrawMode.Line;
                                    break;
                                case "polyLine":
                                    mode = DrawData.DrawMode.PolyLine;
                                    break;
                                case "rectangle":
                                    mode = DrawData.DrawMode.Rectangle;
                                    break;
                                case "ellipse":
                                    mode = DrawData.DrawMode.Ellipse;
                                    break;
                                case "polygon":
                                    mode = DrawData.DrawMode.Polygon;
                                    break;
                            }

                            var dataType = DrawData.Type.None;
                            int num = 0;
                            // The new entry's Num is one past the current count of the target
                            // list, so appending three shapes to an image with two labels numbers
                            // them 3, 4 and 5.
                            if (this._currentMode == ImportType.Label)
                            {
                                dataType = DrawData.Type.Label;
                                num = image.UserLabels.Count + 1;
                            }
                            else
                            {
                                dataType = DrawData.Type.Mask;
                                num = image.Masks.Count + 1;
                            }

                            // StrokeThickness is truncated to int for DrawData, while the stored
                            // ShapeModel keeps the original double value.
                            drawData = new DrawData(pointCollection, mode, dataType, (int)shape.StrokeThickness, false, cityObj);

                            // Position and Size come from DrawData's geometry, and the stored
                            // points come from GetAllPoints rather than from the raw input points.
                            var info = drawData.GetInfo();
                            var newLabel = new LabelModel()
                            {
                                Num = num,
                                Class = cityObj,
                                Shape = new ShapeModel()
                                {
                                    Class = cityObj.Num,
                                    Shape = shape.Shape,
                                    Points = drawData.GetAllPoints(),
                                    StrokeThickness = shape.StrokeThickness

                                },
                                Position = info.Position,
                                Size = info.Size
                            };

                            if (this._currentMode == ImportType.Label) 
                            {
                                image.UserLabels.Add(newLabel);
                            }
                            else 
                            {
                                image.Masks.Add(newLabel);
                            }

                            drawData = null;
                        }
                    }
                    else
                    {
                        // Same conversion as the branch above, applied to an array stored under
                        // "Array".
                        if (labelMap.TryGetValue("Array", out object val1))
                        {
                            var arr = (JArray)val1;
                            ShapeModel[] shapes = JsonConvert.DeserializeObject<ShapeModel[]>(arr.ToString());

                            foreach (ShapeModel shape in shapes)
                            {
                                var cityObj = this.ClassInfo.ClassList.Where(t => t.Num == (shape.Class + 1)).FirstOrDefault();
                                if (cityObj == null) continue;

                                var pointCollection = new StylusPointCollection();

                                for (int j = 0; j < shape.Points.Count(); j++)
                                {
                                    pointCollection.Add(new StylusPoint(shape.Points[j].X, shape.Points[j].Y));
                                }

                                DrawData drawData = null;

                                var mode = DrawData.DrawMode.Ellipse;
                                switch (shape.Shape)
                                {
                                    case "line":
                                        mode = DrawData.DrawMode.Line;
                                        break;
                                    case "polyLine":
                                        mode = DrawData.DrawMode.PolyLine;
                                        break;
                                    case "rectangle":
                                        mode = DrawData.DrawMode.Rectangle;
                                        break;
                                    case "ellipse":
                                        mode = DrawData.DrawMode.Ellipse;
                                        break;
                                    case "polygon":
                                        mode = DrawData.DrawMode.Polygon;
                                        break;
                                }

                                var dataType = DrawData.Type.None;
                                int num = 0;
                                if (this._currentMode == ImportType.Label)
                                {
                                    dataType = DrawData.Type.Label;
                                    num = image.UserLabels.Count + 1;
                                }
                                else
                                {
                                    dataType = DrawData.Type.Mask;
                                    num = image.Masks.Count + 1;
                                }

                                drawData = new DrawData(pointCollection, mode, dataType, (int)shape.StrokeThickness, false, cityObj);

                                var info = drawData.GetInfo();
                                var newLabel = new LabelModel()
                                {
                                    Num = num,
                                    Class = cityObj,
                                    Shape = new ShapeModel()
                                    {
                                        Class = cityObj.Num,
                                        Shape = shape.Shape,
                                        Points = drawData.GetAllPoints(),
                                        StrokeThickness = shape.StrokeThickness

                                    },
                                    Position = info.Position,
                                    Size = info.Size
                                };

                                if (this._currentMode == ImportType.Label)
                                {
                                    image.UserLabels.Add(newLabel);
                                }
                                else
                                {
                                    image.Masks.Add(newLabel);
                                }

                                drawData = null;
                            }
                        }
                        else
                        {
                            // Neither key exists, so the case is logged, a warning is shown, and
                            // no shapes are added for this image.
                            Logger.Info("labelPath : JSON Format Error: You must have a JSON array called " + this._keyString + ".");
                            DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String817"), LocalizationLib.GetLocalizaionString("String2288")), null, null);
                        }
                    }
                }
                catch (Exception)
                {
                    // A parse or cast failure ends this image's import, but shapes already
                    // appended to its list before the failure stay there.
                    DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String817"), LocalizationLib.GetLocalizaionString("String2288")), null, null);
                }
            }
        }
    }
}
