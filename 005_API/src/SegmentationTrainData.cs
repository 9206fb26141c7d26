/*
 * Collects segmentation training samples on the native side. The constructor fixes an
 * InputDataType, and samples are then added one call at a time. A sample is a single image, a
 * master and slave image pair, or one string of several image paths, each with label JSON,
 * mask-image JSON and a Rect region. Each push marshals its strings as wide strings, rethrows a
 * pending native exception and otherwise returns the native Status.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class SegmentationTrainData : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SegmentationTrainData(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SegmentationTrainData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SegmentationTrainData() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_SegmentationTrainData(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// InputDataType crosses as its int value.
  /// </summary>
  public SegmentationTrainData(InputDataType inputDataType) : this(TalmeVo234PINVOKE.new_SegmentationTrainData((int)inputDataType), true) {
  }

  /// <summary>
  /// A null roi reaches native code as a zero pointer via Rect.getCPtr.
  /// </summary>
  public Status PushSingleDataInfoWithJson(string imgPath, string labelJson, string maskImageJson, Rect roi) {
    int ret = TalmeVo234PINVOKE.SegmentationTrainData_PushSingleDataInfoWithJson(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(labelJson).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status PushComparisonDataInfoWithJson(string masterImagePath, string slaveImagePath, string labelJson, string maskImageJson, Rect roi) {
    int ret = TalmeVo234PINVOKE.SegmentationTrainData_PushComparisonDataInfoWithJson(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(masterImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(slaveImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(labelJson).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// All paths arrive as one string; this method neither splits nor checks it.
  /// </summary>
  public Status PushMultiDataInfoWithJson(string imagePaths, string labelJson, string maskImageJson, Rect roi) {
    int ret = TalmeVo234PINVOKE.SegmentationTrainData_PushMultiDataInfoWithJson(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(labelJson).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Calls the native Destroy but leaves swigCPtr and ownership as they are, so a later Dispose
  /// still deletes the object.
  /// </summary>
  public Status Destroy() {
    return (Status)TalmeVo234PINVOKE.SegmentationTrainData_Destroy(swigCPtr);
  }

}

}
