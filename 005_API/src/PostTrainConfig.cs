/*
 * Wraps a native post-training configuration object. It is built from a class count, a validation
 * ratio, an epoch count, an Int32Array of data ratios and network height, width and channel
 * values, with augmentation, depth, minimum epoch and patience as optional trailing arguments.
 * Every constructor creates and owns its native object and rethrows a pending exception from the
 * native call. SetClassName and GetStatus then act on that object through swigCPtr.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class PostTrainConfig : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal PostTrainConfig(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PostTrainConfig obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PostTrainConfig() {
    Dispose();
  }

  /// <summary>
  /// Deletes the native object once if it is owned, then zeroes the handle so that repeat calls
  /// free nothing more.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_PostTrainConfig(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// dataRatio and augmentationConfig go as handles, with null sent as zero, and imageDepth goes as
  /// its int value. Each shorter overload below stops one trailing argument earlier and calls its
  /// own native constructor.
  /// </summary>
  public PostTrainConfig(int numberOfClasses, int validationRatio, int epochs, Int32Array dataRatio, int networkH, int networkW, int networkC, AugmentationConfig augmentationConfig, DepthType imageDepth, float minimumEpoch, long patience) : this(TalmeVo234PINVOKE.new_PostTrainConfig__SWIG_0(numberOfClasses, validationRatio, epochs, Int32Array.getCPtr(dataRatio), networkH, networkW, networkC, AugmentationConfig.getCPtr(augmentationConfig), (int)imageDepth, minimumEpoch, patience), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public PostTrainConfig(int numberOfClasses, int validationRatio, int epochs, Int32Array dataRatio, int networkH, int networkW, int networkC, AugmentationConfig augmentationConfig, DepthType imageDepth, float minimumEpoch) : this(TalmeVo234PINVOKE.new_PostTrainConfig__SWIG_1(numberOfClasses, validationRatio, epochs, Int32Array.getCPtr(dataRatio), networkH, networkW, networkC, AugmentationConfig.getCPtr(augmentationConfig), (int)imageDepth, minimumEpoch), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public PostTrainConfig(int numberOfClasses, int validationRatio, int epochs, Int32Array dataRatio, int networkH, int networkW, int networkC, AugmentationConfig augmentationConfig, DepthType imageDepth) : this(TalmeVo234PINVOKE.new_PostTrainConfig__SWIG_2(numberOfClasses, validationRatio, epochs, Int32Array.getCPtr(dataRatio), networkH, networkW, networkC, AugmentationConfig.getCPtr(augmentationConfig), (int)imageDepth), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public PostTrainConfig(int numberOfClasses, int validationRatio, int epochs, Int32Array dataRatio, int networkH, int networkW, int networkC, AugmentationConfig augmentationConfig) : this(TalmeVo234PINVOKE.new_PostTrainConfig__SWIG_3(numberOfClasses, validationRatio, epochs, Int32Array.getCPtr(dataRatio), networkH, networkW, networkC, AugmentationConfig.getCPtr(augmentationConfig)), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Shortest form: all seven leading values, dataRatio included, are still required.
  /// </summary>
  public PostTrainConfig(int numberOfClasses, int validationRatio, int epochs, Int32Array dataRatio, int networkH, int networkW, int networkC) : this(TalmeVo234PINVOKE.new_PostTrainConfig__SWIG_4(numberOfClasses, validationRatio, epochs, Int32Array.getCPtr(dataRatio), networkH, networkW, networkC), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public SWIGTYPE_p_void _GetInternal() {
    IntPtr cPtr = TalmeVo234PINVOKE.PostTrainConfig__GetInternal(swigCPtr);
    // Returns null for a zero pointer. Otherwise it wraps the pointer with false as the second
    // argument.
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

  /// <summary>
  /// className is marshalled with SWIGStringMarshal, not the SWIGWStringMarshal used for paths in
  /// the other wrappers. classIdx is passed with no range check here.
  /// </summary>
  public Status SetClassName(int classIdx, string className) {
    return (Status)TalmeVo234PINVOKE.PostTrainConfig_SetClassName(swigCPtr, classIdx, new TalmeVo234PINVOKE.SWIGStringMarshal(className).swigCPtr);
  }

  public Status GetStatus() {
    // Native status cast to Status, with no pending-exception check.
    return (Status)TalmeVo234PINVOKE.PostTrainConfig_GetStatus(swigCPtr);
  }

}

}
