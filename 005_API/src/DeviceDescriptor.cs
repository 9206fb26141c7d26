/*
 * Wraps a native device entry made of a numeric id and a DeviceKind. Two static queries fill a
 * DeviceDescriptorArray with GPU devices, one for available devices and one for all of them. Only
 * a wrapper that owns the native object deletes it.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class DeviceDescriptor : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal DeviceDescriptor(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(DeviceDescriptor obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DeviceDescriptor() {
    Dispose();
  }

  public virtual void Dispose() {
    // Dispose runs under lock(this), so concurrent Dispose calls take turns.
    lock(this) {
      // Zeroing the handle makes a second Dispose, such as the finalizer's, do nothing.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_DeviceDescriptor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// DeviceKind crosses to native code as its int value.
  /// </summary>
  public DeviceDescriptor(ulong deviceId, DeviceKind deviceKind) : this(TalmeVo234PINVOKE.new_DeviceDescriptor(deviceId, (int)deviceKind), true) {
  }

  public static Status GetAvailableGPUDevices(DeviceDescriptorArray devDescArr) {
    // The native side receives devDescArr's handle; the Status reports the outcome.
    int ret = TalmeVo234PINVOKE.DeviceDescriptor_GetAvailableGPUDevices(DeviceDescriptorArray.getCPtr(devDescArr));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public static Status GetAllGPUDevices(DeviceDescriptorArray devDescArr) {
    int ret = TalmeVo234PINVOKE.DeviceDescriptor_GetAllGPUDevices(DeviceDescriptorArray.getCPtr(devDescArr));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public ulong GetDeviceId() {
    return TalmeVo234PINVOKE.DeviceDescriptor_GetDeviceId(swigCPtr);
  }

  public DeviceKind GetDeviceKind() {
    return (DeviceKind)TalmeVo234PINVOKE.DeviceDescriptor_GetDeviceKind(swigCPtr);
  }

  public WCharBuff GetDeviceName() {
    return new WCharBuff(TalmeVo234PINVOKE.DeviceDescriptor_GetDeviceName(swigCPtr), true);
  }

}

}
