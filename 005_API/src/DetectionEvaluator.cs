/*
 * Wraps a native detection evaluator in a managed class. Each public member forwards to a matching
 * static entry on TalmeVo234PINVOKE, passing the stored native handle along with the handles of
 * its argument objects. One of several native constructors, chosen by overload, yields the pointer
 * kept in swigCPtr; when the instance owns it, Dispose or the finalizer releases it. Most calls
 * that can fail return a Status code, and after them any pending exception recorded on the interop
 * class is rethrown as a managed exception. After Dispose the stored handle is zero, and every
 * later call passes that zero handle on.
 */
using System;
using System.Runtime.InteropServices;

namespace TalmeVo {

/// <summary>
/// Holds one native evaluator pointer, and whether this wrapper is responsible for deleting it;
/// IDisposable lets callers release it deterministically instead of waiting for the finalizer.
/// </summary>
public class DetectionEvaluator : IDisposable {
  /// <summary>
  /// Native pointer wrapped in a HandleRef whose wrapper is this object, so the managed instance
  /// stays reachable for the duration of each P/Invoke call that receives it. Dispose resets it to
  /// IntPtr.Zero, and that zero value is what marks the instance as released.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object. Dispose clears it before deleting, so
  /// the delete call happens at most once per instance even if Dispose runs again.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Shared target of every public constructor and usable internally to wrap a pointer produced
  /// elsewhere. Passing cMemoryOwn false makes Dispose drop the handle without deleting the native
  /// object.
  /// </summary>
  internal DetectionEvaluator(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets other wrappers and the interop layer get the raw handle. A null wrapper maps to a zero
  /// handle rather than throwing, which is how the optional array and image arguments below reach
  /// native code when the caller passes null.
  /// </summary>
  internal static HandleRef getCPtr(DetectionEvaluator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Finalizer path for instances never disposed explicitly; it reuses Dispose, so ownership and
  /// the zero-handle guard apply the same way.
  /// </summary>
  ~DetectionEvaluator() {
    Dispose();
  }

  /// <summary>
  /// Virtual so derived wrappers can extend the release logic. A second call finds a zero handle
  /// and skips the native delete, so repeated calls are harmless.
  /// </summary>
  public virtual void Dispose() {
    // Locks on the instance so a concurrent Dispose and finalizer-driven Dispose cannot both pass
    // the handle check and delete twice.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is cleared before the native delete so that, should the delete throw, a
          // later Dispose still will not try to delete again.
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_DetectionEvaluator(swigCPtr);
        }
        // The handle is zeroed whether or not this wrapper owned the memory, so a non-owning
        // wrapper also stops pointing at the native object.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // After an explicit Dispose the finalizer has nothing left to do, so it is suppressed;
      // calling this from inside the finalizer itself has no further effect.
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Full-argument form of the model-path constructor. The path goes through a SWIGWStringMarshal
  /// instance created inline, and only its swigCPtr is handed on; the chained constructor then
  /// wraps the returned pointer with ownership set to true.
  /// </summary>
  public DetectionEvaluator(string modelPath, DeviceDescriptor devDesc, ulong batchSize, bool warmingup) : this(TalmeVo234PINVOKE.new_DetectionEvaluator__SWIG_0(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), batchSize, warmingup), true) {
    // The native pointer is already stored and owned by the time this check runs. If an exception
    // is rethrown here the caller never receives the object, and the finalizer later runs Dispose
    // on whatever nonzero pointer was stored.
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same as the previous overload without warmingup; it calls a separate native constructor entry,
  /// so whatever value stands in for the omitted argument is decided on the native side.
  /// </summary>
  public DetectionEvaluator(string modelPath, DeviceDescriptor devDesc, ulong batchSize) : this(TalmeVo234PINVOKE.new_DetectionEvaluator__SWIG_1(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), batchSize), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Shortest model-path form, taking only the path and device; devDesc may be null, in which case
  /// a zero handle is passed.
  /// </summary>
  public DetectionEvaluator(string modelPath, DeviceDescriptor devDesc) : this(TalmeVo234PINVOKE.new_DetectionEvaluator__SWIG_2(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc)), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Constructor that also fixes the network input height, width and channel count. InputDataType
  /// is cast to int for the native call, so the enum's numeric values must match what the native
  /// side expects.
  /// </summary>
  public DetectionEvaluator(string modelPath, DeviceDescriptor devDesc, ulong networkH, ulong networkW, ulong networkC, ulong batchSize, InputDataType dataType, ulong multiImgCount, bool warmingup) : this(TalmeVo234PINVOKE.new_DetectionEvaluator__SWIG_3(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), networkH, networkW, networkC, batchSize, (int)dataType, multiImgCount, warmingup), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same as the nine-argument form minus warmingup; each overload in this group removes one
  /// trailing parameter and targets its own numbered native entry.
  /// </summary>
  public DetectionEvaluator(string modelPath, DeviceDescriptor devDesc, ulong networkH, ulong networkW, ulong networkC, ulong batchSize, InputDataType dataType, ulong multiImgCount) : this(TalmeVo234PINVOKE.new_DetectionEvaluator__SWIG_4(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), networkH, networkW, networkC, batchSize, (int)dataType, multiImgCount), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Drops multiImgCount as well; dataType is still passed as its integer value.
  /// </summary>
  public DetectionEvaluator(string modelPath, DeviceDescriptor devDesc, ulong networkH, ulong networkW, ulong networkC, ulong batchSize, InputDataType dataType) : this(TalmeVo234PINVOKE.new_DetectionEvaluator__SWIG_5(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), networkH, networkW, networkC, batchSize, (int)dataType), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes the network dimensions and batch size but no data type.
  /// </summary>
  public DetectionEvaluator(string modelPath, DeviceDescriptor devDesc, ulong networkH, ulong networkW, ulong networkC, ulong batchSize) : this(TalmeVo234PINVOKE.new_DetectionEvaluator__SWIG_6(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), networkH, networkW, networkC, batchSize), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Network height, width and channel count only; the batch size is left to the native
  /// constructor.
  /// </summary>
  public DetectionEvaluator(string modelPath, DeviceDescriptor devDesc, ulong networkH, ulong networkW, ulong networkC) : this(TalmeVo234PINVOKE.new_DetectionEvaluator__SWIG_7(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), networkH, networkW, networkC), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Shortest sized form: height and width without a channel count.
  /// </summary>
  public DetectionEvaluator(string modelPath, DeviceDescriptor devDesc, ulong networkH, ulong networkW) : this(TalmeVo234PINVOKE.new_DetectionEvaluator__SWIG_8(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), networkH, networkW), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Runs detection on one image. The return value is only a Status code, so detections can only
  /// reach the caller through the objects passed by handle, such as resultRects. The optional
  /// arrays are positional; to pass minRectWorkANDCondition, every argument before it must be given
  /// as well.
  /// </summary>
  public Status Evaluate(ImageData image, DetRectArrayOfArray resultRects, ImageData maskImage, SizeArray minRectSizes, FloatArray clsProbThresholds, FloatArray clsUncertaintyThresholds, BoolArray minRectWorkANDCondition) {
    // Each managed argument is reduced to its native handle via getCPtr, so a null argument
    // becomes a zero pointer rather than a managed exception.
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_Evaluate__SWIG_0(swigCPtr, ImageData.getCPtr(image), DetRectArrayOfArray.getCPtr(resultRects), ImageData.getCPtr(maskImage), SizeArray.getCPtr(minRectSizes), FloatArray.getCPtr(clsProbThresholds), FloatArray.getCPtr(clsUncertaintyThresholds), BoolArray.getCPtr(minRectWorkANDCondition));
    // The rethrow runs before the status is converted, so a pending native exception takes
    // precedence over any status code returned alongside it.
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    // The int is cast to Status without range checking; a value with no named member still
    // produces a Status, just an unnamed one.
    return (Status)ret;
  }

  /// <summary>
  /// Same as the full single-image form without minRectWorkANDCondition.
  /// </summary>
  public Status Evaluate(ImageData image, DetRectArrayOfArray resultRects, ImageData maskImage, SizeArray minRectSizes, FloatArray clsProbThresholds, FloatArray clsUncertaintyThresholds) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_Evaluate__SWIG_1(swigCPtr, ImageData.getCPtr(image), DetRectArrayOfArray.getCPtr(resultRects), ImageData.getCPtr(maskImage), SizeArray.getCPtr(minRectSizes), FloatArray.getCPtr(clsProbThresholds), FloatArray.getCPtr(clsUncertaintyThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Drops clsUncertaintyThresholds as well; only per-class probability thresholds are given.
  /// </summary>
  public Status Evaluate(ImageData image, DetRectArrayOfArray resultRects, ImageData maskImage, SizeArray minRectSizes, FloatArray clsProbThresholds) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_Evaluate__SWIG_2(swigCPtr, ImageData.getCPtr(image), DetRectArrayOfArray.getCPtr(resultRects), ImageData.getCPtr(maskImage), SizeArray.getCPtr(minRectSizes), FloatArray.getCPtr(clsProbThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Keeps the mask image and minimum rectangle sizes but passes no class thresholds.
  /// </summary>
  public Status Evaluate(ImageData image, DetRectArrayOfArray resultRects, ImageData maskImage, SizeArray minRectSizes) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_Evaluate__SWIG_3(swigCPtr, ImageData.getCPtr(image), DetRectArrayOfArray.getCPtr(resultRects), ImageData.getCPtr(maskImage), SizeArray.getCPtr(minRectSizes));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Only the image, result container and mask image.
  /// </summary>
  public Status Evaluate(ImageData image, DetRectArrayOfArray resultRects, ImageData maskImage) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_Evaluate__SWIG_4(swigCPtr, ImageData.getCPtr(image), DetRectArrayOfArray.getCPtr(resultRects), ImageData.getCPtr(maskImage));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Minimal single-image call: an input image and the object that receives detections.
  /// </summary>
  public Status Evaluate(ImageData image, DetRectArrayOfArray resultRects) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_Evaluate__SWIG_5(swigCPtr, ImageData.getCPtr(image), DetRectArrayOfArray.getCPtr(resultRects));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Batch counterpart of Evaluate. Images and masks are ImageArray instead of ImageData, while the
  /// result container is the same DetRectArrayOfArray type. Trailing optional arguments are
  /// positional, as in the single-image overloads.
  /// </summary>
  public Status EvaluateWithBatch(ImageArray images, DetRectArrayOfArray resultRects, ImageArray maskImages, SizeArray minRectSizes, FloatArray clsProbThresholds, FloatArray clsUncertaintyThresholds, BoolArray minRectWorkANDCondition) {
    // Each batch overload calls its own numbered native entry; none of them delegates to another
    // managed overload.
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateWithBatch__SWIG_0(swigCPtr, ImageArray.getCPtr(images), DetRectArrayOfArray.getCPtr(resultRects), ImageArray.getCPtr(maskImages), SizeArray.getCPtr(minRectSizes), FloatArray.getCPtr(clsProbThresholds), FloatArray.getCPtr(clsUncertaintyThresholds), BoolArray.getCPtr(minRectWorkANDCondition));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Batch form without minRectWorkANDCondition.
  /// </summary>
  public Status EvaluateWithBatch(ImageArray images, DetRectArrayOfArray resultRects, ImageArray maskImages, SizeArray minRectSizes, FloatArray clsProbThresholds, FloatArray clsUncertaintyThresholds) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateWithBatch__SWIG_1(swigCPtr, ImageArray.getCPtr(images), DetRectArrayOfArray.getCPtr(resultRects), ImageArray.getCPtr(maskImages), SizeArray.getCPtr(minRectSizes), FloatArray.getCPtr(clsProbThresholds), FloatArray.getCPtr(clsUncertaintyThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Batch form with only probability thresholds among the per-class arrays.
  /// </summary>
  public Status EvaluateWithBatch(ImageArray images, DetRectArrayOfArray resultRects, ImageArray maskImages, SizeArray minRectSizes, FloatArray clsProbThresholds) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateWithBatch__SWIG_2(swigCPtr, ImageArray.getCPtr(images), DetRectArrayOfArray.getCPtr(resultRects), ImageArray.getCPtr(maskImages), SizeArray.getCPtr(minRectSizes), FloatArray.getCPtr(clsProbThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Batch form with masks and minimum rectangle sizes only.
  /// </summary>
  public Status EvaluateWithBatch(ImageArray images, DetRectArrayOfArray resultRects, ImageArray maskImages, SizeArray minRectSizes) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateWithBatch__SWIG_3(swigCPtr, ImageArray.getCPtr(images), DetRectArrayOfArray.getCPtr(resultRects), ImageArray.getCPtr(maskImages), SizeArray.getCPtr(minRectSizes));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Batch form with images, results and masks.
  /// </summary>
  public Status EvaluateWithBatch(ImageArray images, DetRectArrayOfArray resultRects, ImageArray maskImages) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateWithBatch__SWIG_4(swigCPtr, ImageArray.getCPtr(images), DetRectArrayOfArray.getCPtr(resultRects), ImageArray.getCPtr(maskImages));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Minimal batch form: images in, detections out through resultRects.
  /// </summary>
  public Status EvaluateWithBatch(ImageArray images, DetRectArrayOfArray resultRects) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateWithBatch__SWIG_5(swigCPtr, ImageArray.getCPtr(images), DetRectArrayOfArray.getCPtr(resultRects));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Evaluates one image against ground-truth rectangles. Besides resultRects, the Int32Array and
  /// FloatArray arguments (maxIouIndexList, maxIouList, confMat, iouPerClass) are passed by handle,
  /// so any values filled in can only come back through them. The two thresholds are plain floats
  /// passed by value, and they come before minRectWorkANDCondition in the parameter order.
  /// </summary>
  public Status EvaluateForConfMat(ImageData image, DetRectArrayOfArray gtRects, DetRectArrayOfArray resultRects, Int32Array maxIouIndexList, FloatArray maxIouList, Int32Array confMat, FloatArray iouPerClass, ImageData maskImage, SizeArray minRectSizes, FloatArray clsProbThresholds, FloatArray clsUncertaintyThresholds, float iouThreshold, float confidenceThreshold, BoolArray minRectWorkANDCondition) {
    // The float thresholds are passed directly, without any managed-side validation of their
    // range.
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateForConfMat__SWIG_0(swigCPtr, ImageData.getCPtr(image), DetRectArrayOfArray.getCPtr(gtRects), DetRectArrayOfArray.getCPtr(resultRects), Int32Array.getCPtr(maxIouIndexList), FloatArray.getCPtr(maxIouList), Int32Array.getCPtr(confMat), FloatArray.getCPtr(iouPerClass), ImageData.getCPtr(maskImage), SizeArray.getCPtr(minRectSizes), FloatArray.getCPtr(clsProbThresholds), FloatArray.getCPtr(clsUncertaintyThresholds), iouThreshold, confidenceThreshold, BoolArray.getCPtr(minRectWorkANDCondition));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Same as the full form without minRectWorkANDCondition; both float thresholds are still given.
  /// </summary>
  public Status EvaluateForConfMat(ImageData image, DetRectArrayOfArray gtRects, DetRectArrayOfArray resultRects, Int32Array maxIouIndexList, FloatArray maxIouList, Int32Array confMat, FloatArray iouPerClass, ImageData maskImage, SizeArray minRectSizes, FloatArray clsProbThresholds, FloatArray clsUncertaintyThresholds, float iouThreshold, float confidenceThreshold) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateForConfMat__SWIG_1(swigCPtr, ImageData.getCPtr(image), DetRectArrayOfArray.getCPtr(gtRects), DetRectArrayOfArray.getCPtr(resultRects), Int32Array.getCPtr(maxIouIndexList), FloatArray.getCPtr(maxIouList), Int32Array.getCPtr(confMat), FloatArray.getCPtr(iouPerClass), ImageData.getCPtr(maskImage), SizeArray.getCPtr(minRectSizes), FloatArray.getCPtr(clsProbThresholds), FloatArray.getCPtr(clsUncertaintyThresholds), iouThreshold, confidenceThreshold);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Keeps iouThreshold but omits confidenceThreshold; the native entry decides what to use
  /// instead.
  /// </summary>
  public Status EvaluateForConfMat(ImageData image, DetRectArrayOfArray gtRects, DetRectArrayOfArray resultRects, Int32Array maxIouIndexList, FloatArray maxIouList, Int32Array confMat, FloatArray iouPerClass, ImageData maskImage, SizeArray minRectSizes, FloatArray clsProbThresholds, FloatArray clsUncertaintyThresholds, float iouThreshold) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateForConfMat__SWIG_2(swigCPtr, ImageData.getCPtr(image), DetRectArrayOfArray.getCPtr(gtRects), DetRectArrayOfArray.getCPtr(resultRects), Int32Array.getCPtr(maxIouIndexList), FloatArray.getCPtr(maxIouList), Int32Array.getCPtr(confMat), FloatArray.getCPtr(iouPerClass), ImageData.getCPtr(maskImage), SizeArray.getCPtr(minRectSizes), FloatArray.getCPtr(clsProbThresholds), FloatArray.getCPtr(clsUncertaintyThresholds), iouThreshold);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// No float thresholds at all; the per-class threshold arrays are still passed.
  /// </summary>
  public Status EvaluateForConfMat(ImageData image, DetRectArrayOfArray gtRects, DetRectArrayOfArray resultRects, Int32Array maxIouIndexList, FloatArray maxIouList, Int32Array confMat, FloatArray iouPerClass, ImageData maskImage, SizeArray minRectSizes, FloatArray clsProbThresholds, FloatArray clsUncertaintyThresholds) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateForConfMat__SWIG_3(swigCPtr, ImageData.getCPtr(image), DetRectArrayOfArray.getCPtr(gtRects), DetRectArrayOfArray.getCPtr(resultRects), Int32Array.getCPtr(maxIouIndexList), FloatArray.getCPtr(maxIouList), Int32Array.getCPtr(confMat), FloatArray.getCPtr(iouPerClass), ImageData.getCPtr(maskImage), SizeArray.getCPtr(minRectSizes), FloatArray.getCPtr(clsProbThresholds), FloatArray.getCPtr(clsUncertaintyThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Drops clsUncertaintyThresholds; only per-class probability thresholds remain.
  /// </summary>
  public Status EvaluateForConfMat(ImageData image, DetRectArrayOfArray gtRects, DetRectArrayOfArray resultRects, Int32Array maxIouIndexList, FloatArray maxIouList, Int32Array confMat, FloatArray iouPerClass, ImageData maskImage, SizeArray minRectSizes, FloatArray clsProbThresholds) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateForConfMat__SWIG_4(swigCPtr, ImageData.getCPtr(image), DetRectArrayOfArray.getCPtr(gtRects), DetRectArrayOfArray.getCPtr(resultRects), Int32Array.getCPtr(maxIouIndexList), FloatArray.getCPtr(maxIouList), Int32Array.getCPtr(confMat), FloatArray.getCPtr(iouPerClass), ImageData.getCPtr(maskImage), SizeArray.getCPtr(minRectSizes), FloatArray.getCPtr(clsProbThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Passes the mask image and minimum rectangle sizes, with no class thresholds.
  /// </summary>
  public Status EvaluateForConfMat(ImageData image, DetRectArrayOfArray gtRects, DetRectArrayOfArray resultRects, Int32Array maxIouIndexList, FloatArray maxIouList, Int32Array confMat, FloatArray iouPerClass, ImageData maskImage, SizeArray minRectSizes) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateForConfMat__SWIG_5(swigCPtr, ImageData.getCPtr(image), DetRectArrayOfArray.getCPtr(gtRects), DetRectArrayOfArray.getCPtr(resultRects), Int32Array.getCPtr(maxIouIndexList), FloatArray.getCPtr(maxIouList), Int32Array.getCPtr(confMat), FloatArray.getCPtr(iouPerClass), ImageData.getCPtr(maskImage), SizeArray.getCPtr(minRectSizes));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Output arrays plus the mask image only.
  /// </summary>
  public Status EvaluateForConfMat(ImageData image, DetRectArrayOfArray gtRects, DetRectArrayOfArray resultRects, Int32Array maxIouIndexList, FloatArray maxIouList, Int32Array confMat, FloatArray iouPerClass, ImageData maskImage) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateForConfMat__SWIG_6(swigCPtr, ImageData.getCPtr(image), DetRectArrayOfArray.getCPtr(gtRects), DetRectArrayOfArray.getCPtr(resultRects), Int32Array.getCPtr(maxIouIndexList), FloatArray.getCPtr(maxIouList), Int32Array.getCPtr(confMat), FloatArray.getCPtr(iouPerClass), ImageData.getCPtr(maskImage));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Minimal confusion-matrix form: image, ground truth, results and the four output arrays.
  /// </summary>
  public Status EvaluateForConfMat(ImageData image, DetRectArrayOfArray gtRects, DetRectArrayOfArray resultRects, Int32Array maxIouIndexList, FloatArray maxIouList, Int32Array confMat, FloatArray iouPerClass) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateForConfMat__SWIG_7(swigCPtr, ImageData.getCPtr(image), DetRectArrayOfArray.getCPtr(gtRects), DetRectArrayOfArray.getCPtr(resultRects), Int32Array.getCPtr(maxIouIndexList), FloatArray.getCPtr(maxIouList), Int32Array.getCPtr(confMat), FloatArray.getCPtr(iouPerClass));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Batch counterpart of EvaluateForConfMat: images and masks are ImageArray, and ground truth and
  /// results are DetRectArrayOfArray. The same output arrays and threshold order apply.
  /// </summary>
  public Status EvaluateForConfMatWithBatch(ImageArray images, DetRectArrayOfArray gtRects, DetRectArrayOfArray resultRects, Int32Array maxIouIndexList, FloatArray maxIouList, Int32Array confMat, FloatArray iouPerClass, ImageArray maskImages, SizeArray minRectSizes, FloatArray clsProbThresholds, FloatArray clsUncertaintyThresholds, float iouThreshold, float confidenceThreshold, BoolArray minRectWorkANDCondition) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_0(swigCPtr, ImageArray.getCPtr(images), DetRectArrayOfArray.getCPtr(gtRects), DetRectArrayOfArray.getCPtr(resultRects), Int32Array.getCPtr(maxIouIndexList), FloatArray.getCPtr(maxIouList), Int32Array.getCPtr(confMat), FloatArray.getCPtr(iouPerClass), ImageArray.getCPtr(maskImages), SizeArray.getCPtr(minRectSizes), FloatArray.getCPtr(clsProbThresholds), FloatArray.getCPtr(clsUncertaintyThresholds), iouThreshold, confidenceThreshold, BoolArray.getCPtr(minRectWorkANDCondition));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Batch form without minRectWorkANDCondition.
  /// </summary>
  public Status EvaluateForConfMatWithBatch(ImageArray images, DetRectArrayOfArray gtRects, DetRectArrayOfArray resultRects, Int32Array maxIouIndexList, FloatArray maxIouList, Int32Array confMat, FloatArray iouPerClass, ImageArray maskImages, SizeArray minRectSizes, FloatArray clsProbThresholds, FloatArray clsUncertaintyThresholds, float iouThreshold, float confidenceThreshold) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_1(swigCPtr, ImageArray.getCPtr(images), DetRectArrayOfArray.getCPtr(gtRects), DetRectArrayOfArray.getCPtr(resultRects), Int32Array.getCPtr(maxIouIndexList), FloatArray.getCPtr(maxIouList), Int32Array.getCPtr(confMat), FloatArray.getCPtr(iouPerClass), ImageArray.getCPtr(maskImages), SizeArray.getCPtr(minRectSizes), FloatArray.getCPtr(clsProbThresholds), FloatArray.getCPtr(clsUncertaintyThresholds), iouThreshold, confidenceThreshold);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Batch form with iouThreshold but no confidenceThreshold.
  /// </summary>
  public Status EvaluateForConfMatWithBatch(ImageArray images, DetRectArrayOfArray gtRects, DetRectArrayOfArray resultRects, Int32Array maxIouIndexList, FloatArray maxIouList, Int32Array confMat, FloatArray iouPerClass, ImageArray maskImages, SizeArray minRectSizes, FloatArray clsProbThresholds, FloatArray clsUncertaintyThresholds, float iouThreshold) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_2(swigCPtr, ImageArray.getCPtr(images), DetRectArrayOfArray.getCPtr(gtRects), DetRectArrayOfArray.getCPtr(resultRects), Int32Array.getCPtr(maxIouIndexList), FloatArray.getCPtr(maxIouList), Int32Array.getCPtr(confMat), FloatArray.getCPtr(iouPerClass), ImageArray.getCPtr(maskImages), SizeArray.getCPtr(minRectSizes), FloatArray.getCPtr(clsProbThresholds), FloatArray.getCPtr(clsUncertaintyThresholds), iouThreshold);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Batch form with no float thresholds.
  /// </summary>
  public Status EvaluateForConfMatWithBatch(ImageArray images, DetRectArrayOfArray gtRects, DetRectArrayOfArray resultRects, Int32Array maxIouIndexList, FloatArray maxIouList, Int32Array confMat, FloatArray iouPerClass, ImageArray maskImages, SizeArray minRectSizes, FloatArray clsProbThresholds, FloatArray clsUncertaintyThresholds) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_3(swigCPtr, ImageArray.getCPtr(images), DetRectArrayOfArray.getCPtr(gtRects), DetRectArrayOfArray.getCPtr(resultRects), Int32Array.getCPtr(maxIouIndexList), FloatArray.getCPtr(maxIouList), Int32Array.getCPtr(confMat), FloatArray.getCPtr(iouPerClass), ImageArray.getCPtr(maskImages), SizeArray.getCPtr(minRectSizes), FloatArray.getCPtr(clsProbThresholds), FloatArray.getCPtr(clsUncertaintyThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Batch form dropping clsUncertaintyThresholds.
  /// </summary>
  public Status EvaluateForConfMatWithBatch(ImageArray images, DetRectArrayOfArray gtRects, DetRectArrayOfArray resultRects, Int32Array maxIouIndexList, FloatArray maxIouList, Int32Array confMat, FloatArray iouPerClass, ImageArray maskImages, SizeArray minRectSizes, FloatArray clsProbThresholds) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_4(swigCPtr, ImageArray.getCPtr(images), DetRectArrayOfArray.getCPtr(gtRects), DetRectArrayOfArray.getCPtr(resultRects), Int32Array.getCPtr(maxIouIndexList), FloatArray.getCPtr(maxIouList), Int32Array.getCPtr(confMat), FloatArray.getCPtr(iouPerClass), ImageArray.getCPtr(maskImages), SizeArray.getCPtr(minRectSizes), FloatArray.getCPtr(clsProbThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Batch form with masks and minimum rectangle sizes only.
  /// </summary>
  public Status EvaluateForConfMatWithBatch(ImageArray images, DetRectArrayOfArray gtRects, DetRectArrayOfArray resultRects, Int32Array maxIouIndexList, FloatArray maxIouList, Int32Array confMat, FloatArray iouPerClass, ImageArray maskImages, SizeArray minRectSizes) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_5(swigCPtr, ImageArray.getCPtr(images), DetRectArrayOfArray.getCPtr(gtRects), DetRectArrayOfArray.getCPtr(resultRects), Int32Array.getCPtr(maxIouIndexList), FloatArray.getCPtr(maxIouList), Int32Array.getCPtr(confMat), FloatArray.getCPtr(iouPerClass), ImageArray.getCPtr(maskImages), SizeArray.getCPtr(minRectSizes));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Batch form with output arrays and masks.
  /// </summary>
  public Status EvaluateForConfMatWithBatch(ImageArray images, DetRectArrayOfArray gtRects, DetRectArrayOfArray resultRects, Int32Array maxIouIndexList, FloatArray maxIouList, Int32Array confMat, FloatArray iouPerClass, ImageArray maskImages) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_6(swigCPtr, ImageArray.getCPtr(images), DetRectArrayOfArray.getCPtr(gtRects), DetRectArrayOfArray.getCPtr(resultRects), Int32Array.getCPtr(maxIouIndexList), FloatArray.getCPtr(maxIouList), Int32Array.getCPtr(confMat), FloatArray.getCPtr(iouPerClass), ImageArray.getCPtr(maskImages));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Minimal batch confusion-matrix call.
  /// </summary>
  public Status EvaluateForConfMatWithBatch(ImageArray images, DetRectArrayOfArray gtRects, DetRectArrayOfArray resultRects, Int32Array maxIouIndexList, FloatArray maxIouList, Int32Array confMat, FloatArray iouPerClass) {
    int ret = TalmeVo234PINVOKE.DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_7(swigCPtr, ImageArray.getCPtr(images), DetRectArrayOfArray.getCPtr(gtRects), DetRectArrayOfArray.getCPtr(resultRects), Int32Array.getCPtr(maxIouIndexList), FloatArray.getCPtr(maxIouList), Int32Array.getCPtr(confMat), FloatArray.getCPtr(iouPerClass));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Static, so it can be queried before any evaluator exists, for example to choose the batchSize
  /// argument for a constructor. The path is marshalled the same way as in the constructors.
  /// </summary>
  public static ulong GetMaxBatchSize(string networkPath, DeviceDescriptor devDesc, ulong height, ulong width, ulong channel) {
    // The result is returned as the native ulong with no conversion; it is returned only if the
    // pending exception check passes.
    ulong ret = TalmeVo234PINVOKE.DetectionEvaluator_GetMaxBatchSize(new TalmeVo234PINVOKE.SWIGWStringMarshal(networkPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), height, width, channel);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Static query taking only the network path and device, with the same marshalling and pending
  /// exception check as GetMaxBatchSize.
  /// </summary>
  public static ulong GetMaxNetworkSize(string networkPath, DeviceDescriptor devDesc) {
    ulong ret = TalmeVo234PINVOKE.DetectionEvaluator_GetMaxNetworkSize(new TalmeVo234PINVOKE.SWIGWStringMarshal(networkPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Plain forwarding getter on the stored handle; like the other getters below, no pending
  /// exception check follows the native call.
  /// </summary>
  public ulong GetClassTotalNum() {
    return TalmeVo234PINVOKE.DetectionEvaluator_GetClassTotalNum(swigCPtr);
  }

  /// <summary>
  /// Returns the label for class index i; the index is passed through unchecked, so valid values
  /// depend on GetClassTotalNum and the native side.
  /// </summary>
  public string GetClassLabelName(ulong i) {
    // PtrToStringAnsi copies the native characters into a new managed string and returns null if
    // the pointer is zero; the native buffer itself is not released here.
    return Marshal.PtrToStringAnsi(TalmeVo234PINVOKE.DetectionEvaluator_GetClassLabelName(swigCPtr, i));
  }

  /// <summary>
  /// Wraps the returned pointer in a new DeviceDescriptor with the ownership flag set to true, the
  /// same way this class's constructors wrap their own pointer, so each call yields a separate
  /// wrapper.
  /// </summary>
  public DeviceDescriptor GetDeviceDescriptor() {
    return new DeviceDescriptor(TalmeVo234PINVOKE.DetectionEvaluator_GetDeviceDescriptor(swigCPtr), true);
  }

  /// <summary>
  /// Forwards directly and returns the native value unchanged.
  /// </summary>
  public ulong GetDeviceId() {
    return TalmeVo234PINVOKE.DetectionEvaluator_GetDeviceId(swigCPtr);
  }

  /// <summary>
  /// The native int is cast to DeviceKind without checking that it names a member.
  /// </summary>
  public DeviceKind GetDeviceKind() {
    return (DeviceKind)TalmeVo234PINVOKE.DetectionEvaluator_GetDeviceKind(swigCPtr);
  }

  /// <summary>
  /// Reads the status stored on the native side, which can differ from the Status returned by the
  /// last Evaluate call; the int is cast without validation.
  /// </summary>
  public Status GetStatus() {
    return (Status)TalmeVo234PINVOKE.DetectionEvaluator_GetStatus(swigCPtr);
  }

  /// <summary>
  /// Network input height as reported by the native evaluator, not the value passed to a
  /// constructor.
  /// </summary>
  public ulong GetNetworkH() {
    return TalmeVo234PINVOKE.DetectionEvaluator_GetNetworkH(swigCPtr);
  }

  /// <summary>
  /// Network input width from the native evaluator.
  /// </summary>
  public ulong GetNetworkW() {
    return TalmeVo234PINVOKE.DetectionEvaluator_GetNetworkW(swigCPtr);
  }

  /// <summary>
  /// Network input channel count from the native evaluator.
  /// </summary>
  public ulong GetNetworkC() {
    return TalmeVo234PINVOKE.DetectionEvaluator_GetNetworkC(swigCPtr);
  }

  /// <summary>
  /// Batch size reported by the native side; compare it with GetMaxBatchSize when sizing image
  /// arrays.
  /// </summary>
  public ulong GetBatchSize() {
    return TalmeVo234PINVOKE.DetectionEvaluator_GetBatchSize(swigCPtr);
  }

  /// <summary>
  /// The native int is cast back to InputDataType, the reverse of the (int) cast in the
  /// constructors.
  /// </summary>
  public InputDataType GetDataType() {
    return (InputDataType)TalmeVo234PINVOKE.DetectionEvaluator_GetDataType(swigCPtr);
  }

  /// <summary>
  /// Only forwards to the native destroy entry and returns its status; it leaves swigCPtr and
  /// swigCMemOwn unchanged, so Dispose still runs its own delete on the same pointer afterwards.
  /// </summary>
  public Status Destroy() {
    return (Status)TalmeVo234PINVOKE.DetectionEvaluator_Destroy(swigCPtr);
  }

}

}
