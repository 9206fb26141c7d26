/*
 * Builds the native training settings object that DetectionTrainer's constructor receives by
 * handle. A constructor packs class count, ratios, epochs, network input size, anchors,
 * augmentation and model choices into one native config, and SetClassName then names classes by
 * index. Each constructor overload maps to its own native entry point. After each native
 * constructor runs, any exception the native side recorded is rethrown in managed code. The
 * wrapper owns the native config and frees it on Dispose or finalization, while _GetInternal and
 * _resetInternal expose or replace the raw pointer beneath it.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class DetectionTrainConfig : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True means this wrapper must delete the native config. The internal constructor lets code in
  /// this namespace create a non-owning wrapper, which Dispose then only detaches.
  /// </summary>
  protected bool swigCMemOwn;

  internal DetectionTrainConfig(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so a missing config reaches native code as a zero
  /// pointer instead of throwing here.
  /// </summary>
  internal static HandleRef getCPtr(DetectionTrainConfig obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization; it reuses the
  /// same release path.
  /// </summary>
  ~DetectionTrainConfig() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock keeps two concurrent Dispose calls from both seeing a non-zero handle and deleting
    // together.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_DetectionTrainConfig(swigCPtr);
        }
        // The handle is zeroed whether or not the object was owned, which makes every later
        // Dispose do nothing.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Calls a separate parameterless native constructor, so every setting takes whatever value the
  /// native side chooses.
  /// </summary>
  public DetectionTrainConfig() : this(TalmeVo234PINVOKE.new_DetectionTrainConfig__SWIG_0(), true) {
  }

  /// <summary>
  /// Each shorter overload below drops the trailing argument and calls a different native
  /// constructor. For example, the nine-argument form ending at anchors calls __SWIG_9, and
  /// augmentation, data type, image count, depth, model type, selection count, minimum epoch and
  /// patience are not passed at all. Enum arguments cross as int, and array or config arguments
  /// cross as their native handles, with a null one becoming a zero pointer.
  /// </summary>
  public DetectionTrainConfig(int numberOfClasses, int validationRatio, int epochs, int modelCapacity, Int32Array dataRatio, int networkH, int networkW, int networkC, FloatArray anchors, AugmentationConfig augmentationConfig, InputDataType inputDataType, int multiImgCount, DepthType imageDepth, ModelType detectionModelType, int numModelSelection, float minimumEpoch, long patience) : this(TalmeVo234PINVOKE.new_DetectionTrainConfig__SWIG_1(numberOfClasses, validationRatio, epochs, modelCapacity, Int32Array.getCPtr(dataRatio), networkH, networkW, networkC, FloatArray.getCPtr(anchors), AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType, multiImgCount, (int)imageDepth, (int)detectionModelType, numModelSelection, minimumEpoch, patience), true) {
    // The native constructor has already run through the this(...) chain and the wrapper already
    // holds the pointer as owner. Only after that is a pending exception recorded by native code
    // thrown here.
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public DetectionTrainConfig(int numberOfClasses, int validationRatio, int epochs, int modelCapacity, Int32Array dataRatio, int networkH, int networkW, int networkC, FloatArray anchors, AugmentationConfig augmentationConfig, InputDataType inputDataType, int multiImgCount, DepthType imageDepth, ModelType detectionModelType, int numModelSelection, float minimumEpoch) : this(TalmeVo234PINVOKE.new_DetectionTrainConfig__SWIG_2(numberOfClasses, validationRatio, epochs, modelCapacity, Int32Array.getCPtr(dataRatio), networkH, networkW, networkC, FloatArray.getCPtr(anchors), AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType, multiImgCount, (int)imageDepth, (int)detectionModelType, numModelSelection, minimumEpoch), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public DetectionTrainConfig(int numberOfClasses, int validationRatio, int epochs, int modelCapacity, Int32Array dataRatio, int networkH, int networkW, int networkC, FloatArray anchors, AugmentationConfig augmentationConfig, InputDataType inputDataType, int multiImgCount, DepthType imageDepth, ModelType detectionModelType, int numModelSelection) : this(TalmeVo234PINVOKE.new_DetectionTrainConfig__SWIG_3(numberOfClasses, validationRatio, epochs, modelCapacity, Int32Array.getCPtr(dataRatio), networkH, networkW, networkC, FloatArray.getCPtr(anchors), AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType, multiImgCount, (int)imageDepth, (int)detectionModelType, numModelSelection), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public DetectionTrainConfig(int numberOfClasses, int validationRatio, int epochs, int modelCapacity, Int32Array dataRatio, int networkH, int networkW, int networkC, FloatArray anchors, AugmentationConfig augmentationConfig, InputDataType inputDataType, int multiImgCount, DepthType imageDepth, ModelType detectionModelType) : this(TalmeVo234PINVOKE.new_DetectionTrainConfig__SWIG_4(numberOfClasses, validationRatio, epochs, modelCapacity, Int32Array.getCPtr(dataRatio), networkH, networkW, networkC, FloatArray.getCPtr(anchors), AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType, multiImgCount, (int)imageDepth, (int)detectionModelType), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public DetectionTrainConfig(int numberOfClasses, int validationRatio, int epochs, int modelCapacity, Int32Array dataRatio, int networkH, int networkW, int networkC, FloatArray anchors, AugmentationConfig augmentationConfig, InputDataType inputDataType, int multiImgCount, DepthType imageDepth) : this(TalmeVo234PINVOKE.new_DetectionTrainConfig__SWIG_5(numberOfClasses, validationRatio, epochs, modelCapacity, Int32Array.getCPtr(dataRatio), networkH, networkW, networkC, FloatArray.getCPtr(anchors), AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType, multiImgCount, (int)imageDepth), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public DetectionTrainConfig(int numberOfClasses, int validationRatio, int epochs, int modelCapacity, Int32Array dataRatio, int networkH, int networkW, int networkC, FloatArray anchors, AugmentationConfig augmentationConfig, InputDataType inputDataType, int multiImgCount) : this(TalmeVo234PINVOKE.new_DetectionTrainConfig__SWIG_6(numberOfClasses, validationRatio, epochs, modelCapacity, Int32Array.getCPtr(dataRatio), networkH, networkW, networkC, FloatArray.getCPtr(anchors), AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType, multiImgCount), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public DetectionTrainConfig(int numberOfClasses, int validationRatio, int epochs, int modelCapacity, Int32Array dataRatio, int networkH, int networkW, int networkC, FloatArray anchors, AugmentationConfig augmentationConfig, InputDataType inputDataType) : this(TalmeVo234PINVOKE.new_DetectionTrainConfig__SWIG_7(numberOfClasses, validationRatio, epochs, modelCapacity, Int32Array.getCPtr(dataRatio), networkH, networkW, networkC, FloatArray.getCPtr(anchors), AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public DetectionTrainConfig(int numberOfClasses, int validationRatio, int epochs, int modelCapacity, Int32Array dataRatio, int networkH, int networkW, int networkC, FloatArray anchors, AugmentationConfig augmentationConfig) : this(TalmeVo234PINVOKE.new_DetectionTrainConfig__SWIG_8(numberOfClasses, validationRatio, epochs, modelCapacity, Int32Array.getCPtr(dataRatio), networkH, networkW, networkC, FloatArray.getCPtr(anchors), AugmentationConfig.getCPtr(augmentationConfig)), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public DetectionTrainConfig(int numberOfClasses, int validationRatio, int epochs, int modelCapacity, Int32Array dataRatio, int networkH, int networkW, int networkC, FloatArray anchors) : this(TalmeVo234PINVOKE.new_DetectionTrainConfig__SWIG_9(numberOfClasses, validationRatio, epochs, modelCapacity, Int32Array.getCPtr(dataRatio), networkH, networkW, networkC, FloatArray.getCPtr(anchors)), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null for a zero native pointer. Otherwise the void wrapper is created without
  /// ownership, so disposing it leaves the config's native object alone.
  /// </summary>
  public SWIGTYPE_p_void _GetInternal() {
    IntPtr cPtr = TalmeVo234PINVOKE.DetectionTrainConfig__GetInternal(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

  /// <summary>
  /// The class name is marshalled with SWIGStringMarshal, while the paths in DetectionTrainData and
  /// DetectionTrainer use SWIGWStringMarshal. The native integer result is cast to Status.
  /// </summary>
  public Status SetClassName(int classIdx, string className) {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainConfig_SetClassName(swigCPtr, classIdx, new TalmeVo234PINVOKE.SWIGStringMarshal(className).swigCPtr);
    return ret;
  }

  public Status GetStatus() {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainConfig_GetStatus(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Passes the raw pointer held by _new, or zero if _new is null, and returns the native result as
  /// a Status.
  /// </summary>
  public Status _resetInternal(SWIGTYPE_p_void _new) {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainConfig__resetInternal(swigCPtr, SWIGTYPE_p_void.getCPtr(_new));
    return ret;
  }

}

}
