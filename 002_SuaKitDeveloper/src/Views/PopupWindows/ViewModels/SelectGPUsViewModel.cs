/*
 * Shows a dialog for choosing which GPUs are enabled, working on copies of the device models it is
 * given. When the user applies, it first requires at least one enabled entry. It then saves the
 * enabled display names to the user settings and passes the matching devices to the core job
 * manager as target devices. Only a successful core status sets DialogResult and raises
 * RequestClose. The public name-based overload can also apply a saved name list, marking matching
 * entries enabled before sending them to the core.
 */
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using System.Xml.Serialization;
using DalmeDor.Model.OldData.TrainModels;
using CyteVel.ViewModels.Base;
using CyteVel.Dialogs;
using DalmeDor.Utility;

namespace CyteVel.Views.PopupWindows.ViewModels
{
    public class SelectGPUsViewModel : BaseViewModel
    {
        #region ==============field================
        /// <summary>
        /// Bound list of editable copies; toggling IsEnabled here leaves the caller's models
        /// untouched.
        /// </summary>
        private ObservableCollection<GpuDeviceModel> _GPUList = new ObservableCollection<GpuDeviceModel>();
        private bool _dialogResult = false;
        #endregion

        #region =================Constructor=================
        public SelectGPUsViewModel(List<GpuDeviceModel> gpuList)
        {
            // Each entry is copied field by field, so the dialog's changes stay local until Apply
            // pushes them to the settings and the core.
            foreach (var item in gpuList)
            {
                GPUList.Add(new GpuDeviceModel()
                {
                    Num = item.Num,
                    DeviceId = item.DeviceId,
                    DeviceName = item.DeviceName,
                    IsEnabled = item.IsEnabled
                });
            }
            InitCommand();
        }

        public Action RequestClose;

        #endregion

        #region ====================Property==========================

        /// <summary>
        /// GPU列表
        /// </summary>
        public ObservableCollection<GpuDeviceModel> GPUList
        {
            get => _GPUList;
            set => _GPUList = value;
        }

        public bool DialogResult
        {
            get
            {
                return _dialogResult;
            }

            set
            {
                _dialogResult = value;
            }
        }

        #endregion

        #region ============command =========
        public ICommand ApplyCommand { get; set; }

        public ICommand CancelCommand { get; set; }
        #endregion

        #region ============method===========
        private void InitCommand()
        {
            ApplyCommand = new RelayCommand(OnApply);
            CancelCommand = new RelayCommand(OnCancel);
        }

        private void OnApply()
        {
            // With no GPU enabled, the method warns and returns before anything is saved or sent,
            // so both the settings and the core keep their previous selection.
            if (!GPUList.Any(a => a.IsEnabled))
            {
                DialogHelper.Instance.ShowWarning(2290);
                return;
            }
            SaveEnableGPUListToConfig();
            // GPUList.ToList() is a List<GpuDeviceModel>, so this call resolves to the private
            // overload, which matches by device id rather than by name.
            TalmeVo.Status setStatus = SetEnableGPUListToCore(GPUList.ToList());
            if (setStatus == TalmeVo.Status.SUCCESS)
            {
                DialogResult = true;
                Close();
            }
            else
            {
                Logger.Error($"SelectGPUsViewModel OnApply() Error : {setStatus}");
                DialogHelper.Instance.ShowWarning(814);
            }
        }

        private void OnCancel()
        {
            Close();
        }

        public virtual void Close()
        {
            RequestClose?.Invoke();
        }

        private void SaveEnableGPUListToConfig()
        {
            // Collects the DisplayDeviceName of every enabled entry and joins them with "@,", so
            // enabled names "A" and "B" are stored as "A@,B".
            string EnableGPUList = string.Empty;//Save config
            List<string> EnableGPUList_Temp = new List<string>();
            foreach (GpuDeviceModel element in GPUList)
            {
                if (element.IsEnabled == true)
                    EnableGPUList_Temp.Add(element.DisplayDeviceName);
            }
            // An empty selection returns without touching the stored setting.
            if (EnableGPUList_Temp.Count == 0) return;
            EnableGPUList = string.Join("@,", EnableGPUList_Temp.ToArray<string>());
            Properties.Settings.Default.EnableGPUList = EnableGPUList;
            Properties.Settings.Default.Save();
            Logger.Info("SaveEnableGPUListToConfig : " + EnableGPUList);

        }

        /// <summary>
        /// Resolves each name against DisplayDeviceName and takes the first match, skipping unknown
        /// names. Each match is set to IsEnabled = true, which changes the bound list, and the
        /// matches are then handed to the id-based overload.
        /// </summary>
        public TalmeVo.Status SetEnableGPUListToCore(string[] GPUDeviceNameList)
        {
            TalmeVo.Status setStatus = TalmeVo.Status.ERR_UNKNOWN;
            GpuDeviceModel temp = null;
            List<GpuDeviceModel> EnableGPUList = new List<GpuDeviceModel>();
            foreach (string gpuDeviceName in GPUDeviceNameList)
            {
                temp = GPUList.Where(a => a.DisplayDeviceName.Equals(gpuDeviceName)).FirstOrDefault();
                if (temp != null)
                {
                    temp.IsEnabled = true;
                    EnableGPUList.Add(temp);
                }
            }
            setStatus = SetEnableGPUListToCore(EnableGPUList);
            return setStatus;
        }

        /// <summary>
        /// Enumerates every GPU the core reports and keeps the ids that belong to an enabled entry
        /// in the given list, in the core's enumeration order.
        /// </summary>
        private TalmeVo.Status SetEnableGPUListToCore(List<GpuDeviceModel> EnableGPUList)
        {
            TalmeVo.Status setStatus = TalmeVo.Status.ERR_UNKNOWN;
            ulong tempDeviceId = 0;
            TalmeVo.DeviceDescriptorArray coreList = new TalmeVo.DeviceDescriptorArray();
            List<ulong> tempEnableGPUList = new List<ulong>();
            TalmeVo.DeviceDescriptor.GetAllGPUDevices(coreList);
            for (ulong i = 0; i < coreList.GetLength(); ++i)
            {
                TalmeVo.DeviceDescriptor tempDevice = coreList.GetValue(i);
                tempDeviceId = tempDevice.GetDeviceId();
                if (EnableGPUList.Any(a => (a.DeviceId.Equals(tempDeviceId) && a.IsEnabled == true)))
                    tempEnableGPUList.Add(tempDeviceId);
            }
            // Builds an array sized to the number of matched ids and fills it with entries fetched
            // from coreList, using each device id as the index.
            TalmeVo.DeviceDescriptorArray gpus = new TalmeVo.DeviceDescriptorArray((ulong)tempEnableGPUList.Count);
            // SetTargetDevices is called only when at least one device matched; otherwise the
            // result stays ERR_UNKNOWN and OnApply reports a failure.
            if (tempEnableGPUList.Count > 0)
            {
                for (int j = 0; j < tempEnableGPUList.Count; j++)
                {
                    gpus.SetAt((ulong)j, coreList.GetAt(tempEnableGPUList[j]));
                }
                setStatus = TalmeVo.JobManager.SetTargetDevices(gpus);
            }
            // Both descriptor arrays are disposed before returning, whichever status was produced.
            coreList.Dispose();
            coreList = null;
            gpus.Dispose();
            gpus = null;
            return setStatus;
        }
        #endregion
    }
}
