/*
 * Wraps a native segmentation evaluator behind a disposable managed handle, forwarding each call
 * through a static native-interop class. A constructor loads the model through one of several
 * native factories and adopts the returned pointer as owned. Evaluate, EvaluateForConfMat and the
 * getters then work on that pointer, and Dispose or the finalizer deletes it once. Calls with
 * arguments check for an error the native layer recorded and rethrow it, then cast integer results
 * to Status or another enum. Null wrapper arguments reach native code as zero pointers.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class SegmentationEvaluator : IDisposable {
  /// <summary>
  /// Native object pointer, held in a HandleRef so this wrapper stays reachable until a native call
  /// using it returns. Dispose resets it to a zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper must delete the native object. Dispose clears it before deleting, so a
  /// second Dispose cannot free the object again.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing native pointer, and cMemoryOwn decides whether Dispose deletes it. Every
  /// public constructor below passes true, so the objects they create are owned.
  /// </summary>
  internal SegmentationEvaluator(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Gives the handle that native calls take. A null wrapper yields a zero handle instead of a
  /// NullReferenceException, so a null argument arrives in native code as a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(SegmentationEvaluator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Fallback for wrappers that were never disposed: runs the same Dispose on the finalizer thread.
  /// </summary>
  ~SegmentationEvaluator() {
    Dispose();
  }

  public virtual void Dispose() {
    // Locking on the instance serialises concurrent Dispose calls, so the ownership test, the flag
    // reset and the delete happen as one step.
    lock(this) {
      // A zero handle means the wrapper is already disposed, or it adopted a null pointer. The
      // body is then skipped, which makes repeated Dispose calls harmless.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_SegmentationEvaluator(swigCPtr);
        }
        // Non-owned pointers are dropped too, so later calls on this wrapper pass a zero pointer
        // rather than one the owner may have freed.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Reached on every path, including the already-disposed one, so the finalizer never runs
      // Dispose a second time after an explicit call.
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Each constructor chains to the internal one with the pointer from its own native factory and
  /// ownership true. The overloads differ only in which trailing arguments they send. modelPath
  /// goes through the wide-string marshal helper, and devDesc goes as its handle, so a null devDesc
  /// becomes a zero pointer.
  /// </summary>
  public SegmentationEvaluator(string modelPath, DeviceDescriptor devDesc, bool warmingup) : this(TalmeVo234PINVOKE.new_SegmentationEvaluator__SWIG_0(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), warmingup), true) {
    // The native factory records any error instead of throwing across the boundary, and it is
    // rethrown here. By then the chained constructor has stored the returned pointer as owned, so
    // a non-zero pointer is left to the finalizer's Dispose.
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public SegmentationEvaluator(string modelPath, DeviceDescriptor devDesc) : this(TalmeVo234PINVOKE.new_SegmentationEvaluator__SWIG_1(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc)), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Widest form: explicit network height, width and channels, the input data type sent as its int
  /// value, multiImgCount and warmingup. The overloads after it drop parameters from the end, down
  /// to height and width only.
  /// </summary>
  public SegmentationEvaluator(string modelPath, DeviceDescriptor devDesc, ulong networkH, ulong networkW, ulong networkC, InputDataType dataType, ulong multiImgCount, bool warmingup) : this(TalmeVo234PINVOKE.new_SegmentationEvaluator__SWIG_2(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), networkH, networkW, networkC, (int)dataType, multiImgCount, warmingup), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public SegmentationEvaluator(string modelPath, DeviceDescriptor devDesc, ulong networkH, ulong networkW, ulong networkC, InputDataType dataType, ulong multiImgCount) : this(TalmeVo234PINVOKE.new_SegmentationEvaluator__SWIG_3(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), networkH, networkW, networkC, (int)dataType, multiImgCount), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public SegmentationEvaluator(string modelPath, DeviceDescriptor devDesc, ulong networkH, ulong networkW, ulong networkC, InputDataType dataType) : this(TalmeVo234PINVOKE.new_SegmentationEvaluator__SWIG_4(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), networkH, networkW, networkC, (int)dataType), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public SegmentationEvaluator(string modelPath, DeviceDescriptor devDesc, ulong networkH, ulong networkW, ulong networkC) : this(TalmeVo234PINVOKE.new_SegmentationEvaluator__SWIG_5(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), networkH, networkW, networkC), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public SegmentationEvaluator(string modelPath, DeviceDescriptor devDesc, ulong networkH, ulong networkW) : this(TalmeVo234PINVOKE.new_SegmentationEvaluator__SWIG_6(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), networkH, networkW), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Sends image plus the caller-allocated outputs and option arrays to the native evaluation. The
  /// int result is cast to Status without a check, so callers must test it, while errors the native
  /// layer records are thrown instead. Each shorter overload omits trailing parameters and calls a
  /// separate native entry point rather than passing nulls.
  /// </summary>
  public Status Evaluate(ImageData image, ImageData resultImage, SizeArray minDetectSizes, FloatArray probThresholds, ImageData maskImage, BoolArray minRectWorkANDCondition) {
    int ret = TalmeVo234PINVOKE.SegmentationEvaluator_Evaluate__SWIG_0(swigCPtr, ImageData.getCPtr(image), ImageData.getCPtr(resultImage), SizeArray.getCPtr(minDetectSizes), FloatArray.getCPtr(probThresholds), ImageData.getCPtr(maskImage), BoolArray.getCPtr(minRectWorkANDCondition));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ImageData resultImage, SizeArray minDetectSizes, FloatArray probThresholds, ImageData maskImage) {
    int ret = TalmeVo234PINVOKE.SegmentationEvaluator_Evaluate__SWIG_1(swigCPtr, ImageData.getCPtr(image), ImageData.getCPtr(resultImage), SizeArray.getCPtr(minDetectSizes), FloatArray.getCPtr(probThresholds), ImageData.getCPtr(maskImage));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ImageData resultImage, SizeArray minDetectSizes, FloatArray probThresholds) {
    int ret = TalmeVo234PINVOKE.SegmentationEvaluator_Evaluate__SWIG_2(swigCPtr, ImageData.getCPtr(image), ImageData.getCPtr(resultImage), SizeArray.getCPtr(minDetectSizes), FloatArray.getCPtr(probThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ImageData resultImage, SizeArray minDetectSizes) {
    int ret = TalmeVo234PINVOKE.SegmentationEvaluator_Evaluate__SWIG_3(swigCPtr, ImageData.getCPtr(image), ImageData.getCPtr(resultImage), SizeArray.getCPtr(minDetectSizes));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ImageData resultImage) {
    int ret = TalmeVo234PINVOKE.SegmentationEvaluator_Evaluate__SWIG_4(swigCPtr, ImageData.getCPtr(image), ImageData.getCPtr(resultImage));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Adds resultRects as a third, caller-allocated output. Otherwise this group mirrors the group
  /// above, dropping trailing parameters one at a time down to three arguments.
  /// </summary>
  public Status Evaluate(ImageData image, ImageData resultImage, RectArray resultRects, SizeArray minDetectSizes, FloatArray probThresholds, ImageData maskImage, BoolArray minRectWorkANDCondition) {
    int ret = TalmeVo234PINVOKE.SegmentationEvaluator_Evaluate__SWIG_5(swigCPtr, ImageData.getCPtr(image), ImageData.getCPtr(resultImage), RectArray.getCPtr(resultRects), SizeArray.getCPtr(minDetectSizes), FloatArray.getCPtr(probThresholds), ImageData.getCPtr(maskImage), BoolArray.getCPtr(minRectWorkANDCondition));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ImageData resultImage, RectArray resultRects, SizeArray minDetectSizes, FloatArray probThresholds, ImageData maskImage) {
    int ret = TalmeVo234PINVOKE.SegmentationEvaluator_Evaluate__SWIG_6(swigCPtr, ImageData.getCPtr(image), ImageData.getCPtr(resultImage), RectArray.getCPtr(resultRects), SizeArray.getCPtr(minDetectSizes), FloatArray.getCPtr(probThresholds), ImageData.getCPtr(maskImage));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ImageData resultImage, RectArray resultRects, SizeArray minDetectSizes, FloatArray probThresholds) {
    int ret = TalmeVo234PINVOKE.SegmentationEvaluator_Evaluate__SWIG_7(swigCPtr, ImageData.getCPtr(image), ImageData.getCPtr(resultImage), RectArray.getCPtr(resultRects), SizeArray.getCPtr(minDetectSizes), FloatArray.getCPtr(probThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ImageData resultImage, RectArray resultRects, SizeArray minDetectSizes) {
    int ret = TalmeVo234PINVOKE.SegmentationEvaluator_Evaluate__SWIG_8(swigCPtr, ImageData.getCPtr(image), ImageData.getCPtr(resultImage), RectArray.getCPtr(resultRects), SizeArray.getCPtr(minDetectSizes));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ImageData resultImage, RectArray resultRects) {
    int ret = TalmeVo234PINVOKE.SegmentationEvaluator_Evaluate__SWIG_9(swigCPtr, ImageData.getCPtr(image), ImageData.getCPtr(resultImage), RectArray.getCPtr(resultRects));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Widest family: also passes probability and uncertainty map arrays as outputs and
  /// uncertaintyThresholds as an input. Trailing parameters are trimmed in the same way down to
  /// five arguments.
  /// </summary>
  public Status Evaluate(ImageData image, ImageData resultImage, RectArray resultRects, FloatArray resultProbMap, FloatArray resultUncertaintyMap, SizeArray minDetectSizes, FloatArray probThresholds, FloatArray uncertaintyThresholds, ImageData maskImage, BoolArray minRectWorkANDCondition) {
    int ret = TalmeVo234PINVOKE.SegmentationEvaluator_Evaluate__SWIG_10(swigCPtr, ImageData.getCPtr(image), ImageData.getCPtr(resultImage), RectArray.getCPtr(resultRects), FloatArray.getCPtr(resultProbMap), FloatArray.getCPtr(resultUncertaintyMap), SizeArray.getCPtr(minDetectSizes), FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds), ImageData.getCPtr(maskImage), BoolArray.getCPtr(minRectWorkANDCondition));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ImageData resultImage, RectArray resultRects, FloatArray resultProbMap, FloatArray resultUncertaintyMap, SizeArray minDetectSizes, FloatArray probThresholds, FloatArray uncertaintyThresholds, ImageData maskImage) {
    int ret = TalmeVo234PINVOKE.SegmentationEvaluator_Evaluate__SWIG_11(swigCPtr, ImageData.getCPtr(image), ImageData.getCPtr(resultImage), RectArray.getCPtr(resultRects), FloatArray.getCPtr(resultProbMap), FloatArray.getCPtr(resultUncertaintyMap), SizeArray.getCPtr(minDetectSizes), FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds), ImageData.getCPtr(maskImage));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ImageData resultImage, RectArray resultRects, FloatArray resultProbMap, FloatArray resultUncertaintyMap, SizeArray minDetectSizes, FloatArray probThresholds, FloatArray uncertaintyThresholds) {
    int ret = TalmeVo234PINVOKE.SegmentationEvaluator_Evaluate__SWIG_12(swigCPtr, ImageData.getCPtr(image), ImageData.getCPtr(resultImage), RectArray.getCPtr(resultRects), FloatArray.getCPtr(resultProbMap), FloatArray.getCPtr(resultUncertaintyMap), SizeArray.getCPtr(minDetectSizes), FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ImageData resultImage, RectArray resultRects, FloatArray resultProbMap, FloatArray resultUncertaintyMap, SizeArray minDetectSizes, FloatArray probThresholds) {
    int ret = TalmeVo234PINVOKE.SegmentationEvaluator_Evaluate__SWIG_13(swigCPtr, ImageData.getCPtr(image), ImageData.getCPtr(resultImage), RectArray.getCPtr(resultRects), FloatArray.getCPtr(resultProbMap), FloatArray.getCPtr(resultUncertaintyMap), SizeArray.getCPtr(minDetectSizes), FloatArray.getCPtr(probThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ImageData resultImage, RectArray resultRects, FloatArray resultProbMap, FloatArray resultUncertaintyMap, SizeArray minDetectSizes) {
    int ret = TalmeVo234PINVOKE.SegmentationEvaluator_Evaluate__SWIG_14(swigCPtr, ImageData.getCPtr(image), ImageData.getCPtr(resultImage), RectArray.getCPtr(resultRects), FloatArray.getCPtr(resultProbMap), FloatArray.getCPtr(resultUncertaintyMap), SizeArray.getCPtr(minDetectSizes));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ImageData resultImage, RectArray resultRects, FloatArray resultProbMap, FloatArray resultUncertaintyMap) {
    int ret = TalmeVo234PINVOKE.SegmentationEvaluator_Evaluate__SWIG_15(swigCPtr, ImageData.getCPtr(image), ImageData.getCPtr(resultImage), RectArray.getCPtr(resultRects), FloatArray.getCPtr(resultProbMap), FloatArray.getCPtr(resultUncertaintyMap));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Static, so no evaluator has to be loaded. networkPath and devDesc go straight to the native
  /// query, and a recorded native error is thrown before the ulong is returned.
  /// </summary>
  public static ulong GetMaxNetworkSize(string networkPath, DeviceDescriptor devDesc) {
    ulong ret = TalmeVo234PINVOKE.SegmentationEvaluator_GetMaxNetworkSize(new TalmeVo234PINVOKE.SWIGWStringMarshal(networkPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Wraps the returned pointer in a Message that owns it, so disposing the Message frees the
  /// native data. No pending-exception check follows this call.
  /// </summary>
  public Message GetContourJson() {
    return new Message(TalmeVo234PINVOKE.SegmentationEvaluator_GetContourJson(swigCPtr), true);
  }

  /// <summary>
  /// Sends labelJson through the wide-string helper and fills the caller's outputs: result image
  /// and rects, IoU index and value lists, confMat, per-class IoU, and the probability and
  /// uncertainty maps. The parameter order differs from Evaluate, with thresholds before maskImage
  /// and resultImage after it.
  /// </summary>
  public Status EvaluateForConfMat(ImageData image, string labelJson, SizeArray minDetectSizes, BoolArray minRectWorkANDCondition, FloatArray probThresholds, FloatArray uncertaintyThresholds, ImageData maskImage, ImageData resultImage, RectArray resultRects, Int32Array iouIndexList, FloatArray iouList, Int32Array confMat, FloatArray iouPerClass, FloatArray probMap, FloatArray uncertaintyMap) {
    int ret = TalmeVo234PINVOKE.SegmentationEvaluator_EvaluateForConfMat(swigCPtr, ImageData.getCPtr(image), new TalmeVo234PINVOKE.SWIGWStringMarshal(labelJson).swigCPtr, SizeArray.getCPtr(minDetectSizes), BoolArray.getCPtr(minRectWorkANDCondition), FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds), ImageData.getCPtr(maskImage), ImageData.getCPtr(resultImage), RectArray.getCPtr(resultRects), Int32Array.getCPtr(iouIndexList), FloatArray.getCPtr(iouList), Int32Array.getCPtr(confMat), FloatArray.getCPtr(iouPerClass), FloatArray.getCPtr(probMap), FloatArray.getCPtr(uncertaintyMap));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public ulong GetClassTotalNum() {
    return TalmeVo234PINVOKE.SegmentationEvaluator_GetClassTotalNum(swigCPtr);
  }

  /// <summary>
  /// Marshal.PtrToStringAnsi copies the native ANSI string into a new managed string, and it yields
  /// null when the native call returns a zero pointer. i is not range-checked here;
  /// GetClassTotalNum gives the count.
  /// </summary>
  public string GetClassLabelName(ulong i) {
    return Marshal.PtrToStringAnsi(TalmeVo234PINVOKE.SegmentationEvaluator_GetClassLabelName(swigCPtr, i));
  }

  /// <summary>
  /// Each call builds a new DeviceDescriptor that owns its native object, so every returned wrapper
  /// is the caller's to dispose.
  /// </summary>
  public DeviceDescriptor GetDeviceDescriptor() {
    return new DeviceDescriptor(TalmeVo234PINVOKE.SegmentationEvaluator_GetDeviceDescriptor(swigCPtr), true);
  }

  public ulong GetDeviceId() {
    return TalmeVo234PINVOKE.SegmentationEvaluator_GetDeviceId(swigCPtr);
  }

  /// <summary>
  /// The native int is cast without validation, so a value with no matching DeviceKind member comes
  /// back as that raw number.
  /// </summary>
  public DeviceKind GetDeviceKind() {
    return (DeviceKind)TalmeVo234PINVOKE.SegmentationEvaluator_GetDeviceKind(swigCPtr);
  }

  public Status GetStatus() {
    return (Status)TalmeVo234PINVOKE.SegmentationEvaluator_GetStatus(swigCPtr);
  }

  /// <summary>
  /// Separate from Dispose: it returns a Status but leaves swigCPtr and ownership unchanged.
  /// Dispose still deletes the native object afterwards.
  /// </summary>
  public Status Destroy() {
    return (Status)TalmeVo234PINVOKE.SegmentationEvaluator_Destroy(swigCPtr);
  }

  /// <summary>
  /// These getters read the settings of the loaded evaluator and skip the pending-exception check.
  /// </summary>
  public ulong GetNetworkH() {
    return TalmeVo234PINVOKE.SegmentationEvaluator_GetNetworkH(swigCPtr);
  }

  public ulong GetNetworkW() {
    return TalmeVo234PINVOKE.SegmentationEvaluator_GetNetworkW(swigCPtr);
  }

  public ulong GetNetworkC() {
    return TalmeVo234PINVOKE.SegmentationEvaluator_GetNetworkC(swigCPtr);
  }

  public ulong GetMultiImageCount() {
    return TalmeVo234PINVOKE.SegmentationEvaluator_GetMultiImageCount(swigCPtr);
  }

  public InputDataType GetDataType() {
    return (InputDataType)TalmeVo234PINVOKE.SegmentationEvaluator_GetDataType(swigCPtr);
  }

}

}
