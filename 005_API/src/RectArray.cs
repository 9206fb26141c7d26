/*
 * Wraps a native array of Rect values that is created empty or sized. It is read with GetAt,
 * measured with GetLength and filled with SetAt, which reports its outcome as a Status and
 * rethrows any pending native exception.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class RectArray : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal RectArray(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(RectArray obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~RectArray() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_RectArray(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public RectArray() : this(TalmeVo234PINVOKE.new_RectArray__SWIG_0(), true) {
  }

  public RectArray(ulong size) : this(TalmeVo234PINVOKE.new_RectArray__SWIG_1(size), true) {
  }

  public Rect GetAt(ulong idx) {
    // The returned Rect owns its pointer, so disposing it or letting it be finalized calls
    // delete_Rect on that pointer.
    return new Rect(TalmeVo234PINVOKE.RectArray_GetAt(swigCPtr, idx), true);
  }

  public ulong GetLength() {
    return TalmeVo234PINVOKE.RectArray_GetLength(swigCPtr);
  }

  public Status SetAt(ulong idx, Rect item) {
    // A null item is passed as a zero pointer by Rect.getCPtr.
    int ret = TalmeVo234PINVOKE.RectArray_SetAt(swigCPtr, idx, Rect.getCPtr(item));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

}

}
