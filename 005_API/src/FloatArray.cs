/*
 * Wraps a native float array that is created empty or with a length. It is read by index through
 * GetAt or GetValue and written by SetAt, whose outcome comes back as a Status.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class FloatArray : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal FloatArray(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null argument yields a zero pointer instead of throwing in C#.
  /// </summary>
  internal static HandleRef getCPtr(FloatArray obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FloatArray() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_FloatArray(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public FloatArray() : this(TalmeVo234PINVOKE.new_FloatArray__SWIG_0(), true) {
  }

  public FloatArray(ulong size) : this(TalmeVo234PINVOKE.new_FloatArray__SWIG_1(size), true) {
  }

  public float GetAt(ulong idx) {
    return TalmeVo234PINVOKE.FloatArray_GetAt(swigCPtr, idx);
  }

  public float GetValue(ulong idx) {
    return TalmeVo234PINVOKE.FloatArray_GetValue(swigCPtr, idx);
  }

  /// <summary>
  /// The length is read from the native array on each call; nothing is cached on the C# side.
  /// </summary>
  public ulong GetLength() {
    return TalmeVo234PINVOKE.FloatArray_GetLength(swigCPtr);
  }

  public Status SetAt(ulong idx, float item) {
    return (Status)TalmeVo234PINVOKE.FloatArray_SetAt(swigCPtr, idx, item);
  }

}

}
