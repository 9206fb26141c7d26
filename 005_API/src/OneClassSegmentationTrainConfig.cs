/*
 * Wraps a native one-class segmentation training configuration in a disposable C# object. Every
 * constructor and method forwards to a TalmeVo234PINVOKE entry point using the handle held in
 * swigCPtr. Dispose, called directly or by the finalizer, releases the native object once if this
 * wrapper owns it. Other wrappers, such as OneClassSegmentationTrainer, pass this object to their
 * native calls through getCPtr.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class OneClassSegmentationTrainConfig : IDisposable {
  /// <summary>
  /// Native pointer held in a HandleRef whose wrapper is this object, which keeps the object from
  /// being collected while a call that receives the HandleRef is still running; it is zero after
  /// Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object. The public constructors always set it;
  /// the internal constructor takes it from its caller.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing native pointer. With cMemoryOwn false, Dispose only drops the handle and
  /// leaves the pointer for another owner to free.
  /// </summary>
  internal OneClassSegmentationTrainConfig(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(OneClassSegmentationTrainConfig obj) {
    // A null wrapper becomes a zero handle instead of a NullReferenceException, so an optional
    // object argument reaches the native call as a null pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs Dispose for an object that was never disposed explicitly; Dispose suppresses this
  /// finalizer afterward.
  /// </summary>
  ~OneClassSegmentationTrainConfig() {
    Dispose();
  }

  public virtual void Dispose() {
    // Locks on the instance so that two threads calling Dispose cannot both delete the native
    // object.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is cleared before the delete call, and the handle is zeroed below, so a
          // repeated Dispose skips this block and never deletes the same pointer twice.
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_OneClassSegmentationTrainConfig(swigCPtr);
        }
        // A non-owning wrapper also reaches this line and just forgets the pointer without freeing
        // it.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Creates and owns a native object without passing any arguments.
  /// </summary>
  public  OneClassSegmentationTrainConfig() : this(TalmeVo234PINVOKE.new_OneClassSegmentationTrainConfig__SWIG_0(), true) {
  }
/// <summary>
/// Each overload below drops the last parameter of the one above it and calls its own numbered
/// native constructor. Enum arguments cross as their int values, and augmentationConfig crosses as
/// its handle, so a null one is sent as zero.
/// </summary>
public OneClassSegmentationTrainConfig(int validationRatio, int epochs, int modelCapacity, int strideRatio, int patchSize, int imageChannel, AugmentationConfig augmentationConfig, InputDataType inputDataType, int multiImgCount, DepthType imageDepth, int numModelSelection, float minimumEpoch, long patience) : this(TalmeVo234PINVOKE.new_OneClassSegmentationTrainConfig__SWIG_1(validationRatio, epochs, modelCapacity, strideRatio, patchSize, imageChannel, AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType, multiImgCount, (int)imageDepth, numModelSelection, minimumEpoch, patience), true) {
    // If the native call left SWIGPendingException pending, the exception from Retrieve is thrown
    // here. The owned pointer passed through this(...) is already stored, so the finalizer still
    // runs Dispose on it.
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public OneClassSegmentationTrainConfig(int validationRatio, int epochs, int modelCapacity, int strideRatio, int patchSize, int imageChannel, AugmentationConfig augmentationConfig, InputDataType inputDataType, int multiImgCount, DepthType imageDepth, int numModelSelection, float minimumEpoch) : this(TalmeVo234PINVOKE.new_OneClassSegmentationTrainConfig__SWIG_2(validationRatio, epochs, modelCapacity, strideRatio, patchSize, imageChannel, AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType, multiImgCount, (int)imageDepth, numModelSelection, minimumEpoch), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public OneClassSegmentationTrainConfig(int validationRatio, int epochs, int modelCapacity, int strideRatio, int patchSize, int imageChannel, AugmentationConfig augmentationConfig, InputDataType inputDataType, int multiImgCount, DepthType imageDepth, int numModelSelection) : this(TalmeVo234PINVOKE.new_OneClassSegmentationTrainConfig__SWIG_3(validationRatio, epochs, modelCapacity, strideRatio, patchSize, imageChannel, AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType, multiImgCount, (int)imageDepth, numModelSelection), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public OneClassSegmentationTrainConfig(int validationRatio, int epochs, int modelCapacity, int strideRatio, int patchSize, int imageChannel, AugmentationConfig augmentationConfig, InputDataType inputDataType, int multiImgCount, DepthType imageDepth) : this(TalmeVo234PINVOKE.new_OneClassSegmentationTrainConfig__SWIG_4(validationRatio, epochs, modelCapacity, strideRatio, patchSize, imageChannel, AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType, multiImgCount, (int)imageDepth), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public OneClassSegmentationTrainConfig(int validationRatio, int epochs, int modelCapacity, int strideRatio, int patchSize, int imageChannel, AugmentationConfig augmentationConfig, InputDataType inputDataType, int multiImgCount) : this(TalmeVo234PINVOKE.new_OneClassSegmentationTrainConfig__SWIG_5(validationRatio, epochs, modelCapacity, strideRatio, patchSize, imageChannel, AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType, multiImgCount), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public OneClassSegmentationTrainConfig(int validationRatio, int epochs, int modelCapacity, int strideRatio, int patchSize, int imageChannel, AugmentationConfig augmentationConfig, InputDataType inputDataType) : this(TalmeVo234PINVOKE.new_OneClassSegmentationTrainConfig__SWIG_6(validationRatio, epochs, modelCapacity, strideRatio, patchSize, imageChannel, AugmentationConfig.getCPtr(augmentationConfig), (int)inputDataType), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public OneClassSegmentationTrainConfig(int validationRatio, int epochs, int modelCapacity, int strideRatio, int patchSize, int imageChannel, AugmentationConfig augmentationConfig) : this(TalmeVo234PINVOKE.new_OneClassSegmentationTrainConfig__SWIG_7(validationRatio, epochs, modelCapacity, strideRatio, patchSize, imageChannel, AugmentationConfig.getCPtr(augmentationConfig)), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes only plain values. Like every call in these wrappers that passes no wrapped object's
  /// handle, it has no pending-exception check.
  /// </summary>
  public OneClassSegmentationTrainConfig(int validationRatio, int epochs, int modelCapacity, int strideRatio, int patchSize, int imageChannel) : this(TalmeVo234PINVOKE.new_OneClassSegmentationTrainConfig__SWIG_8(validationRatio, epochs, modelCapacity, strideRatio, patchSize, imageChannel), true) {
  }

  /// <summary>
  /// Returns null for a zero native pointer. Otherwise it returns a SWIGTYPE_p_void built over the
  /// pointer with false as its second argument.
  /// </summary>
  public SWIGTYPE_p_void _GetInternal() {
    IntPtr cPtr = TalmeVo234PINVOKE.OneClassSegmentationTrainConfig__GetInternal(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

  public Status GetStatus() {
    // The int result is cast straight to Status, so a value with no named Status member still
    // casts without error.
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationTrainConfig_GetStatus(swigCPtr);
  }

  /// <summary>
  /// _new may be null, in which case a zero handle is passed. This call does not change the
  /// swigCPtr held here.
  /// </summary>
  public Status _resetInternal(SWIGTYPE_p_void _new) {
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationTrainConfig__resetInternal(swigCPtr, SWIGTYPE_p_void.getCPtr(_new));
  }

}

}
