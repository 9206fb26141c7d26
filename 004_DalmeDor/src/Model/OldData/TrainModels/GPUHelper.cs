/*
 * Queries the available GPU devices through TalmeVo.DeviceDescriptor. It finds the descriptor with
 * a given id, builds models for all devices, or reports whether an id is present. Every method
 * asks for a fresh device array on each call, so results reflect the devices reported at that
 * moment and nothing is cached between calls.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;

namespace DalmeDor.Model.OldData.TrainModels
{
    public class GPUHelper
    {
        /// <summary>
        /// Returns the first device whose id equals gpuId, or null when none does, so callers must
        /// check for null before use.
        /// </summary>
        public static TalmeVo.DeviceDescriptor GetAvailAbleGPU(ulong gpuId)
        {
            var devList = new TalmeVo.DeviceDescriptorArray();
            TalmeVo.DeviceDescriptor.GetAvailableGPUDevices(devList);
            TalmeVo.DeviceDescriptor selectedDevice = null;
            for (ulong i = 0; i < devList.GetLength(); i++)
            {
                var dev = devList.GetValue(i);
                if (gpuId == dev.GetDeviceId())
                {
                    selectedDevice = dev;
                    break;
                }
            }
            return selectedDevice;
        }
        /// <summary>
        /// Each model gets a 1-based Num from its position (the first device is 1) and IsSelected
        /// set to true. Its DeviceType is parsed from the name of the device kind, and Enum.Parse
        /// throws if that name has no matching DeviceType member.
        /// </summary>
        public static List<GpuDeviceModel> GetGpuList()
        {
            List<GpuDeviceModel> retValue = new List<GpuDeviceModel>();
            var gpuList = new TalmeVo.DeviceDescriptorArray();

            TalmeVo.DeviceDescriptor.GetAvailableGPUDevices(gpuList);
            for (ulong i = 0; i < gpuList.GetLength(); i++)
            {
                var gpu = gpuList.GetValue(i);
                retValue.Add(new GpuDeviceModel()
                {
                    DeviceId = gpu.GetDeviceId(),
                    DeviceType = (DeviceType)System.Enum.Parse(typeof(DeviceType), gpu.GetDeviceKind().ToString()),
                    DeviceName = gpu.GetDeviceName().GetData(),
                    Num = (int)(i + 1),
                    IsSelected = true,
                });
            }
            return retValue;
        }

        /// <summary>
        /// Runs the same search as GetAvailAbleGPU, but returns only whether a match was found.
        /// </summary>
        public static bool IsAvailableGPU(ulong gpuId)
        {
            bool isAvailableGpu = false;
            var deviceDescriptorArray = new TalmeVo.DeviceDescriptorArray();
            TalmeVo.DeviceDescriptor.GetAvailableGPUDevices(deviceDescriptorArray);
            for (ulong i = 0; i < deviceDescriptorArray.GetLength(); i++)
            {
                var device = deviceDescriptorArray.GetValue(i);
                if (device.GetDeviceId() == gpuId)
                {
                    isAvailableGpu = true;
                    break;
                }
            }

            return isAvailableGpu;
        }

    }
}
