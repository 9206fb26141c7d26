/*
 * Controls one native training run. The constructor combines a data layout, a DeviceDescriptor, a
 * DetectionTrainConfig and a model save path, with an optional base model path. StartTrain then
 * takes a DetectionTrainData and, optionally, a separate validation set. The remaining methods
 * query or control that run through single native calls on the same pointer, returning Status
 * codes, flags or a Message.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class DetectionTrainer : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal DetectionTrainer(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(DetectionTrainer obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DetectionTrainer() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_DetectionTrainer(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The device and config are passed only as handles through getCPtr, so a null one becomes a zero
  /// pointer. The two paths cross as wide strings.
  /// </summary>
  public DetectionTrainer(InputDataType inputDataType, DeviceDescriptor devDesc, DetectionTrainConfig traincfg, string modelSavePath, string baseModelPath) : this(TalmeVo234PINVOKE.new_DetectionTrainer__SWIG_0((int)inputDataType, DeviceDescriptor.getCPtr(devDesc), DetectionTrainConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(baseModelPath).swigCPtr), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public DetectionTrainer(InputDataType inputDataType, DeviceDescriptor devDesc, DetectionTrainConfig traincfg, string modelSavePath) : this(TalmeVo234PINVOKE.new_DetectionTrainer__SWIG_1((int)inputDataType, DeviceDescriptor.getCPtr(devDesc), DetectionTrainConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public Status GetStatus() {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainer_GetStatus(swigCPtr);
    return ret;
  }

  public InputDataType GetDataType() {
    InputDataType ret = (InputDataType)TalmeVo234PINVOKE.DetectionTrainer_GetDataType(swigCPtr);
    return ret;
  }

  public bool isTraining() {
    bool ret = TalmeVo234PINVOKE.DetectionTrainer_isTraining(swigCPtr);
    return ret;
  }

  public Status StartTrain(DetectionTrainData trainData) {
    // Only the two-argument overload forwards validationData; StartTrain(data, null) still picks
    // that overload and sends a zero pointer for the validation set.
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainer_StartTrain__SWIG_0(swigCPtr, DetectionTrainData.getCPtr(trainData));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Status StartTrain(DetectionTrainData trainData, DetectionTrainData validationData) {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainer_StartTrain__SWIG_1(swigCPtr, DetectionTrainData.getCPtr(trainData), DetectionTrainData.getCPtr(validationData));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Status WaitTrain() {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainer_WaitTrain(swigCPtr);
    return ret;
  }

  public Message GetTrainMessage() {
    // The Message wrapper is constructed with its ownership flag set to true, so releasing it is
    // left to the caller rather than to this trainer.
    Message ret = new Message(TalmeVo234PINVOKE.DetectionTrainer_GetTrainMessage(swigCPtr), true);
    return ret;
  }

  public bool MessageIsEmpty() {
    bool ret = TalmeVo234PINVOKE.DetectionTrainer_MessageIsEmpty(swigCPtr);
    return ret;
  }

  public Status StopTrain() {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainer_StopTrain(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Destroy leaves the handle and ownership flag unchanged, so a later Dispose still sends the
  /// native delete.
  /// </summary>
  public Status Destroy() {
    Status ret = (Status)TalmeVo234PINVOKE.DetectionTrainer_Destroy(swigCPtr);
    return ret;
  }

  public SWIGTYPE_p_void _GetInternal() {
    // Returns null for a zero pointer, otherwise a view that does not own the native trainer.
    IntPtr cPtr = TalmeVo234PINVOKE.DetectionTrainer__GetInternal(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

}

}
