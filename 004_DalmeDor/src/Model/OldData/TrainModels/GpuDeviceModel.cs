/*
 * Describes one GPU for a selection list, and each setter raises change notification under its
 * property's name.
 */
using GalaSoft.MvvmLight;
using DalmeDor.Model.ProjectData;

namespace DalmeDor.Model.OldData.TrainModels
{
    public class GpuDeviceModel : ObservableObject
    {
        private ulong _deviceId;
        private string _deviceName;
        private DeviceType _deviceType;
        private int _num;
        /// <summary>
        /// A new model starts unselected and enabled; GPUHelper.GetGpuList sets IsSelected to true
        /// on the models it builds.
        /// </summary>
        private bool _isSelected = false;
        public ulong DeviceId
        {
            get { return _deviceId; }
            set
            {
                _deviceId = value;
                RaisePropertyChanged("DeviceId");
            }
        }

        public string DeviceName
        {
            get { return _deviceName; }
            set
            {
                _deviceName = value;
                RaisePropertyChanged("DeviceName");
            }
        }

        public DeviceType DeviceType
        {
            get { return _deviceType; }
            set
            {
                _deviceType = value;
                RaisePropertyChanged("DeviceType");
            }
        }
        public int Num
        {
            get { return _num; }
            set
            {
                _num = value;
                RaisePropertyChanged("Num");
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        private bool _isEnalbed=true;

        public bool IsEnabled {
            get { return _isEnalbed; }
            set
            {
                _isEnalbed = value;
                RaisePropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// Shows the id plus one, so DeviceId 0 with DeviceName "GPU A" displays as "GPU A (1)".
        /// Neither the DeviceName nor the DeviceId setter raises a change for this property, so a
        /// bound view is not told to refresh it when they change.
        /// </summary>
        public string DisplayDeviceName
        {
            get
            {
                return $"{ DeviceName} ({ DeviceId + 1})";
            }
        }
    }
}
