/*
 * Exposes two static native memory calls: TalmeVo_Malloc requests a block of byteSize bytes, and
 * TalmeVo_Free releases such a block. Instances use the same owned-handle and Dispose pattern as
 * the other wrappers.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class Internal : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Internal(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Internal obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Internal() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_Internal(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public static SWIGTYPE_p_void TalmeVo_Malloc(ulong byteSize) {
    IntPtr cPtr = TalmeVo234PINVOKE.Internal_TalmeVo_Malloc(byteSize);
    // A zero pointer comes back as null. Any other pointer gets a wrapper built with ownership
    // false, so the block is released by passing it to TalmeVo_Free.
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

  public static void TalmeVo_Free(SWIGTYPE_p_void m_startp) {
    TalmeVo234PINVOKE.Internal_TalmeVo_Free(SWIGTYPE_p_void.getCPtr(m_startp));
  }

}

}
