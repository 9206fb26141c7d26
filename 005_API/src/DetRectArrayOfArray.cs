/*
 * Wraps a native two-level array of DetectionRect through TalmeVo234PINVOKE calls. It offers an
 * outer length, a length per outer index, and get and set by an index pair. The native object is
 * deleted only when this wrapper owns it.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class DetRectArrayOfArray : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native array; Dispose clears it, so deletion happens at
  /// most once.
  /// </summary>
  protected bool swigCMemOwn;

  internal DetRectArrayOfArray(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(DetRectArrayOfArray obj) {
    // A null wrapper passes a zero handle to native code.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DetRectArrayOfArray() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_DetRectArrayOfArray(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public DetRectArrayOfArray() : this(TalmeVo234PINVOKE.new_DetRectArrayOfArray(), true) {
  }

  public ulong GetLength() {
    return TalmeVo234PINVOKE.DetRectArrayOfArray_GetLength__SWIG_0(swigCPtr);
  }

  public ulong GetLength(ulong idx) {
    return TalmeVo234PINVOKE.DetRectArrayOfArray_GetLength__SWIG_1(swigCPtr, idx);
  }

  public void SetLength(ulong size) {
    TalmeVo234PINVOKE.DetRectArrayOfArray_SetLength__SWIG_0(swigCPtr, size);
  }

  public void SetLength(ulong idx, ulong size) {
    TalmeVo234PINVOKE.DetRectArrayOfArray_SetLength__SWIG_1(swigCPtr, idx, size);
  }

  public DetectionRect GetAt(ulong idx, ulong subIdx) {
    // Each call returns a new DetectionRect wrapper that owns its native object.
    return new DetectionRect(TalmeVo234PINVOKE.DetRectArrayOfArray_GetAt(swigCPtr, idx, subIdx), true);
  }

  public Status SetAt(ulong idx, ulong subIdx, DetectionRect item) {
    int ret = TalmeVo234PINVOKE.DetRectArrayOfArray_SetAt(swigCPtr, idx, subIdx, DetectionRect.getCPtr(item));
    // A native error recorded during the call is rethrown here as a managed exception.
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

}

}
