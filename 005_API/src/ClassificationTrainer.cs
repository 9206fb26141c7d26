/*
 * Wraps a native classifier trainer using the same ownership and Dispose pattern as the
 * training-data wrapper. A trainer is built for an input data type, device, config and model save
 * path, with an optional base model. Training starts from one or two ClassificationTrainData
 * handles and is then observed or controlled through isTraining, WaitTrain, the message calls and
 * StopTrain. Each of these forwards to TalmeVo234PINVOKE.
 */
namespace TalmeVo {
  
using System;
using System.Runtime.InteropServices;

public class ClassificationTrainer : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ClassificationTrainer(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ClassificationTrainer obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ClassificationTrainer() {
    Dispose();
  }

  /// <summary>
  /// Deletes the native trainer at most once under a lock, because swigCMemOwn is cleared before
  /// the delete; repeated calls only suppress finalization.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_ClassificationTrainer(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The native trainer is created and owned first. The pending-exception check then throws from
  /// the constructor, so the caller gets no wrapper when creation raised an exception.
  /// </summary>
  public ClassificationTrainer(InputDataType inputDataType, DeviceDescriptor devDesc, ClassificationTrainConfig traincfg, string modelSavePath, string baseModelPath) : this(TalmeVo234PINVOKE.new_ClassificationTrainer__SWIG_0((int)inputDataType, DeviceDescriptor.getCPtr(devDesc), ClassificationTrainConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(baseModelPath).swigCPtr), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public ClassificationTrainer(InputDataType inputDataType, DeviceDescriptor devDesc, ClassificationTrainConfig traincfg, string modelSavePath) : this(TalmeVo234PINVOKE.new_ClassificationTrainer__SWIG_1((int)inputDataType, DeviceDescriptor.getCPtr(devDesc), ClassificationTrainConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public Status GetStatus() {
    return (Status)TalmeVo234PINVOKE.ClassificationTrainer_GetStatus(swigCPtr);
  }

  public InputDataType GetDataType() {
    return (InputDataType)TalmeVo234PINVOKE.ClassificationTrainer_GetDataType(swigCPtr);
  }

  public bool isTraining() {
    return TalmeVo234PINVOKE.ClassificationTrainer_isTraining(swigCPtr);
  }

  /// <summary>
  /// Only the handle of trainData is passed; a null argument becomes a zero handle through getCPtr.
  /// </summary>
  public Status StartTrain(ClassificationTrainData trainData) {
    int ret = TalmeVo234PINVOKE.ClassificationTrainer_StartTrain__SWIG_0(swigCPtr, ClassificationTrainData.getCPtr(trainData));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Adds a validation set, passed after the training set.
  /// </summary>
  public Status StartTrain(ClassificationTrainData trainData, ClassificationTrainData validationData) {
    int ret = TalmeVo234PINVOKE.ClassificationTrainer_StartTrain__SWIG_1(swigCPtr, ClassificationTrainData.getCPtr(trainData), ClassificationTrainData.getCPtr(validationData));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status WaitTrain() {
    return (Status)TalmeVo234PINVOKE.ClassificationTrainer_WaitTrain(swigCPtr);
  }

  /// <summary>
  /// Wraps the returned pointer with ownership true, so each call yields a Message that owns its
  /// own native object.
  /// </summary>
  public Message GetTrainMessage() {
    return new Message(TalmeVo234PINVOKE.ClassificationTrainer_GetTrainMessage(swigCPtr), true);
  }

  public bool MessageIsEmpty() {
    return TalmeVo234PINVOKE.ClassificationTrainer_MessageIsEmpty(swigCPtr);
  }

  public Status StopTrain() {
    return (Status)TalmeVo234PINVOKE.ClassificationTrainer_StopTrain(swigCPtr);
  }

  /// <summary>
  /// Native Destroy leaves this wrapper's handle and ownership intact, so Dispose still deletes the
  /// trainer later when it is owned.
  /// </summary>
  public Status Destroy() {
    return (Status)TalmeVo234PINVOKE.ClassificationTrainer_Destroy(swigCPtr);
  }

  /// <summary>
  /// Static and needs no trainer instance; height, width and channel are passed straight through as
  /// ints.
  /// </summary>
  public static long GetMaxImageCount(int imageHeight, int imageWidth, int imageChannel) {
    return TalmeVo234PINVOKE.ClassificationTrainer_GetMaxImageCount(imageHeight, imageWidth, imageChannel);
  }

  /// <summary>
  /// Non-owning wrapper of the raw internal pointer, or null for a zero pointer.
  /// </summary>
  public SWIGTYPE_p_void _GetInternal() {
    IntPtr cPtr = TalmeVo234PINVOKE.ClassificationTrainer__GetInternal(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

}

}
