/*
 * Wraps a native array of booleans for managed code, with the same ownership rules as the other
 * wrappers: public constructors create and own the native array, and Dispose or the finalizer
 * deletes it once. Reads, writes and resizing all go to the native side by index.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class BoolArray : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal BoolArray(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(BoolArray obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~BoolArray() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_BoolArray(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public BoolArray() : this(TalmeVo234PINVOKE.new_BoolArray__SWIG_0(), true) {
  }

  public BoolArray(ulong size) : this(TalmeVo234PINVOKE.new_BoolArray__SWIG_1(size), true) {
  }

  public bool GetAt(ulong idx) {
    return TalmeVo234PINVOKE.BoolArray_GetAt(swigCPtr, idx);
  }

  public bool GetValue(ulong idx) {
    return TalmeVo234PINVOKE.BoolArray_GetValue(swigCPtr, idx);
  }

  public ulong GetByteSize() {
    return TalmeVo234PINVOKE.BoolArray_GetByteSize(swigCPtr);
  }

  public ulong GetLength() {
    return TalmeVo234PINVOKE.BoolArray_GetLength(swigCPtr);
  }

  /// <summary>
  /// Returns the native result cast to Status rather than throwing, so callers must check it.
  /// </summary>
  public Status SetAt(ulong idx, bool item) {
    return (Status)TalmeVo234PINVOKE.BoolArray_SetAt(swigCPtr, idx, item);
  }

  /// <summary>
  /// Changes the element count on the native side and reports nothing back.
  /// </summary>
  public void _resize(ulong size) {
    TalmeVo234PINVOKE.BoolArray__resize(swigCPtr, size);
  }

}

}
