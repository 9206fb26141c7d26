/*
 * Wraps a native width and height pair. Only a default constructor exists, so both values are set
 * through the properties afterwards, and each access crosses to native code.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class Size : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Size(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Size obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer runs Dispose, so an owned Size that is never disposed is still deleted when it
  /// is collected.
  /// </summary>
  ~Size() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_Size(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public ulong width {
    set {
      TalmeVo234PINVOKE.Size_width_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.Size_width_get(swigCPtr);
    } 
  }

  public ulong height {
    set {
      TalmeVo234PINVOKE.Size_height_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.Size_height_get(swigCPtr);
    } 
  }

  public Size() : this(TalmeVo234PINVOKE.new_Size(), true) {
  }

}

}
