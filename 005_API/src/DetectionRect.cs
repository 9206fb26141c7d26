/*
 * Wraps one native detection rectangle for .NET, and no value is cached on the managed side: every
 * property get or set is its own call through TalmeVo234PINVOKE on the held pointer. Objects made
 * with the public constructor own their native rectangle and release it in Dispose or, if Dispose
 * is never called, in the finalizer.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class DetectionRect : IDisposable {
  /// <summary>
  /// HandleRef ties the pointer to this wrapper, so the garbage collector cannot finalize it and
  /// free the native rectangle while a native call using it is still running.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal DetectionRect(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(DetectionRect obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DetectionRect() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is cleared before the native delete, so a repeated Dispose cannot free the
          // same object twice.
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_DetectionRect(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public ulong x {
    set {
      TalmeVo234PINVOKE.DetectionRect_x_set(swigCPtr, value);
    } 
    get {
      ulong ret = TalmeVo234PINVOKE.DetectionRect_x_get(swigCPtr);
      return ret;
    } 
  }

  public ulong y {
    set {
      TalmeVo234PINVOKE.DetectionRect_y_set(swigCPtr, value);
    } 
    get {
      ulong ret = TalmeVo234PINVOKE.DetectionRect_y_get(swigCPtr);
      return ret;
    } 
  }

  public ulong width {
    set {
      TalmeVo234PINVOKE.DetectionRect_width_set(swigCPtr, value);
    } 
    get {
      ulong ret = TalmeVo234PINVOKE.DetectionRect_width_get(swigCPtr);
      return ret;
    } 
  }

  public ulong height {
    set {
      TalmeVo234PINVOKE.DetectionRect_height_set(swigCPtr, value);
    } 
    get {
      ulong ret = TalmeVo234PINVOKE.DetectionRect_height_get(swigCPtr);
      return ret;
    } 
  }

  public ulong classNumber {
    set {
      TalmeVo234PINVOKE.DetectionRect_classNumber_set(swigCPtr, value);
    } 
    get {
      ulong ret = TalmeVo234PINVOKE.DetectionRect_classNumber_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// prob and uncertainty are single-precision floats, unlike the unsigned 64-bit position, size
  /// and class fields above.
  /// </summary>
  public float prob {
    set {
      TalmeVo234PINVOKE.DetectionRect_prob_set(swigCPtr, value);
    } 
    get {
      float ret = TalmeVo234PINVOKE.DetectionRect_prob_get(swigCPtr);
      return ret;
    } 
  }

  public float uncertainty {
    set {
      TalmeVo234PINVOKE.DetectionRect_uncertainty_set(swigCPtr, value);
    } 
    get {
      float ret = TalmeVo234PINVOKE.DetectionRect_uncertainty_get(swigCPtr);
      return ret;
    } 
  }

  public DetectionRect() : this(TalmeVo234PINVOKE.new_DetectionRect(), true) {
  }

}

}
