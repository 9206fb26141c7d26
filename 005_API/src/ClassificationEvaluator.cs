/*
 * Wraps a native classification evaluator in a managed class. Each public constructor creates the
 * native object through TalmeVo234PINVOKE, and the pointer it returns is held in swigCPtr and
 * passed as the first argument of every instance call. Evaluate and EvaluateWithBatch hand image
 * and array wrappers to native code, which writes results back through ref parameters or through
 * the passed arrays, and each returns the native int as a Status. After most native calls, a
 * pending exception recorded on the native side is rethrown in managed code. Dispose or the
 * finalizer deletes the native object at most once, and only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace TalmeVo {

/// <summary>
/// Implements IDisposable so callers can release the native object when they choose; the finalizer
/// is a fallback that runs the same Dispose path.
/// </summary>
public class ClassificationEvaluator : IDisposable {
  /// <summary>
  /// True when this wrapper must delete the native object on Dispose. The public constructors set
  /// it to true, while the internal constructor takes it from the caller, so a wrapper around a
  /// pointer owned elsewhere can pass false and Dispose will only clear its handle.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Native pointer paired with this wrapper; HandleRef keeps the wrapper reachable until a native
  /// call that receives it returns, so the finalizer cannot run during that call. Dispose resets it
  /// to a zero handle.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// Adopts an existing native pointer without checking it; every public constructor chains here
  /// with ownership true once the native constructor has returned.
  /// </summary>
  internal ClassificationEvaluator(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Gives other wrappers the pointer to pass to native code; a null wrapper maps to a zero handle,
  /// so passing null where a ClassificationEvaluator is expected sends native code a null pointer
  /// instead of throwing.
  /// </summary>
  internal static HandleRef getCPtr(ClassificationEvaluator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~ClassificationEvaluator() {
    Dispose();
  }

  /// <summary>
  /// Safe to call repeatedly: the first call with a nonzero handle deletes the native object if it
  /// is owned and then zeroes the handle, and later calls see the zero handle and only repeat
  /// SuppressFinalize. The lock serialises concurrent Dispose calls on the same instance.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // The ownership flag is cleared before the delete call, so if delete throws, a later
        // Dispose skips the delete and only zeroes the handle.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_ClassificationEvaluator(swigCPtr);
        }
        // Zeroed even when the object is not owned. Instance methods read swigCPtr without
        // checking it, so after Dispose they pass a zero handle to native code.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Reached on every path, including when the handle was already zero, so the finalizer never
      // runs after an explicit Dispose.
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Each public constructor calls its own native constructor with the arguments it was given, then
  /// chains to the internal constructor with ownership true. Within each group the overloads differ
  /// only in how many trailing arguments they pass, and this code does not decide what the native
  /// side uses for an omitted one. modelPath reaches native code through a SWIGWStringMarshal
  /// object whose swigCPtr is passed.
  /// </summary>
  public  ClassificationEvaluator(string modelPath, DeviceDescriptor devDesc, ulong batchSize, bool warmingup, bool isFixedNetworkSize, float temperature) : this(TalmeVo234PINVOKE.new_ClassificationEvaluator__SWIG_0(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), batchSize, warmingup, isFixedNetworkSize, temperature), true) {
    // The chained constructor has already stored the owned pointer when this check runs, so if it
    // throws, the partly built wrapper is left to its finalizer, which calls Dispose and deletes
    // the native object.
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public  ClassificationEvaluator(string modelPath, DeviceDescriptor devDesc, ulong batchSize, bool warmingup, bool isFixedNetworkSize) : this(TalmeVo234PINVOKE.new_ClassificationEvaluator__SWIG_1(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), batchSize, warmingup, isFixedNetworkSize), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A call with (path, dev, 8, true) binds here, while (path, dev, 8, 8) binds to the overload
  /// that takes networkH and networkW, because the fourth argument's type decides between them.
  /// </summary>
  public  ClassificationEvaluator(string modelPath, DeviceDescriptor devDesc, ulong batchSize, bool warmingup) : this(TalmeVo234PINVOKE.new_ClassificationEvaluator__SWIG_2(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), batchSize, warmingup), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A three-argument call such as (path, dev, 224) binds here, so 224 is the batch size; the
  /// network-size group needs at least a height and a width.
  /// </summary>
  public  ClassificationEvaluator(string modelPath, DeviceDescriptor devDesc, ulong batchSize) : this(TalmeVo234PINVOKE.new_ClassificationEvaluator__SWIG_3(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), batchSize), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public  ClassificationEvaluator(string modelPath, DeviceDescriptor devDesc) : this(TalmeVo234PINVOKE.new_ClassificationEvaluator__SWIG_4(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc)), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The second group adds networkH, networkW, networkC, dataType and multiImgCount. dataType is
  /// passed as its int value, so the native side receives the enum's underlying number. Each
  /// following overload drops one trailing argument, down to the one that takes only networkH and
  /// networkW.
  /// </summary>
  public  ClassificationEvaluator(string modelPath, DeviceDescriptor devDesc, ulong networkH, ulong networkW, ulong networkC, ulong batchSize, InputDataType dataType, ulong multiImgCount, bool warmingup, bool isFixedNetworkSize, float temperature) : this(TalmeVo234PINVOKE.new_ClassificationEvaluator__SWIG_5(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), networkH, networkW, networkC, batchSize, (int)dataType, multiImgCount, warmingup, isFixedNetworkSize, temperature), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public  ClassificationEvaluator(string modelPath, DeviceDescriptor devDesc, ulong networkH, ulong networkW, ulong networkC, ulong batchSize, InputDataType dataType, ulong multiImgCount, bool warmingup, bool isFixedNetworkSize) : this(TalmeVo234PINVOKE.new_ClassificationEvaluator__SWIG_6(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), networkH, networkW, networkC, batchSize, (int)dataType, multiImgCount, warmingup, isFixedNetworkSize), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public  ClassificationEvaluator(string modelPath, DeviceDescriptor devDesc, ulong networkH, ulong networkW, ulong networkC, ulong batchSize, InputDataType dataType, ulong multiImgCount, bool warmingup) : this(TalmeVo234PINVOKE.new_ClassificationEvaluator__SWIG_7(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), networkH, networkW, networkC, batchSize, (int)dataType, multiImgCount, warmingup), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public  ClassificationEvaluator(string modelPath, DeviceDescriptor devDesc, ulong networkH, ulong networkW, ulong networkC, ulong batchSize, InputDataType dataType, ulong multiImgCount) : this(TalmeVo234PINVOKE.new_ClassificationEvaluator__SWIG_8(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), networkH, networkW, networkC, batchSize, (int)dataType, multiImgCount), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public  ClassificationEvaluator(string modelPath, DeviceDescriptor devDesc, ulong networkH, ulong networkW, ulong networkC, ulong batchSize, InputDataType dataType) : this(TalmeVo234PINVOKE.new_ClassificationEvaluator__SWIG_9(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), networkH, networkW, networkC, batchSize, (int)dataType), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public  ClassificationEvaluator(string modelPath, DeviceDescriptor devDesc, ulong networkH, ulong networkW, ulong networkC, ulong batchSize) : this(TalmeVo234PINVOKE.new_ClassificationEvaluator__SWIG_10(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), networkH, networkW, networkC, batchSize), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public  ClassificationEvaluator(string modelPath, DeviceDescriptor devDesc, ulong networkH, ulong networkW, ulong networkC) : this(TalmeVo234PINVOKE.new_ClassificationEvaluator__SWIG_11(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), networkH, networkW, networkC), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public  ClassificationEvaluator(string modelPath, DeviceDescriptor devDesc, ulong networkH, ulong networkW) : this(TalmeVo234PINVOKE.new_ClassificationEvaluator__SWIG_12(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), networkH, networkW), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the native int as a Status without checking it, so a failed evaluation arrives as a
  /// Status value rather than an exception unless the native side also set a pending exception.
  /// resultClass is a ref so native code can write the chosen class into the caller's variable, and
  /// C# requires that variable to be assigned before the call.
  /// </summary>
  public Status Evaluate(ImageData image, ref long resultClass, FloatArray probThresholds, ImageData maskImage) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_Evaluate__SWIG_0(swigCPtr, ImageData.getCPtr(image), ref resultClass, FloatArray.getCPtr(probThresholds), ImageData.getCPtr(maskImage));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Omits maskImage by calling a different native entry point rather than by passing a null mask.
  /// </summary>
  public Status Evaluate(ImageData image, ref long resultClass, FloatArray probThresholds) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_Evaluate__SWIG_1(swigCPtr, ImageData.getCPtr(image), ref resultClass, FloatArray.getCPtr(probThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ref long resultClass) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_Evaluate__SWIG_2(swigCPtr, ImageData.getCPtr(image), ref resultClass);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Extended form: resultProbMap is passed as a pointer through FloatArray.getCPtr, so the caller
  /// supplies the array object, while resultUncertainty is written back through ref like
  /// resultClass. The three overloads after it drop maskImage, then uncertaintyThresholds, then
  /// probThresholds from the end.
  /// </summary>
  public Status Evaluate(ImageData image, ref long resultClass, FloatArray resultProbMap, ref float resultUncertainty, FloatArray probThresholds, FloatArray uncertaintyThresholds, ImageData maskImage) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_Evaluate__SWIG_3(swigCPtr, ImageData.getCPtr(image), ref resultClass, FloatArray.getCPtr(resultProbMap), ref resultUncertainty, FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds), ImageData.getCPtr(maskImage));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ref long resultClass, FloatArray resultProbMap, ref float resultUncertainty, FloatArray probThresholds, FloatArray uncertaintyThresholds) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_Evaluate__SWIG_4(swigCPtr, ImageData.getCPtr(image), ref resultClass, FloatArray.getCPtr(resultProbMap), ref resultUncertainty, FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ref long resultClass, FloatArray resultProbMap, ref float resultUncertainty, FloatArray probThresholds) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_Evaluate__SWIG_5(swigCPtr, ImageData.getCPtr(image), ref resultClass, FloatArray.getCPtr(resultProbMap), ref resultUncertainty, FloatArray.getCPtr(probThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ref long resultClass, FloatArray resultProbMap, ref float resultUncertainty) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_Evaluate__SWIG_6(swigCPtr, ImageData.getCPtr(image), ref resultClass, FloatArray.getCPtr(resultProbMap), ref resultUncertainty);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Adds debugProbMap, an ImageData placed before the thresholds. The overloads that follow, down
  /// to the one ending in debugProbMap, drop maskImage, uncertaintyThresholds and probThresholds in
  /// that order, as in the group above.
  /// </summary>
  public Status Evaluate(ImageData image, ref long resultClass, FloatArray resultProbMap, ref float resultUncertainty, ImageData debugProbMap, FloatArray probThresholds, FloatArray uncertaintyThresholds, ImageData maskImage) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_Evaluate__SWIG_7(swigCPtr, ImageData.getCPtr(image), ref resultClass, FloatArray.getCPtr(resultProbMap), ref resultUncertainty, ImageData.getCPtr(debugProbMap), FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds), ImageData.getCPtr(maskImage));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ref long resultClass, FloatArray resultProbMap, ref float resultUncertainty, ImageData debugProbMap, FloatArray probThresholds, FloatArray uncertaintyThresholds) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_Evaluate__SWIG_8(swigCPtr, ImageData.getCPtr(image), ref resultClass, FloatArray.getCPtr(resultProbMap), ref resultUncertainty, ImageData.getCPtr(debugProbMap), FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ref long resultClass, FloatArray resultProbMap, ref float resultUncertainty, ImageData debugProbMap, FloatArray probThresholds) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_Evaluate__SWIG_9(swigCPtr, ImageData.getCPtr(image), ref resultClass, FloatArray.getCPtr(resultProbMap), ref resultUncertainty, ImageData.getCPtr(debugProbMap), FloatArray.getCPtr(probThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ref long resultClass, FloatArray resultProbMap, ref float resultUncertainty, ImageData debugProbMap) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_Evaluate__SWIG_10(swigCPtr, ImageData.getCPtr(image), ref resultClass, FloatArray.getCPtr(resultProbMap), ref resultUncertainty, ImageData.getCPtr(debugProbMap));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Static, so it needs no evaluator instance and creates or owns no native object here. The
  /// network path is passed the same way as in the constructors, and the result is a ulong, the
  /// same type as the batchSize constructor argument.
  /// </summary>
  public static ulong GetMaxBatchSize(string networkPath, DeviceDescriptor devDesc, ulong height, ulong width, ulong channel) {
    ulong ret = TalmeVo234PINVOKE.ClassificationEvaluator_GetMaxBatchSize(new TalmeVo234PINVOKE.SWIGWStringMarshal(networkPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc), height, width, channel);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Static like GetMaxBatchSize but takes no image dimensions; it returns the native ulong
  /// unchanged once the pending-exception check passes.
  /// </summary>
  public static ulong GetMaxNetworkSize(string networkPath, DeviceDescriptor devDesc) {
    ulong ret = TalmeVo234PINVOKE.ClassificationEvaluator_GetMaxNetworkSize(new TalmeVo234PINVOKE.SWIGWStringMarshal(networkPath).swigCPtr, DeviceDescriptor.getCPtr(devDesc));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Batch counterpart of Evaluate: images and maskImages are ImageArray wrappers, and classes come
  /// back in an Int32Array instead of a ref long, so classes are 32-bit in the batch path and
  /// 64-bit in the single-image path. The overloads drop trailing arguments in the same pattern as
  /// Evaluate.
  /// </summary>
  public Status EvaluateWithBatch(ImageArray images, Int32Array resultClasses, FloatArray probThresholds, ImageArray maskImages) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_EvaluateWithBatch__SWIG_0(swigCPtr, ImageArray.getCPtr(images), Int32Array.getCPtr(resultClasses), FloatArray.getCPtr(probThresholds), ImageArray.getCPtr(maskImages));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status EvaluateWithBatch(ImageArray images, Int32Array resultClasses, FloatArray probThresholds) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_EvaluateWithBatch__SWIG_1(swigCPtr, ImageArray.getCPtr(images), Int32Array.getCPtr(resultClasses), FloatArray.getCPtr(probThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status EvaluateWithBatch(ImageArray images, Int32Array resultClasses) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_EvaluateWithBatch__SWIG_2(swigCPtr, ImageArray.getCPtr(images), Int32Array.getCPtr(resultClasses));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// resultUncertainties is a FloatArray here, where the single-image form uses a ref float.
  /// </summary>
  public Status EvaluateWithBatch(ImageArray images, Int32Array resultClasses, FloatArray resultProbMaps, FloatArray resultUncertainties, FloatArray probThresholds, FloatArray uncertaintyThresholds, ImageArray maskImages) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_EvaluateWithBatch__SWIG_3(swigCPtr, ImageArray.getCPtr(images), Int32Array.getCPtr(resultClasses), FloatArray.getCPtr(resultProbMaps), FloatArray.getCPtr(resultUncertainties), FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds), ImageArray.getCPtr(maskImages));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status EvaluateWithBatch(ImageArray images, Int32Array resultClasses, FloatArray resultProbMaps, FloatArray resultUncertainties, FloatArray probThresholds, FloatArray uncertaintyThresholds) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_EvaluateWithBatch__SWIG_4(swigCPtr, ImageArray.getCPtr(images), Int32Array.getCPtr(resultClasses), FloatArray.getCPtr(resultProbMaps), FloatArray.getCPtr(resultUncertainties), FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status EvaluateWithBatch(ImageArray images, Int32Array resultClasses, FloatArray resultProbMaps, FloatArray resultUncertainties, FloatArray probThresholds) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_EvaluateWithBatch__SWIG_5(swigCPtr, ImageArray.getCPtr(images), Int32Array.getCPtr(resultClasses), FloatArray.getCPtr(resultProbMaps), FloatArray.getCPtr(resultUncertainties), FloatArray.getCPtr(probThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status EvaluateWithBatch(ImageArray images, Int32Array resultClasses, FloatArray resultProbMaps, FloatArray resultUncertainties) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_EvaluateWithBatch__SWIG_6(swigCPtr, ImageArray.getCPtr(images), Int32Array.getCPtr(resultClasses), FloatArray.getCPtr(resultProbMaps), FloatArray.getCPtr(resultUncertainties));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// debugProbMaps is an ImageArray, the batch form of the single debugProbMap image.
  /// </summary>
  public Status EvaluateWithBatch(ImageArray images, Int32Array resultClasses, FloatArray resultProbMaps, FloatArray resultUncertainties, ImageArray debugProbMaps, FloatArray probThresholds, FloatArray uncertaintyThresholds, ImageArray maskImages) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_EvaluateWithBatch__SWIG_7(swigCPtr, ImageArray.getCPtr(images), Int32Array.getCPtr(resultClasses), FloatArray.getCPtr(resultProbMaps), FloatArray.getCPtr(resultUncertainties), ImageArray.getCPtr(debugProbMaps), FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds), ImageArray.getCPtr(maskImages));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status EvaluateWithBatch(ImageArray images, Int32Array resultClasses, FloatArray resultProbMaps, FloatArray resultUncertainties, ImageArray debugProbMaps, FloatArray probThresholds, FloatArray uncertaintyThresholds) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_EvaluateWithBatch__SWIG_8(swigCPtr, ImageArray.getCPtr(images), Int32Array.getCPtr(resultClasses), FloatArray.getCPtr(resultProbMaps), FloatArray.getCPtr(resultUncertainties), ImageArray.getCPtr(debugProbMaps), FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status EvaluateWithBatch(ImageArray images, Int32Array resultClasses, FloatArray resultProbMaps, FloatArray resultUncertainties, ImageArray debugProbMaps, FloatArray probThresholds) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_EvaluateWithBatch__SWIG_9(swigCPtr, ImageArray.getCPtr(images), Int32Array.getCPtr(resultClasses), FloatArray.getCPtr(resultProbMaps), FloatArray.getCPtr(resultUncertainties), ImageArray.getCPtr(debugProbMaps), FloatArray.getCPtr(probThresholds));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status EvaluateWithBatch(ImageArray images, Int32Array resultClasses, FloatArray resultProbMaps, FloatArray resultUncertainties, ImageArray debugProbMaps) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_EvaluateWithBatch__SWIG_10(swigCPtr, ImageArray.getCPtr(images), Int32Array.getCPtr(resultClasses), FloatArray.getCPtr(resultProbMaps), FloatArray.getCPtr(resultUncertainties), ImageArray.getCPtr(debugProbMaps));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Unlike the other batch overloads, this one returns no classes. targetNodeName is marshalled
  /// like a path string and sent with resultFeatureMaps to its own entry point, and overload
  /// resolution tells it apart by its string second parameter.
  /// </summary>
  public Status EvaluateWithBatch(ImageArray images, string targetNodeName, FloatArray resultFeatureMaps) {
    int ret = TalmeVo234PINVOKE.ClassificationEvaluator_EvaluateWithBatch__SWIG_11(swigCPtr, ImageArray.getCPtr(images), new TalmeVo234PINVOKE.SWIGWStringMarshal(targetNodeName).swigCPtr, FloatArray.getCPtr(resultFeatureMaps));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// The accessors from here on call native code without the pending-exception check used above, so
  /// their native return values are passed back as they are.
  /// </summary>
  public ulong GetClassTotalNum() {
    return TalmeVo234PINVOKE.ClassificationEvaluator_GetClassTotalNum(swigCPtr);
  }

  /// <summary>
  /// Marshal.PtrToStringAnsi copies the native ANSI string into a new managed string and returns
  /// null when native code returns a zero pointer. i is not compared with GetClassTotalNum here.
  /// </summary>
  public string GetClassLabelName(ulong i) {
    return Marshal.PtrToStringAnsi(TalmeVo234PINVOKE.ClassificationEvaluator_GetClassLabelName(swigCPtr, i));
  }

  /// <summary>
  /// Wraps the returned pointer with its ownership flag set to true, and each call creates a new
  /// DeviceDescriptor wrapper.
  /// </summary>
  public DeviceDescriptor GetDeviceDescriptor() {
    return new DeviceDescriptor(TalmeVo234PINVOKE.ClassificationEvaluator_GetDeviceDescriptor(swigCPtr), true);
  }

  public ulong GetDeviceId() {
    return TalmeVo234PINVOKE.ClassificationEvaluator_GetDeviceId(swigCPtr);
  }

  /// <summary>
  /// The native int is cast to DeviceKind without a range check, so an int with no named member
  /// still yields a DeviceKind value.
  /// </summary>
  public DeviceKind GetDeviceKind() {
    return (DeviceKind)TalmeVo234PINVOKE.ClassificationEvaluator_GetDeviceKind(swigCPtr);
  }

  /// <summary>
  /// As with the other casts here, an unrecognised int becomes an unnamed Status value rather than
  /// an exception.
  /// </summary>
  public Status GetStatus() {
    return (Status)TalmeVo234PINVOKE.ClassificationEvaluator_GetStatus(swigCPtr);
  }

  /// <summary>
  /// GetNetworkH, GetNetworkW and GetNetworkC each return one native ulong through a separate call,
  /// so reading all three takes three native calls.
  /// </summary>
  public ulong GetNetworkH() {
    return TalmeVo234PINVOKE.ClassificationEvaluator_GetNetworkH(swigCPtr);
  }

  public ulong GetNetworkW() {
    return TalmeVo234PINVOKE.ClassificationEvaluator_GetNetworkW(swigCPtr);
  }

  public ulong GetNetworkC() {
    return TalmeVo234PINVOKE.ClassificationEvaluator_GetNetworkC(swigCPtr);
  }

  /// <summary>
  /// Returns the native batch size as a ulong, the same type as the batchSize constructor argument.
  /// </summary>
  public ulong GetBatchSize() {
    return TalmeVo234PINVOKE.ClassificationEvaluator_GetBatchSize(swigCPtr);
  }

  public ulong GetMultiImageCount() {
    return TalmeVo234PINVOKE.ClassificationEvaluator_GetMultiImageCount(swigCPtr);
  }

  /// <summary>
  /// Reverses the int cast used in the constructors: the native int is cast back to InputDataType.
  /// </summary>
  public InputDataType GetDataType() {
    return (InputDataType)TalmeVo234PINVOKE.ClassificationEvaluator_GetDataType(swigCPtr);
  }

  /// <summary>
  /// Calls the native destroy routine but leaves swigCPtr and swigCMemOwn unchanged, so Dispose or
  /// the finalizer later still calls delete_ClassificationEvaluator on the same pointer, and
  /// instance methods keep passing it.
  /// </summary>
  public Status Destroy() {
    return (Status)TalmeVo234PINVOKE.ClassificationEvaluator_Destroy(swigCPtr);
  }

}

}
