/*
 * Wraps a native one-class segmentation evaluator bound to a model file and a device. A
 * constructor passes a wide-string path and a DeviceDescriptor, optionally with a warming-up flag,
 * and rethrows any native error. Evaluate then takes one ImageData and a window Size, writing a
 * probability map and a score by ref. Its four overloads add a score distribution, a mask image,
 * both or neither. Destroy is a plain native call that leaves the pointer and ownership flag
 * untouched, so Dispose is still what runs the delete.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class OneClassSegmentationEvaluator : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when Dispose must delete the native evaluator.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes the pointer handed in.
  /// </summary>
  internal OneClassSegmentationEvaluator(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(OneClassSegmentationEvaluator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~OneClassSegmentationEvaluator() {
    Dispose();
  }

  /// <summary>
  /// Locked against a concurrent finalizer call; zeroing the handle makes later Dispose calls do
  /// nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_OneClassSegmentationEvaluator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The wide string for modelPath is built inline. A native failure surfaces as the rethrown
  /// pending exception, so no wrapper reaches the caller.
  /// </summary>
  public OneClassSegmentationEvaluator(string modelPath, DeviceDescriptor devDesc, bool warmingup) : this(TalmeVo234PINVOKE.new_OneClassSegmentationEvaluator__SWIG_0(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), warmingup), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Omits warmingup; the separate native entry settles that behaviour.
  /// </summary>
  public OneClassSegmentationEvaluator(string modelPath, DeviceDescriptor devDesc) : this(TalmeVo234PINVOKE.new_OneClassSegmentationEvaluator__SWIG_1(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc)), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The four overloads map to four native entries: with scoreDist and mask, scoreDist only, mask
  /// only, and neither. Choose one by the outputs needed rather than by passing nulls.
  /// </summary>
  public Status Evaluate(ImageData image, Size normWindowSize, FloatArray resultProbMap, ref float resultScore, FloatArray scoreDist, ImageData maskImage) {
    Status ret = (Status)TalmeVo234PINVOKE.OneClassSegmentationEvaluator_Evaluate__SWIG_0(swigCPtr, ImageData.getCPtr(image), Size.getCPtr(normWindowSize), FloatArray.getCPtr(resultProbMap), ref resultScore, FloatArray.getCPtr(scoreDist), ImageData.getCPtr(maskImage));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Status Evaluate(ImageData image, Size normWindowSize, FloatArray resultProbMap, ref float resultScore, FloatArray scoreDist) {
    Status ret = (Status)TalmeVo234PINVOKE.OneClassSegmentationEvaluator_Evaluate__SWIG_1(swigCPtr, ImageData.getCPtr(image), Size.getCPtr(normWindowSize), FloatArray.getCPtr(resultProbMap), ref resultScore, FloatArray.getCPtr(scoreDist));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Status Evaluate(ImageData image, Size normWindowSize, FloatArray resultProbMap, ref float resultScore, ImageData maskImage) {
    Status ret = (Status)TalmeVo234PINVOKE.OneClassSegmentationEvaluator_Evaluate__SWIG_2(swigCPtr, ImageData.getCPtr(image), Size.getCPtr(normWindowSize), FloatArray.getCPtr(resultProbMap), ref resultScore, ImageData.getCPtr(maskImage));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Status Evaluate(ImageData image, Size normWindowSize, FloatArray resultProbMap, ref float resultScore) {
    Status ret = (Status)TalmeVo234PINVOKE.OneClassSegmentationEvaluator_Evaluate__SWIG_3(swigCPtr, ImageData.getCPtr(image), Size.getCPtr(normWindowSize), FloatArray.getCPtr(resultProbMap), ref resultScore);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Static: it needs only a network path and a device, not a loaded evaluator.
  /// </summary>
  public static ulong GetMaxNetworkSize(string networkPath, DeviceDescriptor devDesc) {
    ulong ret = TalmeVo234PINVOKE.OneClassSegmentationEvaluator_GetMaxNetworkSize(new TalmeVo234PINVOKE.SWIGWStringMarshal(networkPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ulong GetClassTotalNum() {
    return TalmeVo234PINVOKE.OneClassSegmentationEvaluator_GetClassTotalNum(swigCPtr);
  }

  public string GetClassLabelName(ulong i) {
    // Label names are read as ANSI, unlike Message text, which is read as UTF-16; a zero pointer
    // gives null.
    return Marshal.PtrToStringAnsi(TalmeVo234PINVOKE.OneClassSegmentationEvaluator_GetClassLabelName(swigCPtr, i));
  }

  public DeviceDescriptor GetDeviceDescriptor() {
    // The descriptor is built with ownership true, so its own Dispose deletes the native object it
    // was handed.
    return new DeviceDescriptor(TalmeVo234PINVOKE.OneClassSegmentationEvaluator_GetDeviceDescriptor(swigCPtr), true);
  }

  public ulong GetDeviceId() {
    return TalmeVo234PINVOKE.OneClassSegmentationEvaluator_GetDeviceId(swigCPtr);
  }

  public DeviceKind GetDeviceKind() {
    return (DeviceKind)TalmeVo234PINVOKE.OneClassSegmentationEvaluator_GetDeviceKind(swigCPtr);
  }

  public Status GetStatus() {
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationEvaluator_GetStatus(swigCPtr);
  }

  /// <summary>
  /// Leaves swigCPtr and swigCMemOwn as they are, so the wrapper still needs Dispose.
  /// </summary>
  public Status Destroy() {
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationEvaluator_Destroy(swigCPtr);
  }

  /// <summary>
  /// Height, width and channel are separate ulong calls; with GetMultiImageCount and GetDataType
  /// they report the loaded network's input.
  /// </summary>
  public ulong GetNetworkH() {
    return TalmeVo234PINVOKE.OneClassSegmentationEvaluator_GetNetworkH(swigCPtr);
  }

  public ulong GetNetworkW() {
    return TalmeVo234PINVOKE.OneClassSegmentationEvaluator_GetNetworkW(swigCPtr);
  }

  public ulong GetNetworkC() {
    return TalmeVo234PINVOKE.OneClassSegmentationEvaluator_GetNetworkC(swigCPtr);
  }

  public ulong GetMultiImageCount() {
    return TalmeVo234PINVOKE.OneClassSegmentationEvaluator_GetMultiImageCount(swigCPtr);
  }

  public InputDataType GetDataType() {
    return (InputDataType)TalmeVo234PINVOKE.OneClassSegmentationEvaluator_GetDataType(swigCPtr);
  }

}

}
