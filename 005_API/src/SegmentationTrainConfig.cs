/*
 * Holds a native segmentation training configuration behind a disposable managed handle. It is
 * built either with native defaults or from explicit training parameters, and trailing parameters
 * can be left off. The native factory's pointer is adopted as owned, a recorded native error is
 * rethrown, and Dispose or the finalizer deletes the pointer once. After construction, class names
 * can be set by index, the status read, and the internal pointer fetched or replaced through
 * untyped void wrappers.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class SegmentationTrainConfig : IDisposable {
  /// <summary>
  /// Native config pointer, kept in a HandleRef so this wrapper stays reachable during native
  /// calls. It becomes a zero handle after Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Ownership flag, cleared before deletion so the native config is deleted at most once.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts a native pointer, and cMemoryOwn decides whether Dispose deletes it. The public
  /// constructors always pass true.
  /// </summary>
  internal SegmentationTrainConfig(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null config yields a zero handle, which is what native calls then receive.
  /// </summary>
  internal static HandleRef getCPtr(SegmentationTrainConfig obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs Dispose for configs that were never disposed explicitly.
  /// </summary>
  ~SegmentationTrainConfig() {
    Dispose();
  }

  public virtual void Dispose() {
    // The instance lock keeps concurrent Dispose calls from both passing the ownership test.
    lock(this) {
      // A zero handle means the config is already released, so repeated calls do nothing beyond
      // suppressing finalization.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_SegmentationTrainConfig(swigCPtr);
        }
        // Cleared even when not owned, so later calls pass a zero pointer instead of a stale one.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Builds the config with native defaults. Unlike the other constructors, it does not check for a
  /// recorded native error.
  /// </summary>
  public SegmentationTrainConfig() : this(TalmeVo234PINVOKE.new_SegmentationTrainConfig__SWIG_0(), true) {
  }

  /// <summary>
  /// Passes every setting in one call. Enums go across as int, dataRatio and augmentationConfig go
  /// as handles, and null becomes a zero pointer. Each shorter overload drops the last parameter
  /// and uses its own native factory, down to nine arguments ending at imageChannel.
  /// </summary>
  public SegmentationTrainConfig(int numberOfClasses, int validationRatio, int epochs, int modelCapacity, Int32Array dataRatio, int unlabeledRatio, int strideRatio, int patchSize, int imageChannel, AugmentationConfig augmentationConfig, InputDataType inputDataType, int multiImgCount, DepthType imageDepth, int numModelSelection, float minimumEpoch, long patience, ModelType segmentationModelType) : this(TalmeVo234PINVOKE.new_SegmentationTrainConfig__SWIG_1(numberOfClasses, validationRatio, epochs, modelCapacity, Int32Array.getCPtr(dataRatio), unlabeledRatio, strideRatio, patchSize, imageChannel, AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType, multiImgCount, (int)imageDepth, numModelSelection, minimumEpoch, patience, (int)segmentationModelType), true) {
    // A recorded native error is thrown here, after the chained constructor has already adopted
    // the returned pointer as owned.
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public SegmentationTrainConfig(int numberOfClasses, int validationRatio, int epochs, int modelCapacity, Int32Array dataRatio, int unlabeledRatio, int strideRatio, int patchSize, int imageChannel, AugmentationConfig augmentationConfig, InputDataType inputDataType, int multiImgCount, DepthType imageDepth, int numModelSelection, float minimumEpoch, long patience) : this(TalmeVo234PINVOKE.new_SegmentationTrainConfig__SWIG_2(numberOfClasses, validationRatio, epochs, modelCapacity, Int32Array.getCPtr(dataRatio), unlabeledRatio, strideRatio, patchSize, imageChannel, AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType, multiImgCount, (int)imageDepth, numModelSelection, minimumEpoch, patience), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public SegmentationTrainConfig(int numberOfClasses, int validationRatio, int epochs, int modelCapacity, Int32Array dataRatio, int unlabeledRatio, int strideRatio, int patchSize, int imageChannel, AugmentationConfig augmentationConfig, InputDataType inputDataType, int multiImgCount, DepthType imageDepth, int numModelSelection, float minimumEpoch) : this(TalmeVo234PINVOKE.new_SegmentationTrainConfig__SWIG_3(numberOfClasses, validationRatio, epochs, modelCapacity, Int32Array.getCPtr(dataRatio), unlabeledRatio, strideRatio, patchSize, imageChannel, AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType, multiImgCount, (int)imageDepth, numModelSelection, minimumEpoch), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public SegmentationTrainConfig(int numberOfClasses, int validationRatio, int epochs, int modelCapacity, Int32Array dataRatio, int unlabeledRatio, int strideRatio, int patchSize, int imageChannel, AugmentationConfig augmentationConfig, InputDataType inputDataType, int multiImgCount, DepthType imageDepth, int numModelSelection) : this(TalmeVo234PINVOKE.new_SegmentationTrainConfig__SWIG_4(numberOfClasses, validationRatio, epochs, modelCapacity, Int32Array.getCPtr(dataRatio), unlabeledRatio, strideRatio, patchSize, imageChannel, AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType, multiImgCount, (int)imageDepth, numModelSelection), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public SegmentationTrainConfig(int numberOfClasses, int validationRatio, int epochs, int modelCapacity, Int32Array dataRatio, int unlabeledRatio, int strideRatio, int patchSize, int imageChannel, AugmentationConfig augmentationConfig, InputDataType inputDataType, int multiImgCount, DepthType imageDepth) : this(TalmeVo234PINVOKE.new_SegmentationTrainConfig__SWIG_5(numberOfClasses, validationRatio, epochs, modelCapacity, Int32Array.getCPtr(dataRatio), unlabeledRatio, strideRatio, patchSize, imageChannel, AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType, multiImgCount, (int)imageDepth), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public SegmentationTrainConfig(int numberOfClasses, int validationRatio, int epochs, int modelCapacity, Int32Array dataRatio, int unlabeledRatio, int strideRatio, int patchSize, int imageChannel, AugmentationConfig augmentationConfig, InputDataType inputDataType, int multiImgCount) : this(TalmeVo234PINVOKE.new_SegmentationTrainConfig__SWIG_6(numberOfClasses, validationRatio, epochs, modelCapacity, Int32Array.getCPtr(dataRatio), unlabeledRatio, strideRatio, patchSize, imageChannel, AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType, multiImgCount), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public SegmentationTrainConfig(int numberOfClasses, int validationRatio, int epochs, int modelCapacity, Int32Array dataRatio, int unlabeledRatio, int strideRatio, int patchSize, int imageChannel, AugmentationConfig augmentationConfig, InputDataType inputDataType) : this(TalmeVo234PINVOKE.new_SegmentationTrainConfig__SWIG_7(numberOfClasses, validationRatio, epochs, modelCapacity, Int32Array.getCPtr(dataRatio), unlabeledRatio, strideRatio, patchSize, imageChannel, AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public SegmentationTrainConfig(int numberOfClasses, int validationRatio, int epochs, int modelCapacity, Int32Array dataRatio, int unlabeledRatio, int strideRatio, int patchSize, int imageChannel, AugmentationConfig augmentationConfig) : this(TalmeVo234PINVOKE.new_SegmentationTrainConfig__SWIG_8(numberOfClasses, validationRatio, epochs, modelCapacity, Int32Array.getCPtr(dataRatio), unlabeledRatio, strideRatio, patchSize, imageChannel, AugmentationConfig.getCPtr(augmentationConfig)), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public SegmentationTrainConfig(int numberOfClasses, int validationRatio, int epochs, int modelCapacity, Int32Array dataRatio, int unlabeledRatio, int strideRatio, int patchSize, int imageChannel) : this(TalmeVo234PINVOKE.new_SegmentationTrainConfig__SWIG_9(numberOfClasses, validationRatio, epochs, modelCapacity, Int32Array.getCPtr(dataRatio), unlabeledRatio, strideRatio, patchSize, imageChannel), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when the native side reports no internal object. Otherwise it returns a wrapper
  /// built with ownership false, so disposing that wrapper never frees what this config still
  /// holds.
  /// </summary>
  public SWIGTYPE_p_void _GetInternal() {
    IntPtr cPtr = TalmeVo234PINVOKE.SegmentationTrainConfig__GetInternal(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

  /// <summary>
  /// className goes through the narrow-string marshal helper, unlike the wide-string one the
  /// evaluator uses for paths. No pending-exception check follows, so failures show only in the
  /// returned Status.
  /// </summary>
  public Status SetClassName(int classIdx, string className) {
    return (Status)TalmeVo234PINVOKE.SegmentationTrainConfig_SetClassName(swigCPtr, classIdx, new TalmeVo234PINVOKE.SWIGStringMarshal(className).swigCPtr);
  }

  public Status GetStatus() {
    return (Status)TalmeVo234PINVOKE.SegmentationTrainConfig_GetStatus(swigCPtr);
  }

  /// <summary>
  /// Hands the native config the pointer held by _new, and a null _new passes a zero pointer.
  /// Nothing on the managed side changes who owns that pointer.
  /// </summary>
  public Status _resetInternal(SWIGTYPE_p_void _new) {
    return (Status)TalmeVo234PINVOKE.SegmentationTrainConfig__resetInternal(swigCPtr, SWIGTYPE_p_void.getCPtr(_new));
  }

}

}
