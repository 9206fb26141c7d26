/*
 * Collects labelled training samples into one native object that DetectionTrainer.StartTrain
 * receives by handle. Each Push call forwards one sample in one of three layouts: a single image,
 * a master and slave image pair, or one string of several image paths. Every sample carries its
 * label rectangles, and optionally a mask and a region of interest. The WithJson forms take the
 * mask as a JSON string instead of a mask file path. Every Push call rethrows any pending native
 * exception before returning its Status, and GetTrainDataLength and GetDataType query the native
 * object each time they are called.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class DetectionTrainData : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Set by the public constructors, so Dispose deletes the native data only for wrappers created
  /// that way or passed in as owners.
  /// </summary>
  protected bool swigCMemOwn;

  internal DetectionTrainData(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper becomes a zero handle, so passing a null DetectionTrainData to StartTrain sends
  /// a zero pointer rather than throwing in managed code.
  /// </summary>
  internal static HandleRef getCPtr(DetectionTrainData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DetectionTrainData() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // If the handle is already zero nothing is deleted, but finalization is still suppressed
      // below.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_DetectionTrainData(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Passes the enum to its native constructor as an int. The parameterless form calls a different
  /// native constructor, and GetDataType reports which layout the native object ended up with.
  /// </summary>
  public DetectionTrainData(InputDataType inputDataType) : this(TalmeVo234PINVOKE.new_DetectionTrainData__SWIG_0((int)inputDataType), true) {
  }

  public DetectionTrainData() : this(TalmeVo234PINVOKE.new_DetectionTrainData__SWIG_1(), true) {
  }

  /// <summary>
  /// Both path strings are converted to wide strings, and labelRects and roi pass as native
  /// handles, with a null RectArray or Rect becoming a zero pointer. The shorter overloads call
  /// separate native entries, first without roi and then without the mask.
  /// </summary>
  public Status PushSingleDataInfo(string imgPath, RectArray labelRects, string maskImagePath, Rect roi) {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainData_PushSingleDataInfo__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, RectArray.getCPtr(labelRects), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr, Rect.getCPtr(roi));
    // A native failure can surface either as this rethrown exception or as the returned Status, so
    // callers need to handle both.
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Status PushSingleDataInfo(string imgPath, RectArray labelRects, string maskImagePath) {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainData_PushSingleDataInfo__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, RectArray.getCPtr(labelRects), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Status PushSingleDataInfo(string imgPath, RectArray labelRects) {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainData_PushSingleDataInfo__SWIG_2(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, RectArray.getCPtr(labelRects));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The two image paths go in fixed order, master then slave, ahead of the labels. Nothing on the
  /// managed side checks which is which.
  /// </summary>
  public Status PushComparisonDataInfo(string masterImagePath, string slaveImagePath, RectArray labelRects, string maskImagePath, Rect roi) {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainData_PushComparisonDataInfo__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(masterImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(slaveImagePath).swigCPtr, RectArray.getCPtr(labelRects), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Status PushComparisonDataInfo(string masterImagePath, string slaveImagePath, RectArray labelRects, string maskImagePath) {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainData_PushComparisonDataInfo__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(masterImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(slaveImagePath).swigCPtr, RectArray.getCPtr(labelRects), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Status PushComparisonDataInfo(string masterImagePath, string slaveImagePath, RectArray labelRects) {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainData_PushComparisonDataInfo__SWIG_2(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(masterImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(slaveImagePath).swigCPtr, RectArray.getCPtr(labelRects));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// imagePaths is a single string, not an array; how several paths are packed into it is left to
  /// the native code.
  /// </summary>
  public Status PushMultiDataInfo(string imagePaths, RectArray labelRects, string maskImagePath, Rect roi) {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainData_PushMultiDataInfo__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, RectArray.getCPtr(labelRects), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Status PushMultiDataInfo(string imagePaths, RectArray labelRects, string maskImagePath) {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainData_PushMultiDataInfo__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, RectArray.getCPtr(labelRects), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Status PushMultiDataInfo(string imagePaths, RectArray labelRects) {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainData_PushMultiDataInfo__SWIG_2(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, RectArray.getCPtr(labelRects));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same argument order as PushSingleDataInfo, but the mask is sent as a JSON string instead of a
  /// file path. No overload here omits the mask.
  /// </summary>
  public Status PushSingleDataInfoWithJson(string imgPath, RectArray labelRects, string maskImageJson, Rect roi) {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainData_PushSingleDataInfoWithJson__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, RectArray.getCPtr(labelRects), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Status PushSingleDataInfoWithJson(string imgPath, RectArray labelRects, string maskImageJson) {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainData_PushSingleDataInfoWithJson__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, RectArray.getCPtr(labelRects), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Comparison form with a JSON mask; the roi may be left out, the mask may not.
  /// </summary>
  public Status PushComparisonDataInfoWithJson(string masterImagePath, string slaveImagePath, RectArray labelRects, string maskImageJson, Rect roi) {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainData_PushComparisonDataInfoWithJson__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(masterImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(slaveImagePath).swigCPtr, RectArray.getCPtr(labelRects), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Status PushComparisonDataInfoWithJson(string masterImagePath, string slaveImagePath, RectArray labelRects, string maskImageJson) {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainData_PushComparisonDataInfoWithJson__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(masterImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(slaveImagePath).swigCPtr, RectArray.getCPtr(labelRects), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Multi-image form with a JSON mask, again offered only with or without roi.
  /// </summary>
  public Status PushMultiDataInfoWithJson(string imagePaths, RectArray labelRects, string maskImageJson, Rect roi) {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainData_PushMultiDataInfoWithJson__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, RectArray.getCPtr(labelRects), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Status PushMultiDataInfoWithJson(string imagePaths, RectArray labelRects, string maskImageJson) {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainData_PushMultiDataInfoWithJson__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, RectArray.getCPtr(labelRects), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public InputDataType GetDataType() {
    InputDataType ret = (InputDataType)TalmeVo234PINVOKE.DetectionTrainData_GetDataType(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Each call asks the native object again; nothing is counted on the managed side.
  /// </summary>
  public long GetTrainDataLength() {
    long ret = TalmeVo234PINVOKE.DetectionTrainData_GetTrainDataLength(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Returns a non-owning view of the native pointer, or null when it is zero, so disposing the
  /// result never frees this data.
  /// </summary>
  public SWIGTYPE_p_void _getInternal() {
    IntPtr cPtr = TalmeVo234PINVOKE.DetectionTrainData__getInternal(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

  /// <summary>
  /// Destroy is its own native call and does not touch swigCPtr or swigCMemOwn. Dispose therefore
  /// still sends its delete afterwards if this wrapper owns the object.
  /// </summary>
  public Status Destroy() {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainData_Destroy(swigCPtr);
    return ret;
  }

  public Status GetStatus() {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainData_GetStatus(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Replaces the native internals with the raw pointer held by _new (zero if _new is null) and
  /// returns the native result as a Status.
  /// </summary>
  public Status _resetInternal(SWIGTYPE_p_void _new) {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainData__resetInternal(swigCPtr, SWIGTYPE_p_void.getCPtr(_new));
    return ret;
  }

}

}
