/*
 * Wraps a native array of Size values with a fixed length. It offers only SetAt, which stores a
 * Size at an index, rethrows any pending native exception and returns the Status.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class SizeArray : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SizeArray(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SizeArray obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SizeArray() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock keeps two concurrent Dispose calls from both passing the zero check and deleting
    // twice.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_SizeArray(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public SizeArray(ulong size) : this(TalmeVo234PINVOKE.new_SizeArray(size), true) {
  }

  public Status SetAt(ulong idx, Size item) {
    int ret = TalmeVo234PINVOKE.SizeArray_SetAt(swigCPtr, idx, Size.getCPtr(item));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

}

}
