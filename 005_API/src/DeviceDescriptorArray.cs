/*
 * Wraps a native array of DeviceDescriptor, created empty or with a given size. It is read by
 * index and written with SetAt, which returns a Status. Reads hand back new owning wrappers.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class DeviceDescriptorArray : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal DeviceDescriptorArray(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(DeviceDescriptorArray obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DeviceDescriptorArray() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_DeviceDescriptorArray(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public DeviceDescriptorArray() : this(TalmeVo234PINVOKE.new_DeviceDescriptorArray__SWIG_0(), true) {
  }

  public DeviceDescriptorArray(ulong size) : this(TalmeVo234PINVOKE.new_DeviceDescriptorArray__SWIG_1(size), true) {
  }

  public DeviceDescriptor GetAt(ulong idx) {
    // GetAt and GetValue call different native functions, but both wrap the result as an owning
    // DeviceDescriptor.
    return new DeviceDescriptor(TalmeVo234PINVOKE.DeviceDescriptorArray_GetAt(swigCPtr, idx), true);
  }

  public DeviceDescriptor GetValue(ulong idx) {
    return new DeviceDescriptor(TalmeVo234PINVOKE.DeviceDescriptorArray_GetValue(swigCPtr, idx), true);
  }

  public ulong GetLength() {
    return TalmeVo234PINVOKE.DeviceDescriptorArray_GetLength(swigCPtr);
  }

  public Status SetAt(ulong idx, DeviceDescriptor item) {
    // The item's handle is passed, so a null item sends a zero handle.
    int ret = TalmeVo234PINVOKE.DeviceDescriptorArray_SetAt(swigCPtr, idx, DeviceDescriptor.getCPtr(item));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    // The int result is cast to Status without checking that it is a defined value.
    return (Status)ret;
  }

}

}
