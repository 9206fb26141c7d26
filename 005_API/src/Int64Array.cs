/*
 * Wraps a native array of 64-bit integers. The constructors create an owned native array, either
 * empty or of a given size, and each accessor forwards the handle and index to a TalmeVo234PINVOKE
 * function. When the wrapper owns the array, Dispose or the finalizer deletes it once.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class Int64Array : IDisposable {
  /// <summary>
  /// Native array pointer, held together with this wrapper for the duration of each native call.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Decides whether Dispose deletes the native array or only drops the handle.
  /// </summary>
  protected bool swigCMemOwn;

  internal Int64Array(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Int64Array obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Int64Array() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // The delete runs only for an owned, non-zero pointer. Ownership is cleared first, so a
      // repeated call does nothing.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_Int64Array(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public Int64Array() : this(TalmeVo234PINVOKE.new_Int64Array__SWIG_0(), true) {
  }

  public Int64Array(ulong size) : this(TalmeVo234PINVOKE.new_Int64Array__SWIG_1(size), true) {
  }

  public long GetAt(ulong idx) {
    return TalmeVo234PINVOKE.Int64Array_GetAt(swigCPtr, idx);
  }

  public long GetValue(ulong idx) {
    return TalmeVo234PINVOKE.Int64Array_GetValue(swigCPtr, idx);
  }

  public ulong GetByteSize() {
    return TalmeVo234PINVOKE.Int64Array_GetByteSize(swigCPtr);
  }

  public ulong GetLength() {
    return TalmeVo234PINVOKE.Int64Array_GetLength(swigCPtr);
  }

  /// <summary>
  /// SetAt reports problems through its Status result. GetAt and GetValue return the raw long with
  /// no status.
  /// </summary>
  public Status SetAt(ulong idx, long item) {
    return (Status)TalmeVo234PINVOKE.Int64Array_SetAt(swigCPtr, idx, item);
  }

  /// <summary>
  /// Changes the native length in place. GetLength and GetByteSize read their values from the
  /// native side, so they reflect this call.
  /// </summary>
  public void _resize(ulong size) {
    TalmeVo234PINVOKE.Int64Array__resize(swigCPtr, size);
  }

}

}
