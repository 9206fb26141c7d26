/*
 * Wraps a native version record of four integers, and each property get or set forwards straight
 * to the native field on the held pointer, with no managed copy. The public constructor allocates
 * a native instance and owns it, so Dispose or the finalizer deletes it once.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class TalmeVo_Version : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal TalmeVo_Version(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // HandleRef keeps this wrapper reachable for the duration of each native call, so the
    // finalizer cannot free the record mid-call.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(TalmeVo_Version obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TalmeVo_Version() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Clearing the flag before the delete and zeroing the handle after make a second Dispose,
        // such as from the finalizer, skip the delete.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_TalmeVo_Version(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs even when the handle was already zero, so after the first Dispose the finalizer is
      // dropped.
      GC.SuppressFinalize(this);
    }
  }

  public int majorVersion {
    set {
      TalmeVo234PINVOKE.TalmeVo_Version_majorVersion_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TalmeVo_Version_majorVersion_get(swigCPtr);
    } 
  }

  public int minorVersion {
    set {
      TalmeVo234PINVOKE.TalmeVo_Version_minorVersion_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TalmeVo_Version_minorVersion_get(swigCPtr);
    } 
  }

  public int patchVersion {
    set {
      TalmeVo234PINVOKE.TalmeVo_Version_patchVersion_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TalmeVo_Version_patchVersion_get(swigCPtr);
    } 
  }

  public int buildNumber {
    set {
      TalmeVo234PINVOKE.TalmeVo_Version_buildNumber_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TalmeVo_Version_buildNumber_get(swigCPtr);
    } 
  }

  public TalmeVo_Version() : this(TalmeVo234PINVOKE.new_TalmeVo_Version(), true) {
  }

}

}
