/*
 * Drives native one-class segmentation training from C#. A trainer is built from an input data
 * type, a DeviceDescriptor, a OneClassSegmentationTrainConfig and a model save path, plus an
 * optional base model path. StartTrain then hands over OneClassSegmentationTrainData objects by
 * handle. isTraining, WaitTrain, StopTrain and the message methods query or control the run
 * through the same native object. Disposal follows the same owned-handle rule as the config and
 * data wrappers.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class OneClassSegmentationTrainer : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal OneClassSegmentationTrainer(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(OneClassSegmentationTrainer obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~OneClassSegmentationTrainer() {
    Dispose();
  }

  /// <summary>
  /// Uses the same lock, ownership clearing and handle zeroing as the other wrappers; Destroy below
  /// does not touch this state.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_OneClassSegmentationTrainer(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Only handles and marshalled strings cross to the native side. This wrapper keeps no reference
  /// to devDesc or traincfg, and a null one is sent as a zero handle.
  /// </summary>
  public OneClassSegmentationTrainer(InputDataType inputDataType, DeviceDescriptor devDesc, OneClassSegmentationTrainConfig traincfg, string modelSavePath, string baseModelPath) : this(TalmeVo234PINVOKE.new_OneClassSegmentationTrainer__SWIG_0((int)inputDataType, DeviceDescriptor.getCPtr(devDesc), OneClassSegmentationTrainConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(baseModelPath).swigCPtr), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Overload without baseModelPath; it uses its own native entry point.
  /// </summary>
  public OneClassSegmentationTrainer(InputDataType inputDataType, DeviceDescriptor devDesc, OneClassSegmentationTrainConfig traincfg, string modelSavePath) : this(TalmeVo234PINVOKE.new_OneClassSegmentationTrainer__SWIG_1((int)inputDataType, DeviceDescriptor.getCPtr(devDesc), OneClassSegmentationTrainConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public Status GetStatus() {
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationTrainer_GetStatus(swigCPtr);
  }

  public InputDataType GetDataType() {
    return (InputDataType)TalmeVo234PINVOKE.OneClassSegmentationTrainer_GetDataType(swigCPtr);
  }

  public bool isTraining() {
    return TalmeVo234PINVOKE.OneClassSegmentationTrainer_isTraining(swigCPtr);
  }

  /// <summary>
  /// trainData is passed by handle, and the check below rethrows any pending exception left by the
  /// native start call.
  /// </summary>
  public Status StartTrain(OneClassSegmentationTrainData trainData) {
    int ret = TalmeVo234PINVOKE.OneClassSegmentationTrainer_StartTrain__SWIG_0(swigCPtr, OneClassSegmentationTrainData.getCPtr(trainData));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// validationData is sent as a second handle. Passing null sends a zero handle; it does not fall
  /// back to the one-argument overload.
  /// </summary>
  public Status StartTrain(OneClassSegmentationTrainData trainData, OneClassSegmentationTrainData validationData) {
    int ret = TalmeVo234PINVOKE.OneClassSegmentationTrainer_StartTrain__SWIG_1(swigCPtr, OneClassSegmentationTrainData.getCPtr(trainData), OneClassSegmentationTrainData.getCPtr(validationData));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status WaitTrain() {
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationTrainer_WaitTrain(swigCPtr);
  }

  public Message GetTrainMessage() {
      // Each call wraps the returned pointer in a new Message with true as its second argument.
      // There is no zero-pointer check like the one in _GetInternal.
      return new Message(TalmeVo234PINVOKE.OneClassSegmentationTrainer_GetTrainMessage(swigCPtr), true);
  }

  public bool MessageIsEmpty() {
    return TalmeVo234PINVOKE.OneClassSegmentationTrainer_MessageIsEmpty(swigCPtr);
  }

  public Status StopTrain() {
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationTrainer_StopTrain(swigCPtr);
  }

  public Status Destroy() {
    // Like OneClassSegmentationTrainData.Destroy, this leaves the handle and ownership flag
    // unchanged, so Dispose still deletes afterward.
    return (Status)TalmeVo234PINVOKE.OneClassSegmentationTrainer_Destroy(swigCPtr);
  }

  public SWIGTYPE_p_void _GetInternal() {
    // Returns null for a zero pointer. Otherwise it wraps the pointer with false as the second
    // argument.
    IntPtr cPtr = TalmeVo234PINVOKE.OneClassSegmentationTrainer__GetInternal(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

}

}
