/*
 * Exposes a native record that describes a trained model through properties that each forward to a
 * native getter or setter on the held pointer, so every read sees current native state and nothing
 * is cached in managed memory. Scalar, string and enum values cross by value, while the config and
 * array members come back as non-owning wrappers around pointers from the native object. The
 * public constructor allocates and owns a native instance. Dispose or the finalizer releases it
 * once and then zeroes the handle.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class TrainedModelInfo : IDisposable {
  /// <summary>
  /// HandleRef keeps this wrapper reachable for the duration of each native call, so the finalizer
  /// cannot free the record mid-call.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must delete the native object; false for wrappers built over
  /// memory owned elsewhere.
  /// </summary>
  protected bool swigCMemOwn;

  internal TrainedModelInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets native calls accept a null wrapper by turning it into a zero handle, which the
  /// augmentationConfig setter relies on.
  /// </summary>
  internal static HandleRef getCPtr(TrainedModelInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TrainedModelInfo() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // The zero-handle check plus clearing swigCMemOwn before the native delete make repeated
      // calls, including the finalizer after an explicit Dispose, skip the delete.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_TrainedModelInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs even when the handle was already zero, so the finalizer is dropped after the first
      // Dispose.
      GC.SuppressFinalize(this);
    }
  }

  public AugmentationConfig augmentationConfig {
    set {
      // Hands the config over by pointer; a null value reaches the native setter as a zero
      // pointer.
      TalmeVo234PINVOKE.TrainedModelInfo_augmentationConfig_set(swigCPtr, AugmentationConfig.getCPtr(value));
    } 
    get {
      IntPtr cPtr = TalmeVo234PINVOKE.TrainedModelInfo_augmentationConfig_get(swigCPtr);
      // The returned wrapper does not own its pointer, so disposing it frees nothing; each get
      // builds a fresh wrapper, so two reads are not reference-equal.
      return (cPtr == IntPtr.Zero) ? null : new AugmentationConfig(cPtr, false);
    } 
  }

  /// <summary>
  /// Get-only; a zero pointer from native yields null rather than an empty array.
  /// </summary>
  public Int32Array dataRatio {
    get {
      IntPtr cPtr = TalmeVo234PINVOKE.TrainedModelInfo_dataRatio_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new Int32Array(cPtr, false);
    } 
  }

  /// <summary>
  /// Like the other array getters, each read wraps the current native pointer anew without taking
  /// ownership.
  /// </summary>
  public FloatArray epochForLossGraph {
    get {
      IntPtr cPtr = TalmeVo234PINVOKE.TrainedModelInfo_epochForLossGraph_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new FloatArray(cPtr, false);
    } 
  }

  public FloatArray lossForLossGraph {
    get {
      IntPtr cPtr = TalmeVo234PINVOKE.TrainedModelInfo_lossForLossGraph_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new FloatArray(cPtr, false);
    } 
  }

  public FloatArray anchors {
    get {
      IntPtr cPtr = TalmeVo234PINVOKE.TrainedModelInfo_anchors_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new FloatArray(cPtr, false);
    } 
  }

  /// <summary>
  /// The image count arrays use 64-bit elements, unlike the 32-bit elements of dataRatio.
  /// </summary>
  public Int64Array trainImgCounts {
    get {
      IntPtr cPtr = TalmeVo234PINVOKE.TrainedModelInfo_trainImgCounts_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new Int64Array(cPtr, false);
    } 
  }

  public Int64Array validationImgCounts {
    get {
      IntPtr cPtr = TalmeVo234PINVOKE.TrainedModelInfo_validationImgCounts_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new Int64Array(cPtr, false);
    } 
  }

  /// <summary>
  /// Float and ulong properties read and write straight through to native fields, and nothing is
  /// range-checked here.
  /// </summary>
  public float minimumEpoch {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_minimumEpoch_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_minimumEpoch_get(swigCPtr);
    } 
  }

  public float savedModelEpoch {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_savedModelEpoch_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_savedModelEpoch_get(swigCPtr);
    } 
  }

  public float minLoss {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_minLoss_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_minLoss_get(swigCPtr);
    } 
  }

  public float endEpoch {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_endEpoch_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_endEpoch_get(swigCPtr);
    } 
  }

  public ulong multiImgCount {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_multiImgCount_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_multiImgCount_get(swigCPtr);
    } 
  }

  public ulong numberOfClasses {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_numberOfClasses_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_numberOfClasses_get(swigCPtr);
    } 
  }

  public ulong networkHeight {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_networkHeight_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_networkHeight_get(swigCPtr);
    } 
  }

  public ulong networkWidth {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_networkWidth_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_networkWidth_get(swigCPtr);
    } 
  }

  public ulong networkChannel {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_networkChannel_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_networkChannel_get(swigCPtr);
    } 
  }

  public ulong validationRatio {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_validationRatio_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_validationRatio_get(swigCPtr);
    } 
  }

  public ulong epochs {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_epochs_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_epochs_get(swigCPtr);
    } 
  }

  public ulong modelCapacity {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_modelCapacity_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_modelCapacity_get(swigCPtr);
    } 
  }

  public ulong numModelSelection {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_numModelSelection_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_numModelSelection_get(swigCPtr);
    } 
  }

  public ulong strideRatio {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_strideRatio_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_strideRatio_get(swigCPtr);
    } 
  }

  public ulong unlabeledRatio {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_unlabeledRatio_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_unlabeledRatio_get(swigCPtr);
    } 
  }

  public ulong numTrainImage {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_numTrainImage_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_numTrainImage_get(swigCPtr);
    } 
  }

  public ulong numValidationImage {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_numValidationImage_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_numValidationImage_get(swigCPtr);
    } 
  }

  /// <summary>
  /// patience is the only signed scalar count in this class, so negative values can be stored.
  /// </summary>
  public long patience {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_patience_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_patience_get(swigCPtr);
    } 
  }

  /// <summary>
  /// Strings are marshaled on each get and set, so every read yields a new managed string.
  /// </summary>
  public string trainElapsedTime {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_trainElapsedTime_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_trainElapsedTime_get(swigCPtr);
    } 
  }

  public string modelSavedTime {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_modelSavedTime_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_modelSavedTime_get(swigCPtr);
    } 
  }

  public string modelVersion {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_modelVersion_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.TrainedModelInfo_modelVersion_get(swigCPtr);
    } 
  }

  public ModelType modelType {
    set {
      // Enum values cross as int, and the cast does not check range, so an undefined value passes
      // through unchanged in either direction.
      TalmeVo234PINVOKE.TrainedModelInfo_modelType_set(swigCPtr, (int)value);
    } 
    get {
      return (ModelType)TalmeVo234PINVOKE.TrainedModelInfo_modelType_get(swigCPtr);
    } 
  }

  public InputDataType inputDataType {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_inputDataType_set(swigCPtr, (int)value);
    } 
    get {
      return (InputDataType)TalmeVo234PINVOKE.TrainedModelInfo_inputDataType_get(swigCPtr);
    } 
  }

  public DepthType imageDepth {
    set {
      TalmeVo234PINVOKE.TrainedModelInfo_imageDepth_set(swigCPtr, (int)value);
    } 
    get {
      return (DepthType)TalmeVo234PINVOKE.TrainedModelInfo_imageDepth_get(swigCPtr);
    } 
  }

  /// <summary>
  /// Allocates a fresh native record and takes ownership, so this instance must be disposed, or
  /// left to the finalizer, to free it.
  /// </summary>
  public TrainedModelInfo() : this(TalmeVo234PINVOKE.new_TrainedModelInfo(), true) {
  }

/// <summary>
/// Read once from native code during type initialization, and as a byte it stays within 0 to 255;
/// if the native library cannot be loaded, first use of the type raises
/// TypeInitializationException.
/// </summary>
public static readonly byte BUFF_SIZE = TalmeVo234PINVOKE.TrainedModelInfo_BUFF_SIZE_get();
}

}
