/*
 * Holds a pointer to a native feature-visualizer object and forwards each method to a
 * TalmeVo234PINVOKE function, passing swigCPtr first and casting the int result to Status. The
 * object is built from a device descriptor, a FeatureVisualizerConfig and two path strings.
 * Training then runs through StartTrain, WaitTrain or isTraining, the message calls, StopTrain,
 * GetTrainResult and Destroy. Methods that take wrapped objects or strings check
 * SWIGPendingException afterwards and rethrow it in C#.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class FeatureVisualizer : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal FeatureVisualizer(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FeatureVisualizer obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FeatureVisualizer() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // A zeroed handle means the object is already disposed, so calling Dispose again deletes
      // nothing.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_FeatureVisualizer(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The new wrapper owns what it creates, so Dispose deletes it. A null descriptor or config
  /// reaches native code as a zero pointer via getCPtr.
  /// </summary>
  public FeatureVisualizer(DeviceDescriptor devDesc, FeatureVisualizerConfig traincfg, string baseModelPath, string modelSavePath) : this(TalmeVo234PINVOKE.new_FeatureVisualizer(DeviceDescriptor.getCPtr(devDesc), FeatureVisualizerConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(baseModelPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public Status GetStatus() {
    return (Status)TalmeVo234PINVOKE.FeatureVisualizer_GetStatus(swigCPtr);
  }

  public bool isTraining() {
    return TalmeVo234PINVOKE.FeatureVisualizer_isTraining(swigCPtr);
  }

  public Status StartTrain(ClassificationTrainData trainData) {
    int ret = TalmeVo234PINVOKE.FeatureVisualizer_StartTrain(swigCPtr, ClassificationTrainData.getCPtr(trainData));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status WaitTrain() {
    return (Status)TalmeVo234PINVOKE.FeatureVisualizer_WaitTrain(swigCPtr);
  }

  public Message GetTrainMessage() {
    return new Message(TalmeVo234PINVOKE.FeatureVisualizer_GetTrainMessage(swigCPtr), true);
  }

  public bool MessageIsEmpty() {
    return TalmeVo234PINVOKE.FeatureVisualizer_MessageIsEmpty(swigCPtr);
  }

  public Status StopTrain() {
    return (Status)TalmeVo234PINVOKE.FeatureVisualizer_StopTrain(swigCPtr);
  }

  /// <summary>
  /// Takes a caller-created FloatArray by pointer instead of returning one.
  /// </summary>
  public Status GetTrainResult(FloatArray result) {
    int ret = TalmeVo234PINVOKE.FeatureVisualizer_GetTrainResult(swigCPtr, FloatArray.getCPtr(result));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  /// <summary>
  /// Only calls the native Destroy and leaves swigCPtr set, so Dispose still deletes the object
  /// afterwards if it is owned.
  /// </summary>
  public Status Destroy() {
    return (Status)TalmeVo234PINVOKE.FeatureVisualizer_Destroy(swigCPtr);
  }

}

}
