/*
 * Wraps a native evaluation list that grows through appends of image paths with a Rect region of
 * interest. Appends can add optional extras: a mask image JSON string, a label JSON string, or
 * user detection rects as a DetRectArrayOfArray. Each append returns the native Status and
 * rethrows any native error raised during the call.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class EvalList : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Only an owning wrapper deletes the native list, once, from Dispose or the finalizer.
  /// </summary>
  protected bool swigCMemOwn;

  internal EvalList(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(EvalList obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~EvalList() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_EvalList(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public EvalList() : this(TalmeVo234PINVOKE.new_EvalList(), true) {
  }

  public Status Append(string imagePaths, Rect roi, string maskImageJson) {
    // Each string goes through SWIGWStringMarshal, and the Rect is passed by its handle; a null
    // roi sends a zero handle.
    int ret = TalmeVo234PINVOKE.EvalList_Append__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, Rect.getCPtr(roi), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// The overload without maskImageJson calls a separate native entry point instead of passing an
  /// empty string.
  /// </summary>
  public Status Append(string imagePaths, Rect roi) {
    int ret = TalmeVo234PINVOKE.EvalList_Append__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Same as the three-argument Append, plus a label JSON string.
  /// </summary>
  public Status AppendEx(string imagePaths, Rect roi, string maskImageJson, string labelJson) {
    int ret = TalmeVo234PINVOKE.EvalList_AppendEx(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, Rect.getCPtr(roi), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(labelJson).swigCPtr);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status _AppendForDet(string imagePaths, Rect roi, string maskImageJson, DetRectArrayOfArray userRects) {
    // userRects keeps its own wrapper and is not disposed here.
    int ret = TalmeVo234PINVOKE.EvalList__AppendForDet__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, Rect.getCPtr(roi), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr, DetRectArrayOfArray.getCPtr(userRects));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status _AppendForDet(string imagePaths, Rect roi) {
    int ret = TalmeVo234PINVOKE.EvalList__AppendForDet__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

}

}
