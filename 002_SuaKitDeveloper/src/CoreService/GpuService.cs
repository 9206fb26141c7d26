/*
 * Queries the TalmeVo device API for GPUs and turns the results into id lookups and GpuDeviceModel
 * lists, all through one shared instance. Each method fills a fresh DeviceDescriptorArray, reads
 * it by index and disposes the array before returning, so every call queries the devices again.
 * The id lookup, the existence check and GetGpuList use the available-device query, while
 * GetAllGPUList uses the query that lists all GPUs.
 */
using TalmeVo;
using System.Collections.Generic;
using DalmeDor.Utility;
using DalmeDor.Model.OldData.TrainModels;
using System;

namespace CyteVel.CoreService
{
    public class GpuService
    {
        private static GpuService _instance;

        public List<GpuDeviceModel> ListEnableGPU = new List<GpuDeviceModel>();

        private GpuService()
        {

        }

        /// <summary>
        /// Creates the single instance on first access; the constructor is private, so this
        /// property is the only way to obtain one.
        /// </summary>
        public static GpuService Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GpuService();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Returns the available device whose id equals gpuId, or null when none matches; the scan
        /// stops at the first match.
        /// </summary>
        public DeviceDescriptor GetAvailAbleGPU(ulong gpuId)
        {
            DeviceDescriptorArray gpus = new DeviceDescriptorArray();
            DeviceDescriptor.GetAvailableGPUDevices(gpus);
            DeviceDescriptor selectedDevice = null;
            for (ulong i = 0; i < gpus.GetLength(); i++)
            {
                DeviceDescriptor device = gpus.GetValue(i);
                if (gpuId == device.GetDeviceId())
                {
                    selectedDevice = device;
                    break;
                }
            }
            gpus.Dispose();
            gpus = null;
            return selectedDevice;
        }

        public List<GpuDeviceModel> GetGpuList()
        {
            List<GpuDeviceModel> result = new List<GpuDeviceModel>();
            DeviceDescriptorArray gpus = new DeviceDescriptorArray();
            DeviceDescriptor.GetAvailableGPUDevices(gpus);
            for (ulong i = 0; i < gpus.GetLength(); i++)
            {
                DeviceDescriptor device = gpus.GetValue(i);
                // Num is the 1-based position in query order, so the third device (i = 2) gets Num
                // 3. DeviceType is looked up by the name of the device kind, and Enum.Parse throws
                // ArgumentException if that name is not a DeviceType member. Every entry starts
                // out selected.
                result.Add(new GpuDeviceModel()
                {
                    DeviceId = device.GetDeviceId(),
                    DeviceType = (DeviceType)Enum.Parse(typeof(DeviceType),device.GetDeviceKind().ToString()),
                    DeviceName = device.GetDeviceName().GetData(),
                    Num = (int)(i + 1),
                    IsSelected = true
                });
            }
            gpus.Dispose();
            gpus = null;
            return result;
        }

        public List<GpuDeviceModel> GetAllGPUList()
        {
            List<GpuDeviceModel> result = new List<GpuDeviceModel>();
            DeviceDescriptorArray gpus = new DeviceDescriptorArray();
            // Uses the same mapping as GetGpuList but lists every GPU the API reports, not only
            // the available ones.
            DeviceDescriptor.GetAllGPUDevices(gpus);
            for (ulong i = 0; i < gpus.GetLength(); i++)
            {
                DeviceDescriptor device = gpus.GetValue(i);
                result.Add(new GpuDeviceModel()
                {
                    DeviceId = device.GetDeviceId(),
                    DeviceType = (DeviceType)Enum.Parse(typeof(DeviceType), device.GetDeviceKind().ToString()),
                    DeviceName = device.GetDeviceName().GetData(),
                    Num = (int)(i + 1),
                    IsSelected = true
                });
            }
            gpus.Dispose();
            gpus = null;
            return result;
        }

        /// <summary>
        /// Reports whether gpuId is among the available devices, stopping at the first match.
        /// </summary>
        public bool IsAvailableGPU(ulong gpuId)
        {
            bool result = false;
            DeviceDescriptorArray gpus = new DeviceDescriptorArray();
            DeviceDescriptor.GetAvailableGPUDevices(gpus);
            for (ulong i = 0; i < gpus.GetLength(); i++)
            {
                DeviceDescriptor device = gpus.GetValue(i);
                ulong currentId = device.GetDeviceId();
                if(currentId == gpuId)
                {
                    result = true;
                    break;
                }
            }
            gpus.Dispose(); gpus = null;
            return result;
        }
    }
}
