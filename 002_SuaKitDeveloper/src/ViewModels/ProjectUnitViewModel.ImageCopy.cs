/*
 * Runs ImageCopyUnitFunction on a thread-pool task over a list of file paths, taken from the
 * caller or from a multi-select open dialog. A separate thread pushes _successCount to
 * RunStatus.CopiedCount until the work ends, and the filter is refreshed only if _copyFileList
 * gained entries.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Series;
using TalmeVo.Localization;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.ProjectData;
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

namespace CyteVel.ViewModels
{
    public partial class ProjectUnitViewModel : BaseViewModel
    {
        private async void ImageCopyUnit(List<string> files = null)
        {
            // Nothing happens while a dialog is visible.
            if (false == IsDialogVisible)
            {
                if (null == files)
                {
                    Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
                    openFileDialog.Multiselect = true;

                    // A cancelled dialog returns before any shared state is reset.
                    if (openFileDialog.ShowDialog() != true)
                    {
                        return;
                    }
                    files = new List<string>(openFileDialog.FileNames);
                }

                _copyFileList.Clear();
                // _successCount starts at the file count, so the UI shows that value until the
                // work changes it.
                _successCount = files.Count;
                _successFlag = true;
                // This thread loops while _successFlag is true, posting a background-priority
                // update on each pass. It sets _successCount to 0 once the flag drops.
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
                // Clearing the flag only after the await completes stops the polling thread once
                // the work is done.
                _successFlag = false;

                // The list was emptied before the run, so any entries here were added by this run.
                if (_copyFileList.Count > 0)
                    OnRefreshFilter();

                _copyFileList.Clear();
            }
        }
    }
}
