using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Series;
using IxmevanKit.API.Edit;
using IxmevanKit.CustomControl.Controls;
using IxmevanKit.Localization;
using CyteVel.Common;
using CyteVel.HelperObjects;
using CyteVel.ViewModels.Base;
using CyteVel.ViewModels.PageModels;
using CyteVel.ViewModels.PageModels.ControlModels.DataModel.Base;
using CyteVel.ViewModels.Helper;
using CyteVel.ViewModels.PageModels.ControlModels.Base;
using CyteVel.DLL_Wrapper;
using CyteVel.Messages;
using CyteVel.Model.ProjectData;
using CyteVel.PageModels.ControlModels;
using CyteVel.PageModels.ControlModels.Methodtype;
using CyteVel.Pages;
using CyteVel.Pages.ProjectSettingDialog;
using CyteVel.UserControls.RunControl;
using CyteVel.ViewModels.PageModels.ControlModels.DataModel;
using CyteVel.ViewModels.PageModels.ControlModels.MethodTypeModel.Base;
using CyteVel.ViewModels.PageModels.ControlModels.MethodTypeModel.Base.ControlThings.MethodProperty;
using CyteVel.ViewModels.PageModels.ControlModels.MethodTypeModel.Base.ControlThings.MethodProperty.Base;
using CyteVel.ViewModels.PageModels.ControlModels.MethodTypeModel.Db.FindRegion;
using CyteVel.ViewModels.PageModels.ControlModels.MethodTypeModel.Detection;
using CyteVel.ViewModels.PageModels.ControlModels.MethodTypeModel.Statistics;
using CyteVel.ViewModels.PageModels.ControlModels.MethodTypeModel.Tool.Script;
using CyteVel.ViewModels.SubPageModels;
using CyteVel.ViewModels.Window;
using DalmeDor.Interface.BaseDataModel;
using DalmeDor.Interface.BaseDataModel.MethodData;
using DalmeDor.Interface.PipeData;
using DalmeDor.Interface.PipeData.ModelSuite;
using DalmeDor.IPC;
using DalmeDor.IPC.Argument;
using DalmeDor.Model.BaseDataModel.MethodData;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.ProjectData.CommonData;
using DalmeDor.Properties;
using DalmeDor.RealTimePipeData.DataStructure;
using DalmeDor.Service;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using BarSeries = OxyPlot.Series.BarSeries;
using LineSeries = OxyPlot.Series.LineSeries;
using MessageBox = System.Windows.MessageBox;
using OpenCvSharp;
using OpenCvSharp.Extensions;
using System.Windows.Media.Media3D;
using GalaSoft.MvvmLight;
using IxmevanKIT.API.Image.EventArgs;
using DalmeDor.RealTimePipeData.Message;
using DalmeDor.RealTimePipeData.Object;
using CyteVel.ViewModels.PageModels.ControlModels.Methodtype.Common;
using CyteVel.ViewModels.MenuHelpModel;
using CyteVel.ViewModels.ModelHelpModel;
using DalmeDor.RealTimePipeData.DataBase;
using MethodViewModel = CyteVel.ViewModels.PageModels.MethodViewModel;
using CyteVel.ViewModels.PageModels.RecipeHelpModels;
using CyteVel.Components.Controls;
using CyteVel.ViewModels.PageModels.ControlModels.FallbackData;
using CyteVel.ViewModels.PageModels.ControlModels.ObjectWindow;
using DalmeDor.Model.ProjectData.CommonData.Base;
using DalmeDor.Model.ProjectData.CommonData.BaseImage.Measurement;

namespace CyteVel.ViewModels
{
    public partial class ProjectUnitViewModel : BaseViewModel
    {
        private void ImageCopyUnitFunction(List<string> files)
        {
            ImagePathModel model = null;
            PathInfo destinationPath = null;
            int count = 0;
            foreach (var file in files)
            {
                if (_dataService.IsExcludedPath(file)) continue;
                if (!_dataService.TryGetValidImage(file, out _) || !FileManage.IsFileReady(file)) continue;
                PathInfo sourcePath = new PathInfo(file);
                if (count % 4 == 0)
                {
                    model = new ImagePathModel();
                    model.IsMainImage = Project.DefaultImageSet.ImageSet.Count == 0;
                    destinationPath = model.CreateTempAsDest(ProjectPath.ImagePath);
                }
                else if (count % 4 == 1)
                {
                    model.SubImage01 = new ValidateImagePathModel();
                    destinationPath = model.SubImage01.CreateTempAsDest(ProjectPath.ImagePath);
                }
                else if (count % 4 == 2)
                {
                    model.SubImage02 = new ValidateImagePathModel();
                    destinationPath = model.SubImage02.CreateTempAsDest(ProjectPath.ImagePath);
                }
                else
                {
                    model.SubImage03 = new ValidateImagePathModel();
                    destinationPath = model.SubImage03.CreateTempAsDest(ProjectPath.ImagePath);
                }

                IxmevanKitApplication.Instance.Dispatcher.Invoke(() =>
                {
                    _copyFileList.Add(sourcePath);
                    CopiedFileList.Add(sourcePath);
                });

                string targetPath = destinationPath.FullPath;
                if (!File.Exists(targetPath))
                {
                    bool canceled = false;
                    for (;;)
                    {
                        try
                        {
                            File.Copy(file, targetPath);
                            break;
                        }
                        catch (Exception)
                        {
                            if (!Project.OverwriteErrorCheck)
                            {
                                IxmevanKitApplication.Instance.Dispatcher.Invoke(() =>
                                {
                                    var result = MessageBox.Show(
                                        string.Format(Strings.ProjectFileCopyError_Content_FormatString,
                                            TaskHelper.GetString(Strings.Main_Ignore), TaskHelper.GetString(Strings.Main_Cancel)),
                                        Strings.ProjectFileCopyError_Title,
                                        MessageBoxButton.OKCancel);

                                    if (result == MessageBoxResult.OK)
                                    {
                                        canceled = true;
                                    }
                                });
                                if (canceled) break;
                            }
                            continue;
                        }
                    }
                    if (canceled) break;
                }

                if (++count % 4 == 0)
                {
                    model.FilePath = destinationPath.FullPath;
                    model.IsValid = _dataService.ImageSizeCheck(destinationPath.FullPath);
                    IxmevanKitApplication.Instance.Dispatcher.Invoke(() =>
                    {
                        Project.DefaultImageSet.ImageSet.Add(model);
                    });
                }
            }
        }
        private async void ImageCopyUnit(List<string> files = null)
        {
            if (false == _isUILock)
            {
                if (null == files)
                {
                    Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
                    openFileDialog.Multiselect = true;

                    if (openFileDialog.ShowDialog() != true)
                    {
                        return;
                    }
                    files = new List<string>(openFileDialog.FileNames);
                }

                _copyFileList.Clear();
                _successCount = files.Count;
                _successFlag = true;
                Thread thread = new Thread(async () =>
                {
                    while (_successFlag)
                    {
                        await Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                            (Action)(() => { RunStatus.CopiedCount = _successCount; }));
                    }
                    _successCount = 0;
                });
                thread.Start();

                await Task.Run(() => ImageCopyUnitFunction(files));
                _successFlag = false;

                if (_copyFileList.Count > 0)
                    MainModel.Method.UpdateEvent();

                _copyFileList.Clear();
            }
        }
    }
}
