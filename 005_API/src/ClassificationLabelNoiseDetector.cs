/*
 * Wraps a native label-noise detector in a managed class. Each public constructor calls a native
 * factory and keeps the returned pointer in swigCPtr as its owner. Every instance method then
 * passes that handle to a matching native entry point and casts the integer result back to Status
 * or InputDataType. swigCMemOwn decides whether Dispose, or the finalizer through it, runs the
 * native delete. Calls that can raise native errors check the pending-exception slot right
 * afterwards and rethrow the error in managed code.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class ClassificationLabelNoiseDetector : IDisposable {
  /// <summary>
  /// Holds the native pointer together with this wrapper, so the wrapper stays reachable while a
  /// native call uses the pointer; Dispose resets it to a zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object; both public constructors pass true.
  /// </summary>
  protected bool swigCMemOwn;

  internal ClassificationLabelNoiseDetector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ClassificationLabelNoiseDetector obj) {
    // A null wrapper maps to a zero handle, so native code receives a null pointer rather than a
    // NullReferenceException being thrown here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ClassificationLabelNoiseDetector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // Clearing swigCMemOwn before the delete and zeroing the handle afterwards makes repeat
      // calls harmless: a second Dispose sees a zero handle and only suppresses finalization.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_ClassificationLabelNoiseDetector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Both paths go through the wide-string marshaller, and the new native object is owned by this
  /// wrapper.
  /// </summary>
  public ClassificationLabelNoiseDetector(InputDataType inputDataType, DeviceDescriptor devDesc, LabelNoiseDetectorConfig traincfg, string modelSavePath, string baseModelPath) : this(TalmeVo234PINVOKE.new_ClassificationLabelNoiseDetector__SWIG_0((int)inputDataType, DeviceDescriptor.getCPtr(devDesc), LabelNoiseDetectorConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(baseModelPath).swigCPtr), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public ClassificationLabelNoiseDetector(InputDataType inputDataType, DeviceDescriptor devDesc, LabelNoiseDetectorConfig traincfg, string modelSavePath) : this(TalmeVo234PINVOKE.new_ClassificationLabelNoiseDetector__SWIG_1((int)inputDataType, DeviceDescriptor.getCPtr(devDesc), LabelNoiseDetectorConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public Status GetStatus() {
    return (Status)TalmeVo234PINVOKE.ClassificationLabelNoiseDetector_GetStatus(swigCPtr);
  }

  public InputDataType GetDataType() {
    return (InputDataType)TalmeVo234PINVOKE.ClassificationLabelNoiseDetector_GetDataType(swigCPtr);
  }

  public bool isTraining() {
    return TalmeVo234PINVOKE.ClassificationLabelNoiseDetector_isTraining(swigCPtr);
  }

  public Status StartTrain(ClassificationTrainData data) {
    Status ret = (Status)TalmeVo234PINVOKE.ClassificationLabelNoiseDetector_StartTrain(swigCPtr, ClassificationTrainData.getCPtr(data));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Status GetResults(FloatArray results) {
    Status ret = (Status)TalmeVo234PINVOKE.ClassificationLabelNoiseDetector_GetResults(swigCPtr, FloatArray.getCPtr(results));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Status WaitTrain() {
    return (Status)TalmeVo234PINVOKE.ClassificationLabelNoiseDetector_WaitTrain(swigCPtr);
  }

  public Message GetTrainMessage() {
    // The Message is created as owner of the returned pointer, so disposing it releases that
    // native message.
    return new Message(TalmeVo234PINVOKE.ClassificationLabelNoiseDetector_GetTrainMessage(swigCPtr), true);
  }

  public bool MessageIsEmpty() {
    return TalmeVo234PINVOKE.ClassificationLabelNoiseDetector_MessageIsEmpty(swigCPtr);
  }

  public Status StopTrain() {
    return (Status)TalmeVo234PINVOKE.ClassificationLabelNoiseDetector_StopTrain(swigCPtr);
  }

  public Status Destroy() {
    // Only forwards to native code; swigCPtr and swigCMemOwn are left unchanged, so Dispose still
    // issues the native delete later.
    return (Status)TalmeVo234PINVOKE.ClassificationLabelNoiseDetector_Destroy(swigCPtr);
  }

  public static long GetMaxImageCount(int imageHeight, int imageWidth, int imageChannel) {
    return TalmeVo234PINVOKE.ClassificationLabelNoiseDetector_GetMaxImageCount(imageHeight, imageWidth, imageChannel);
  }

  public SWIGTYPE_p_void _GetInternal() {
    IntPtr cPtr = TalmeVo234PINVOKE.ClassificationLabelNoiseDetector__GetInternal(swigCPtr);
    // A zero pointer gives null; otherwise the wrapper is built with ownership false.
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }
}

}
