/*
 * Wraps a native classification training-data object in a C# class and forwards each operation
 * through TalmeVo234PINVOKE using the native handle held in swigCPtr. Callers create one with a
 * public constructor and add samples through the PushSingle, PushComparison and PushMulti
 * families. These take file paths or JSON masks, an integer class number or a FloatArray soft
 * label, and an optional mask and Rect. The type, length and status can then be read back, with
 * native int codes cast to Status. Dispose, called directly or from the finalizer, releases the
 * native object once when this wrapper owns it.
 */
namespace TalmeVo {
  
using System;
using System.Runtime.InteropServices;

public class ClassificationTrainData : IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper. As a HandleRef it keeps the wrapper reachable for the
  /// length of each native call that receives it, and Dispose resets it to a zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object. The public constructors pass true, and
  /// Dispose clears the flag before deleting, so the delete happens at most once.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing native pointer; cMemoryOwn decides whether Dispose deletes it, so pass
  /// false for pointers whose lifetime is managed elsewhere.
  /// </summary>
  internal ClassificationTrainData(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Supplies the native handle to other wrappers' native calls; a null object maps to a zero
  /// handle instead of throwing, so the native side receives a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(ClassificationTrainData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs Dispose if the caller never did; Dispose suppresses finalization, so after an explicit
  /// Dispose this does not run again.
  /// </summary>
  ~ClassificationTrainData() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock serializes a finalizer-thread call and a user call so the ownership check and the
    // delete cannot interleave; a second call finds a zero handle and only suppresses
    // finalization.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_ClassificationTrainData(swigCPtr);
        }
        // The handle is zeroed even when the pointer was not owned, so later native calls through
        // this wrapper pass a null pointer rather than the old address.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Creates an owned native object for the given input data type, passing the enum as its int
  /// value.
  /// </summary>
  public ClassificationTrainData(InputDataType inputDataType) : this(TalmeVo234PINVOKE.new_ClassificationTrainData__SWIG_0((int)inputDataType), true) {
  }

  /// <summary>
  /// Creates an owned native object without specifying an input data type.
  /// </summary>
  public ClassificationTrainData() : this(TalmeVo234PINVOKE.new_ClassificationTrainData__SWIG_1(), true) {
  }

  /// <summary>
  /// Each string argument is converted through a new SWIGWStringMarshal for that one call. The
  /// overloads taking a Rect or FloatArray check for a pending exception set by the native layer
  /// and rethrow it before returning the status; the shorter integer-class overloads return the
  /// native status directly.
  /// </summary>
  public Status PushSingleDataInfo(string imgPath, int classNum, string maskImagePath, Rect roi) {
    int ret = TalmeVo234PINVOKE.ClassificationTrainData_PushSingleDataInfo__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, classNum, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Same sample as the Rect overload but without a region of interest, and without the
  /// pending-exception check.
  /// </summary>
  public Status PushSingleDataInfo(string imgPath, int classNum, string maskImagePath) {
    return (Status)TalmeVo234PINVOKE.ClassificationTrainData_PushSingleDataInfo__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, classNum, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr);
  }

  public Status PushSingleDataInfo(string imgPath, int classNum) {
    return (Status)TalmeVo234PINVOKE.ClassificationTrainData_PushSingleDataInfo__SWIG_2(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, classNum);
  }

  /// <summary>
  /// Adds a sample that carries a label image path as well as the source image. C# overload
  /// resolution picks the native entry point by argument order: (string, string, int) reaches this
  /// family, while (string, int, string) reaches the imgPath/classNum/mask family above.
  /// </summary>
  public Status PushSingleDataInfo(string imgPath, string labelImgPath, int classNum, string maskImagePath, Rect roi) {
    int ret = TalmeVo234PINVOKE.ClassificationTrainData_PushSingleDataInfo__SWIG_3(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(labelImgPath).swigCPtr, classNum, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status PushSingleDataInfo(string imgPath, string labelImgPath, int classNum, string maskImagePath) {
    return (Status)TalmeVo234PINVOKE.ClassificationTrainData_PushSingleDataInfo__SWIG_4(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(labelImgPath).swigCPtr, classNum, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr);
  }

  public Status PushSingleDataInfo(string imgPath, string labelImgPath, int classNum) {
    return (Status)TalmeVo234PINVOKE.ClassificationTrainData_PushSingleDataInfo__SWIG_5(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(labelImgPath).swigCPtr, classNum);
  }

  /// <summary>
  /// Adds a two-image sample, master first and then slave. Both are plain strings, so swapping them
  /// goes undetected here.
  /// </summary>
  public Status PushComparisonDataInfo(string masterImagePath, string slaveImagePath, int classNum, string maskImagePath, Rect roi) {
    int ret = TalmeVo234PINVOKE.ClassificationTrainData_PushComparisonDataInfo__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(masterImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(slaveImagePath).swigCPtr, classNum, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status PushComparisonDataInfo(string masterImagePath, string slaveImagePath, int classNum, string maskImagePath) {
    return (Status)TalmeVo234PINVOKE.ClassificationTrainData_PushComparisonDataInfo__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(masterImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(slaveImagePath).swigCPtr, classNum, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr);
  }

  public Status PushComparisonDataInfo(string masterImagePath, string slaveImagePath, int classNum) {
    return (Status)TalmeVo234PINVOKE.ClassificationTrainData_PushComparisonDataInfo__SWIG_2(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(masterImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(slaveImagePath).swigCPtr, classNum);
  }

  /// <summary>
  /// imagePaths is a single string; any packing of several paths into it is handled on the native
  /// side.
  /// </summary>
  public Status PushMultiDataInfo(string imagePaths, int classNum, string maskImagePath, Rect roi) {
    int ret = TalmeVo234PINVOKE.ClassificationTrainData_PushMultiDataInfo__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, classNum, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status PushMultiDataInfo(string imagePaths, int classNum, string maskImagePath) {
    return (Status)TalmeVo234PINVOKE.ClassificationTrainData_PushMultiDataInfo__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, classNum, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr);
  }

  public Status PushMultiDataInfo(string imagePaths, int classNum) {
    return (Status)TalmeVo234PINVOKE.ClassificationTrainData_PushMultiDataInfo__SWIG_2(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, classNum);
  }

  /// <summary>
  /// The JSON variants take the mask, and optionally the label, as JSON text instead of image
  /// paths, marshalled the same way as the paths.
  /// </summary>
  public Status PushSingleDataInfoWithJson(string imgPath, int classNum, string maskImageJson, Rect roi) {
    int ret = TalmeVo234PINVOKE.ClassificationTrainData_PushSingleDataInfoWithJson__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, classNum, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status PushSingleDataInfoWithJson(string imgPath, int classNum, string maskImageJson) {
    return (Status)TalmeVo234PINVOKE.ClassificationTrainData_PushSingleDataInfoWithJson__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, classNum, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr);
  }

  public Status PushSingleDataInfoWithJson(string imgPath, string labelJson, int classNum, string maskImageJson, Rect roi) {
    int ret = TalmeVo234PINVOKE.ClassificationTrainData_PushSingleDataInfoWithJson__SWIG_2(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(labelJson).swigCPtr, classNum, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status PushSingleDataInfoWithJson(string imgPath, string labelJson, int classNum, string maskImageJson) {
    return (Status)TalmeVo234PINVOKE.ClassificationTrainData_PushSingleDataInfoWithJson__SWIG_3(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(labelJson).swigCPtr, classNum, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr);
  }

  public Status PushComparisonDataInfoWithJson(string masterImagePath, string slaveImagePath, int classNum, string maskImageJson, Rect roi) {
    int ret = TalmeVo234PINVOKE.ClassificationTrainData_PushComparisonDataInfoWithJson__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(masterImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(slaveImagePath).swigCPtr, classNum, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status PushComparisonDataInfoWithJson(string masterImagePath, string slaveImagePath, int classNum, string maskImageJson) {
    return (Status)TalmeVo234PINVOKE.ClassificationTrainData_PushComparisonDataInfoWithJson__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(masterImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(slaveImagePath).swigCPtr, classNum, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr);
  }

  public Status PushMultiDataInfoWithJson(string imagePaths, int classNum, string maskImageJson, Rect roi) {
    int ret = TalmeVo234PINVOKE.ClassificationTrainData_PushMultiDataInfoWithJson__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, classNum, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status PushMultiDataInfoWithJson(string imagePaths, int classNum, string maskImageJson) {
    return (Status)TalmeVo234PINVOKE.ClassificationTrainData_PushMultiDataInfoWithJson__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, classNum, new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImageJson).swigCPtr);
  }

  /// <summary>
  /// The soft-label overloads replace the integer class number with a FloatArray handle. Every
  /// overload in this family, with or without a mask and Rect, checks for a pending native
  /// exception.
  /// </summary>
  public Status PushSingleDataInfo(string imgPath, FloatArray softlabel, string maskImagePath, Rect roi) {
    int ret = TalmeVo234PINVOKE.ClassificationTrainData_PushSingleDataInfo__SWIG_6(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, FloatArray.getCPtr(softlabel), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status PushSingleDataInfo(string imgPath, FloatArray softlabel, string maskImagePath) {
    int ret = TalmeVo234PINVOKE.ClassificationTrainData_PushSingleDataInfo__SWIG_7(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, FloatArray.getCPtr(softlabel), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status PushSingleDataInfo(string imgPath, FloatArray softlabel) {
    int ret = TalmeVo234PINVOKE.ClassificationTrainData_PushSingleDataInfo__SWIG_8(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imgPath).swigCPtr, FloatArray.getCPtr(softlabel));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Two-image soft-label sample with mask and region of interest, passed master first and then
  /// slave.
  /// </summary>
  public Status PushComparisonDataInfo(string masterImagePath, string slaveImagePath, FloatArray softlabel, string maskImagePath, Rect roi) {
    int ret = TalmeVo234PINVOKE.ClassificationTrainData_PushComparisonDataInfo__SWIG_3(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(masterImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(slaveImagePath).swigCPtr, FloatArray.getCPtr(softlabel), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status PushComparisonDataInfo(string masterImagePath, string slaveImagePath, FloatArray softlabel, string maskImagePath) {
    int ret = TalmeVo234PINVOKE.ClassificationTrainData_PushComparisonDataInfo__SWIG_4(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(masterImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(slaveImagePath).swigCPtr, FloatArray.getCPtr(softlabel), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status PushComparisonDataInfo(string masterImagePath, string slaveImagePath, FloatArray softlabel) {
    int ret = TalmeVo234PINVOKE.ClassificationTrainData_PushComparisonDataInfo__SWIG_5(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(masterImagePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(slaveImagePath).swigCPtr, FloatArray.getCPtr(softlabel));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Multi-image soft-label sample; imagePaths is still one string.
  /// </summary>
  public Status PushMultiDataInfo(string imagePaths, FloatArray softlabel, string maskImagePath, Rect roi) {
    int ret = TalmeVo234PINVOKE.ClassificationTrainData_PushMultiDataInfo__SWIG_3(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, FloatArray.getCPtr(softlabel), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status PushMultiDataInfo(string imagePaths, FloatArray softlabel, string maskImagePath) {
    int ret = TalmeVo234PINVOKE.ClassificationTrainData_PushMultiDataInfo__SWIG_4(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, FloatArray.getCPtr(softlabel), new TalmeVo234PINVOKE.SWIGWStringMarshal(maskImagePath).swigCPtr);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status PushMultiDataInfo(string imagePaths, FloatArray softlabel) {
    int ret = TalmeVo234PINVOKE.ClassificationTrainData_PushMultiDataInfo__SWIG_5(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(imagePaths).swigCPtr, FloatArray.getCPtr(softlabel));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Input data type stored in the native object, cast back from its int value.
  /// </summary>
  public InputDataType GetDataType() {
    return (InputDataType)TalmeVo234PINVOKE.ClassificationTrainData_GetDataType(swigCPtr);
  }

  /// <summary>
  /// Number of entries reported by the native object, returned as a 64-bit long.
  /// </summary>
  public long GetTrainDataLength() {
    return TalmeVo234PINVOKE.ClassificationTrainData_GetTrainDataLength(swigCPtr);
  }

  /// <summary>
  /// Calls the native Destroy and returns its status. It leaves swigCPtr and the ownership flag
  /// unchanged, so Dispose still deletes the native object later when this wrapper owns it.
  /// </summary>
  public Status Destroy() {
    return (Status)TalmeVo234PINVOKE.ClassificationTrainData_Destroy(swigCPtr);
  }

  public Status GetStatus() {
    return (Status)TalmeVo234PINVOKE.ClassificationTrainData_GetStatus(swigCPtr);
  }

  /// <summary>
  /// Returns the raw native internal pointer wrapped with ownership false, or null when the native
  /// side returns a zero pointer.
  /// </summary>
  public SWIGTYPE_p_void _getInternal() {
    IntPtr cPtr = TalmeVo234PINVOKE.ClassificationTrainData__getInternal(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

  /// <summary>
  /// Passes the raw pointer held by _new to the native reset call and returns the resulting status.
  /// </summary>
  public Status _resetInternal(SWIGTYPE_p_void _new) {
    return (Status)TalmeVo234PINVOKE.ClassificationTrainData__resetInternal(swigCPtr, SWIGTYPE_p_void.getCPtr(_new));
  }

}

}
