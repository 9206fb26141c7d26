/*
 * Collects one-class segmentation training samples in a native object and exposes it to C#.
 * Samples are added one at a time through the Push methods, which come in single-image, comparison
 * (master and slave image) and multi-image forms. Each form takes its mask either as a file path
 * or, in the WithJson variants, as a JSON string, and optionally a region of interest. The Push
 * methods report results through the returned Status; only the overloads that pass a Rect also
 * rethrow a pending exception. The filled object goes to OneClassSegmentationTrainer.StartTrain
 * through getCPtr.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class OneClassSegmentationTrainData : IDisposable {
  /// <summary>
  /// Native pointer wrapped with this object as its wrapper; it is zeroed by Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Whether Dispose must delete the native object. The public constructors always pass true.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing pointer; ownership decides whether Dispose deletes it or only drops it.
  /// </summary>
  internal OneClassSegmentationTrainData(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so StartTrain can receive a null data object without a
  /// C# exception.
  /// </summary>
  internal static HandleRef getCPtr(OneClassSegmentationTrainData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Safety net for an undisposed object; it does nothing once Dispose has run, because Dispose
  /// suppresses it.
  /// </summary>
  ~OneClassSegmentationTrainData() {
    Dispose();
  }

  public virtual void Dispose() {
    // Instance lock so concurrent Dispose calls cannot both reach the native delete.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before deleting so that the native delete is issued at most once.
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_OneClassSegmentationTrainData(swigCPtr);
        }
        // Zeroing the handle makes later Dispose calls skip straight to SuppressFinalize.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Creates and owns a native data object for inputDataType, which is sent as its int value.
  /// GetDataType reads the type back from the native object.
  /// </summary>
  public  OneClassSegmentationTrainData(InputDataType inputDataType) : this(TalmeVo234PINVOKE.new_OneClassSegmentationTrainData__SWIG_0((int)inputDataType), true) {
  }

  /// <summary>
  /// Creates an owned data object without giving a type; the native side alone decides what
  /// GetDataType then reports.
  /// </summary>
  public  OneClassSegmentationTrainData() : this(TalmeVo234PINVOKE.new_OneClassSegmentationTrainData__SWIG_1(), true) {
  }

  /// <summary>
  /// Each string is converted with SWIGWStringMarshal and passed by its swigCPtr. roi goes as its
  /// handle, so a null roi reaches the native side as a zero pointer.
  /// </summary>
  public Status PushSingleDataInfo(string imgPath, string maskImagePath, Rect roi) {
    int ret = TalmeVo234PINVOKE.OneClassSegmentationTrainData_PushSingleDataInfo__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr, Rect.getCPtr(roi));
    // Only the Push overloads that pass a Rect check for a pending exception; the others return
    // the cast Status with no such check.
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Same sample without a region of interest. It calls a separate native entry point instead of
  /// passing a default Rect.
  /// </summary>
  public Status PushSingleDataInfo(string imgPath, string maskImagePath) {
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationTrainData_PushSingleDataInfo__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr);
  }

  /// <summary>
  /// Image path alone; no mask path is passed.
  /// </summary>
  public Status PushSingleDataInfo(string imgPath) {
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationTrainData_PushSingleDataInfo__SWIG_2(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr);
  }

  /// <summary>
  /// Comparison sample: masterImagePath and slaveImagePath are passed in that order, followed by
  /// the mask path and roi.
  /// </summary>
  public Status PushComparisonDataInfo(string masterImagePath, string slaveImagePath, string maskImagePath, Rect roi) {
    int ret = TalmeVo234PINVOKE.OneClassSegmentationTrainData_PushComparisonDataInfo__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(masterImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(slaveImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status PushComparisonDataInfo(string masterImagePath, string slaveImagePath, string maskImagePath) {
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationTrainData_PushComparisonDataInfo__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(masterImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(slaveImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr);
  }

  /// <summary>
  /// Two-path form, with neither a mask nor a roi.
  /// </summary>
  public Status PushComparisonDataInfo(string masterImagePath, string slaveImagePath) {
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationTrainData_PushComparisonDataInfo__SWIG_2(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(masterImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(slaveImagePath).swigCPtr);
  }

  /// <summary>
  /// imagePaths is one string, not a collection, and is marshalled unchanged like any other path.
  /// </summary>
  public Status PushMultiDataInfo(string imagePaths, string maskImagePath, Rect roi) {
    int ret = TalmeVo234PINVOKE.OneClassSegmentationTrainData_PushMultiDataInfo__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status PushMultiDataInfo(string imagePaths, string maskImagePath) {
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationTrainData_PushMultiDataInfo__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr);
  }

  public Status PushMultiDataInfo(string imagePaths) {
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationTrainData_PushMultiDataInfo__SWIG_2(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr);
  }

  /// <summary>
  /// WithJson forms take the mask as a JSON string in maskImageJson instead of a mask file path.
  /// Unlike the path forms, none of them has an overload without a mask.
  /// </summary>
  public Status PushSingleDataInfoWithJson(string imgPath, string maskImageJson, Rect roi) {
    int ret = TalmeVo234PINVOKE.OneClassSegmentationTrainData_PushSingleDataInfoWithJson__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status PushSingleDataInfoWithJson(string imgPath, string maskImageJson) {
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationTrainData_PushSingleDataInfoWithJson__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr);
  }

  public Status PushComparisonDataInfoWithJson(string masterImagePath, string slaveImagePath, string maskImageJson, Rect roi) {
    int ret = TalmeVo234PINVOKE.OneClassSegmentationTrainData_PushComparisonDataInfoWithJson__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(masterImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(slaveImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status PushComparisonDataInfoWithJson(string masterImagePath, string slaveImagePath, string maskImageJson) {
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationTrainData_PushComparisonDataInfoWithJson__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(masterImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(slaveImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr);
  }

  public Status PushMultiDataInfoWithJson(string imagePaths, string maskImageJson, Rect roi) {
    int ret = TalmeVo234PINVOKE.OneClassSegmentationTrainData_PushMultiDataInfoWithJson__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status PushMultiDataInfoWithJson(string imagePaths, string maskImageJson) {
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationTrainData_PushMultiDataInfoWithJson__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr);
  }

  /// <summary>
  /// Returns the type stored in the native object, cast from int.
  /// </summary>
  public InputDataType GetDataType() {
    return (InputDataType)TalmeVo234PINVOKE.OneClassSegmentationTrainData_GetDataType(swigCPtr);
  }

  /// <summary>
  /// Returns the native length value as a long, with no conversion on this side.
  /// </summary>
  public long GetTrainDataLength() {
    return TalmeVo234PINVOKE.OneClassSegmentationTrainData_GetTrainDataLength(swigCPtr);
  }

  /// <summary>
  /// Returns null for a zero pointer. Otherwise it wraps the pointer with false as the second
  /// argument.
  /// </summary>
  public SWIGTYPE_p_void _getInternal() {
    IntPtr cPtr = TalmeVo234PINVOKE.OneClassSegmentationTrainData__getInternal(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

  /// <summary>
  /// Calls the native Destroy but leaves swigCPtr and swigCMemOwn unchanged, so a later Dispose
  /// still issues the native delete on the same pointer.
  /// </summary>
  public Status Destroy() {
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationTrainData_Destroy(swigCPtr);
  }

  public Status GetStatus() {
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationTrainData_GetStatus(swigCPtr);
  }

  /// <summary>
  /// A null _new is sent as a zero handle; the result comes back as a cast Status.
  /// </summary>
  public Status _resetInternal(SWIGTYPE_p_void _new) {
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationTrainData__resetInternal(swigCPtr, SWIGTYPE_p_void.getCPtr(_new));
  }

}

}
