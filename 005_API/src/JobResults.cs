/*
 * Wraps a native result set that reports its JobType, job ID and entry count. The per-kind getters
 * take an idx, except the label-noise one. They hand results back through caller-supplied
 * WCharBuff, array and Message objects passed by handle, and through ref variables. Every result
 * getter, like the copy constructor, checks SWIGPendingException after the native call and
 * rethrows what the native side recorded. Objects built through the public constructors own their
 * native object, and Dispose deletes it once.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class JobResults : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when Dispose must delete the native object; cleared before the delete so it never runs
  /// twice.
  /// </summary>
  protected bool swigCMemOwn;

  internal JobResults(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Null becomes a zero handle, so a null argument reaches native code as a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(JobResults obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~JobResults() {
    Dispose();
  }

  /// <summary>
  /// Locked against a concurrent finalizer call; zeroing the handle makes any later Dispose a
  /// no-op.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_JobResults(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Creates a fresh native result set that this wrapper owns.
  /// </summary>
  public JobResults() : this(TalmeVo234PINVOKE.new_JobResults__SWIG_0(), true) {
  }

  /// <summary>
  /// A null src is passed as a null pointer. Any error the native copy recorded is rethrown here,
  /// so the caller never receives the wrapper.
  /// </summary>
  public JobResults(JobResults src) : this(TalmeVo234PINVOKE.new_JobResults__SWIG_1(JobResults.getCPtr(src)), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A C# enum cast does not validate, so an integer outside JobType's members passes through
  /// unchanged.
  /// </summary>
  public JobType GetJobType() {
    return (JobType)TalmeVo234PINVOKE.JobResults_GetJobType(swigCPtr);
  }

  public long GetJobId() {
    return TalmeVo234PINVOKE.JobResults_GetJobId(swigCPtr);
  }

  public long GetCount() {
    return TalmeVo234PINVOKE.JobResults_GetCount(swigCPtr);
  }

  /// <summary>
  /// iter, loss and epoch are ref, so their current values go in and the native side can overwrite
  /// them; modelSavedPath is a caller-owned buffer passed by handle.
  /// </summary>
  public Status GetTrainResult(long idx, WCharBuff modelSavedPath, ref int iter, ref float loss, ref float epoch) {
    Status ret = (Status)TalmeVo234PINVOKE.JobResults_GetTrainResult(swigCPtr, idx, WCharBuff.getCPtr(modelSavedPath), ref iter, ref loss, ref epoch);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// resultClass and resultUncertainty come back by ref; resultProbMap and debugProbMapPath are
  /// caller-owned containers passed by handle.
  /// </summary>
  public Status GetClassificationResult(long idx, ref long resultClass, FloatArray resultProbMap, ref float resultUncertainty, WCharBuff debugProbMapPath) {
    Status ret = (Status)TalmeVo234PINVOKE.JobResults_GetClassificationResult(swigCPtr, idx, ref resultClass, FloatArray.getCPtr(resultProbMap), ref resultUncertainty, WCharBuff.getCPtr(debugProbMapPath));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Status GetSegmentationResult(long idx, WCharBuff resultImgPath, RectArray resultRects, WCharBuff resultProbMapPath, WCharBuff resultUncertaintyMapPath) {
    Status ret = (Status)TalmeVo234PINVOKE.JobResults_GetSegmentationResult(swigCPtr, idx, WCharBuff.getCPtr(resultImgPath), RectArray.getCPtr(resultRects), WCharBuff.getCPtr(resultProbMapPath), WCharBuff.getCPtr(resultUncertaintyMapPath));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Besides the segmentation outputs, this takes raw-map paths, IoU index and value lists, a
  /// confusion matrix, per-class IoU and a Message for contour data. All are passed by handle in
  /// this order, and a null one becomes a null pointer.
  /// </summary>
  public Status GetSegmentationResultAndConfMat(long idx, WCharBuff resultImgPath, RectArray resultRects, WCharBuff resultProbMapPath, WCharBuff resultProbMapRawPath, WCharBuff resultUncertaintyMapPath, WCharBuff resultUncertaintyMapRawPath, Int32Array iouIndexList, FloatArray iouList, Int32Array confMat, FloatArray iouPerClass, Message contourJson) {
    Status ret = (Status)TalmeVo234PINVOKE.JobResults_GetSegmentationResultAndConfMat(swigCPtr, idx, WCharBuff.getCPtr(resultImgPath), RectArray.getCPtr(resultRects), WCharBuff.getCPtr(resultProbMapPath), WCharBuff.getCPtr(resultProbMapRawPath), WCharBuff.getCPtr(resultUncertaintyMapPath), WCharBuff.getCPtr(resultUncertaintyMapRawPath), Int32Array.getCPtr(iouIndexList), FloatArray.getCPtr(iouList), Int32Array.getCPtr(confMat), FloatArray.getCPtr(iouPerClass), Message.getCPtr(contourJson));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Status GetDetectionResult(long idx, DetRectArrayOfArray resultRects) {
    Status ret = (Status)TalmeVo234PINVOKE.JobResults_GetDetectionResult(swigCPtr, idx, DetRectArrayOfArray.getCPtr(resultRects));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Extends GetDetectionResult with max-IoU lists, a confusion matrix and per-class IoU, all
  /// caller-owned and passed by handle.
  /// </summary>
  public Status GetDetectionResultAndConfMat(long idx, DetRectArrayOfArray resultRects, Int32Array maxIouIndexList, FloatArray maxIouList, Int32Array confMat, FloatArray iouPerClass) {
    Status ret = (Status)TalmeVo234PINVOKE.JobResults_GetDetectionResultAndConfMat(swigCPtr, idx, DetRectArrayOfArray.getCPtr(resultRects), Int32Array.getCPtr(maxIouIndexList), FloatArray.getCPtr(maxIouList), Int32Array.getCPtr(confMat), FloatArray.getCPtr(iouPerClass));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Status GetOneClassSegResult(long idx, WCharBuff resultProbMapPath, ref float resultScore, FloatArray scoreDist) {
    Status ret = (Status)TalmeVo234PINVOKE.JobResults_GetOneClassSegResult(swigCPtr, idx, WCharBuff.getCPtr(resultProbMapPath), ref resultScore, FloatArray.getCPtr(scoreDist));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes no idx and passes only this set's pointer with the output array.
  /// </summary>
  public Status GetClassificationLabelNoiseDetectionResult(FloatArray results) {
    Status ret = (Status)TalmeVo234PINVOKE.JobResults_GetClassificationLabelNoiseDetectionResult(swigCPtr, FloatArray.getCPtr(results));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Asks the native object directly, with no pending-exception check.
  /// </summary>
  public bool empty() {
    return TalmeVo234PINVOKE.JobResults_empty(swigCPtr);
  }

}

}
