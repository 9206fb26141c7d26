/*
 * Wraps a native library in managed classes: each instance holds a native pointer in a HandleRef
 * plus a flag saying whether it owns that pointer, and each call forwards the pointer to a static
 * method on TalmeVo234PINVOKE. UnitFunction offers static helpers for images, score statistics,
 * model files and GPU sizing. VisualLabeler wraps one native object that is built from a device
 * and train config, then trained, polled for messages and used to evaluate images. WCharBuff wraps
 * a native wide-character buffer. Calls that pass wrapped objects check SWIGPendingException and
 * rethrow it. The others return the native integer cast to one of the enums below without that
 * check.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class UnitFunction : global::System.IDisposable {
  /// <summary>
  /// Building the HandleRef with this as its wrapper keeps the managed object reachable during a
  /// native call, so the finalizer cannot free the pointer mid-call.
  /// </summary>
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// True when Dispose must delete the native object; false when the pointer is only borrowed.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Stores the pointer and ownership as given; nothing is checked here, so a zero pointer simply
  /// produces a wrapper whose Dispose does nothing.
  /// </summary>
  internal UnitFunction(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// Maps a null wrapper to a zero handle, so native code receives a null pointer instead of the
  /// managed side throwing.
  /// </summary>
  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(UnitFunction obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~UnitFunction() {
    Dispose();
  }

  /// <summary>
  /// The flag is cleared before delete and the handle zeroed after it. A second call therefore sees
  /// a zero handle and only suppresses finalization, so the native object is deleted at most once.
  /// A non-owning wrapper zeroes its handle without deleting.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_UnitFunction(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// PtrToStringAnsi copies a null-terminated ANSI string from the returned pointer and gives null
  /// for a zero pointer; the native memory is not released here.
  /// </summary>
  public static string GetErrorMessage() {
    return Marshal.PtrToStringAnsi(TalmeVo234PINVOKE.UnitFunction_GetErrorMessage());
  }

  public static Status ResizeImage(ImageData src, ImageData dst) {
    // This overload and the next reach distinct native entry points; the dst wrapper is passed by
    // pointer so native code can write into it.
    int ret = TalmeVo234PINVOKE.UnitFunction_ResizeImage__SWIG_0(ImageData.getCPtr(src), ImageData.getCPtr(dst));
    // Checked before the cast so an exception raised inside the native call surfaces as a managed
    // exception rather than as a Status value.
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public static Status ResizeImage(ImageData src, ImageData dst, ulong width, ulong height) {
    int ret = TalmeVo234PINVOKE.UnitFunction_ResizeImage__SWIG_1(ImageData.getCPtr(src), ImageData.getCPtr(dst), width, height);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public static Status CropImage(ImageData src, ImageData dst, Rect roi) {
    // The Rect is passed as a pointer; a null roi becomes a zero pointer through getCPtr.
    int ret = TalmeVo234PINVOKE.UnitFunction_CropImage(ImageData.getCPtr(src), ImageData.getCPtr(dst), Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public static Status GetFrequencyDistribution(FloatArray inputArr, ulong classN, float minVal, float maxVal, ulong ranks, Int64Array resultFreqDist) {
    // Results land in the caller-supplied resultFreqDist; the return value carries only the
    // status.
    int ret = TalmeVo234PINVOKE.UnitFunction_GetFrequencyDistribution(FloatArray.getCPtr(inputArr), classN, minVal, maxVal, ranks, Int64Array.getCPtr(resultFreqDist));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public static Status GetMaxScore(FloatArray inputArr, ulong classN, ulong totalClassN, Int64Array resultMaxScore) {
    int ret = TalmeVo234PINVOKE.UnitFunction_GetMaxScore(FloatArray.getCPtr(inputArr), classN, totalClassN, Int64Array.getCPtr(resultMaxScore));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public static Status TurnOnLogger() {
    // No pending-exception check here or in the next two methods, so any failure shows only in the
    // returned Status.
    return (Status)TalmeVo234PINVOKE.UnitFunction_TurnOnLogger();
  }

  public static Status TurnOnConsoleLogger() {
    return (Status)TalmeVo234PINVOKE.UnitFunction_TurnOnConsoleLogger();
  }

  public static Status TalmeVo_ExtraFacilitiesInit() {
    return (Status)TalmeVo234PINVOKE.UnitFunction_TalmeVo_ExtraFacilitiesInit();
  }

  public static Status isImportableModel(ModelType modelType, int imgCnt, int numberOfClasses, string modelPath) {
    // The enum is cast to its int code. The path is marshalled as a wide string through a
    // temporary SWIGWStringMarshal that lives only for this call.
    return (Status)TalmeVo234PINVOKE.UnitFunction_isImportableModel((int)modelType, imgCnt, numberOfClasses, new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr);
  }

  public static TalmeVo_Version TalmeVo_GetVersion() {
    // Passing true makes the returned wrapper own the native version object, so the caller should
    // dispose it.
    TalmeVo_Version tmp = new TalmeVo_Version(TalmeVo234PINVOKE.UnitFunction_TalmeVo_GetVersion(), true);
    return tmp;
  }

  public static Status GetTrainedModelInfo(TrainedModelInfo trainedModelInfo, string modelPath) {
    int ret = TalmeVo234PINVOKE.UnitFunction_GetTrainedModelInfo(TrainedModelInfo.getCPtr(trainedModelInfo), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public static Message GetAllClassNames(string modelPath) {
    // Each call returns a new owning Message for the caller to dispose.
    Message tmp = new Message(TalmeVo234PINVOKE.UnitFunction_GetAllClassNames(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr), true);
    return tmp;
  }

  public static Status GetMaxNetworkSize(ulong gpuFreeMemSize, ModelType modelType, InputDataType inputDataType, int imgCnt, int numClass, int modelCapacity, float widthHeightRatio, ref long width, ref long height) {
    // Width and height go in and come back by ref, so the caller's starting values reach native
    // code too. No pending-exception check is made.
    return (Status)TalmeVo234PINVOKE.UnitFunction_GetMaxNetworkSize(gpuFreeMemSize, (int)modelType, (int)inputDataType, imgCnt, numClass, modelCapacity, widthHeightRatio, ref width, ref height);
  }

  public static Status GetGpuFreeMemorySize(DeviceDescriptor devDesc, ref ulong gpuFreeMemSize) {
    // Fills gpuFreeMemSize by ref; that ulong has the same type GetMaxNetworkSize takes as its
    // first argument.
    int ret = TalmeVo234PINVOKE.UnitFunction_GetGpuFreeMemorySize(DeviceDescriptor.getCPtr(devDesc), ref gpuFreeMemSize);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public static Status isContinueTrainableBaseModel(ModelType modelType, int imgCnt, int numberOfClasses, string modelPath) {
    return (Status)TalmeVo234PINVOKE.UnitFunction_isContinueTrainableBaseModel((int)modelType, imgCnt, numberOfClasses, new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr);
  }

  public static void Lock(string x1, string x2, string x3) {
    // All three strings are marshalled as wide strings; nothing is returned and no pending
    // exception is checked.
    TalmeVo234PINVOKE.UnitFunction_Lock(new TalmeVo234PINVOKE.SWIGWStringMarshal(x1).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(x2).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(x3).swigCPtr);
  }

  public static Status GetContourWithGuideLines(FloatArray sourceProbMap, int width, int height, float threshold, Size minDetectSize, bool minDetectAndCondition, FloatArray resultProbMap, Message contour, Message contourGuide1, Message contourGuide2) {
    // The probability maps, size and Message wrappers are all passed as pointers, so resultProbMap
    // and the three Messages must be allocated by the caller before the call.
    int ret = TalmeVo234PINVOKE.UnitFunction_GetContourWithGuideLines(FloatArray.getCPtr(sourceProbMap), width, height, threshold, Size.getCPtr(minDetectSize), minDetectAndCondition, FloatArray.getCPtr(resultProbMap), Message.getCPtr(contour), Message.getCPtr(contourGuide1), Message.getCPtr(contourGuide2));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public static Status SetCustomPropertyToModelFile_float(string modelPath, string key, float value) {
    // modelPath goes through the wide-string marshaller while key goes through SWIGStringMarshal,
    // so the two strings cross with different encodings.
    return (Status)TalmeVo234PINVOKE.UnitFunction_SetCustomPropertyToModelFile_float(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, new TalmeVo234PINVOKE.SWIGStringMarshal(key).swigCPtr, value);
  }

  public static Status GetCustomPropertyFromModelFile_float(string modelPath, string key, ref float value) {
    // value is passed by ref and holds whatever native code leaves there; check the Status before
    // trusting it.
    return (Status)TalmeVo234PINVOKE.UnitFunction_GetCustomPropertyFromModelFile_float(new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, new TalmeVo234PINVOKE.SWIGStringMarshal(key).swigCPtr, ref value);
  }

}

/// <summary>
/// Owns one native labeler created by its public constructors, with ownership set to true; every
/// instance method passes swigCPtr, so calls after Dispose send a zero pointer.
/// </summary>
public class VisualLabeler : global::System.IDisposable {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal VisualLabeler(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(VisualLabeler obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~VisualLabeler() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_VisualLabeler(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Chains to the internal constructor with ownership true, then checks for an exception raised
  /// while the native object was being built.
  /// </summary>
  public VisualLabeler(DeviceDescriptor devDesc, ClassificationTrainConfig traincfg, string modelSavePath, string baseModelPath) : this(TalmeVo234PINVOKE.new_VisualLabeler__SWIG_0(DeviceDescriptor.getCPtr(devDesc), ClassificationTrainConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(baseModelPath).swigCPtr), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Without a base model path this overload reaches a separate native constructor.
  /// </summary>
  public VisualLabeler(DeviceDescriptor devDesc, ClassificationTrainConfig traincfg, string modelSavePath) : this(TalmeVo234PINVOKE.new_VisualLabeler__SWIG_1(DeviceDescriptor.getCPtr(devDesc), ClassificationTrainConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public Status GetStatus() {
    // Returns the native object's stored status without a pending-exception check.
    return (Status)TalmeVo234PINVOKE.VisualLabeler_GetStatus(swigCPtr);
  }

  public InputDataType GetDataType() {
    return (InputDataType)TalmeVo234PINVOKE.VisualLabeler_GetDataType(swigCPtr);
  }

  public bool isTraining() {
    return TalmeVo234PINVOKE.VisualLabeler_isTraining(swigCPtr);
  }

  public Status StartTrain(ClassificationTrainData trainData) {
    // The single-set and train-plus-validation overloads call different native entry points.
    int ret = TalmeVo234PINVOKE.VisualLabeler_StartTrain__SWIG_0(swigCPtr, ClassificationTrainData.getCPtr(trainData));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status StartTrain(ClassificationTrainData trainData, ClassificationTrainData validationData) {
    int ret = TalmeVo234PINVOKE.VisualLabeler_StartTrain__SWIG_1(swigCPtr, ClassificationTrainData.getCPtr(trainData), ClassificationTrainData.getCPtr(validationData));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status WaitTrain() {
    // Returns the native status directly; no pending-exception check.
    return (Status)TalmeVo234PINVOKE.VisualLabeler_WaitTrain(swigCPtr);
  }

  public Message GetTrainMessage() {
    // Each call hands back a newly owned Message that the caller should dispose.
    Message tmp = new Message(TalmeVo234PINVOKE.VisualLabeler_GetTrainMessage(swigCPtr), true);
    return tmp;
  }

  public bool MessageIsEmpty() {
    return TalmeVo234PINVOKE.VisualLabeler_MessageIsEmpty(swigCPtr);
  }

  public Status StopTrain() {
    return (Status)TalmeVo234PINVOKE.VisualLabeler_StopTrain(swigCPtr);
  }

  public Status Evaluate(ImageData image) {
    // The second overload also passes probMap so native code can fill it.
    int ret = TalmeVo234PINVOKE.VisualLabeler_Evaluate__SWIG_0(swigCPtr, ImageData.getCPtr(image));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Status Evaluate(ImageData image, ImageArray probMap) {
    int ret = TalmeVo234PINVOKE.VisualLabeler_Evaluate__SWIG_1(swigCPtr, ImageData.getCPtr(image), ImageArray.getCPtr(probMap));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public Message GetContourJson(int classNumber, double threshold) {
    // Returns an owning Message built from the class number and threshold.
    Message tmp = new Message(TalmeVo234PINVOKE.VisualLabeler_GetContourJson(swigCPtr, classNumber, threshold), true);
    return tmp;
  }
}

/// <summary>
/// Owns a native wide-character buffer; the byte size and character count are kept on the native
/// side.
/// </summary>
public class WCharBuff : global::System.IDisposable {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal WCharBuff(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(WCharBuff obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~WCharBuff() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_WCharBuff(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public WCharBuff() : this(TalmeVo234PINVOKE.new_WCharBuff__SWIG_0(), true) {
  }

  /// <summary>
  /// byteSize is passed as given and never derived from data, so the caller must keep it consistent
  /// with the string.
  /// </summary>
  public WCharBuff(string data, long byteSize) : this(TalmeVo234PINVOKE.new_WCharBuff__SWIG_1(new TalmeVo234PINVOKE.SWIGWStringMarshal(data).swigCPtr, byteSize), true) {
  }

  public void resetBuffer(string data, long byteSize) {
    TalmeVo234PINVOKE.WCharBuff_resetBuffer(swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(data).swigCPtr, byteSize);
  }

  public string GetData() {
    // PtrToStringUni reads up to the first null character and ignores GetByteSize, so an embedded
    // null truncates the result.
    return Marshal.PtrToStringUni(TalmeVo234PINVOKE.WCharBuff_GetData(swigCPtr));
  }

  public long GetByteSize() {
    return TalmeVo234PINVOKE.WCharBuff_GetByteSize(swigCPtr);
  }

  public long GetWCharSize() {
    return TalmeVo234PINVOKE.WCharBuff_GetWCharSize(swigCPtr);
  }
}

/// <summary>
/// No member is zero, so default(DepthType) is an unnamed value.
/// </summary>
public enum DepthType {
  _8U = 1,
  _16U = 2
}

/// <summary>
/// Members of this and the following enums are integer codes shared with native code, so their
/// numbers must not change.
/// </summary>
public enum DeviceKind {
  DeviceKind_NON = 0,
  DeviceKind_CPU = 1,
  DeviceKind_GPU = 2
}

/// <summary>
/// GetDataType casts the native int straight to this type, so an unlisted code yields an unnamed
/// value instead of an error.
/// </summary>
public enum InputDataType {
  NON = 0,
  SINGLE = 1,
  COMPARISON = 2,
  MULTIMG = 3
}

public enum JobState {
  NONE_JOBSTATE = 0,
  UNREGISTERED = 1,
  WAITED = 2,
  ACTIVE = 3,
  COMPLETED = 4,
  PAUSED = 5,
  ABORTED = 6,
  STOPPED = 7
}

public enum JobType {
  NONE_JOBTYPE = 0,
  CLASSIFICATION_EVAL = 1,
  SEGMENTATION_EVAL = 2,
  DETECTION_EVAL = 3,
  ONECLASSSEG_EVAL = 4,
  CLASSIFICATION_TRAIN = 5,
  SEGMENTATION_TRAIN = 6,
  DETECTION_TRAIN = 7,
  ONECLASSSEG_TRAIN = 8,
  CLASSIFICATION_LABELNOISEDETECTION_TRAIN = 9
}

public enum ModelFormatCvt {
  CNTKtoTalmeVo = 0
}

/// <summary>
/// Cast to int when passed to isImportableModel, isContinueTrainableBaseModel and
/// GetMaxNetworkSize.
/// </summary>
public enum ModelType {
  UNKNOWN_MODEL_TYPE = 0,
  CLASSIFICATION = 1,
  SEGMENTATION = 2,
  DETECTION = 3,
  ONECLASS_SEGMENTATION = 4,
  DETECTION_DOLPHIN = 5,
  DETECTION_DRAGON = 6,
  POST_TRAIN = 7,
  SEGMENTATION_SENSITIVE = 8,
  SEGMENTATION_CONTEXTUAL = 9
}

/// <summary>
/// Every wrapper casts native return codes to Status without validation. SUCCESS is the only zero
/// code. The last two members sit at 65534 and 65535, far past the contiguous 0 to 8 range, so
/// checks by numeric range miss them.
/// </summary>
public enum Status {
  SUCCESS = 0,
  ERR_INPUT = 1,
  ERR_SYSTEM = 2,
  ERR_LOGIC = 3,
  ERR_PROTECTION = 4,
  ERR_INITIALIZE = 5,
  ERR_TIMEOUT = 6,
  ERR_NOTIMPL = 7,
  ERR_OOGM = 8,
  ERR_FATAL = 65534,
  ERR_UNKNOWN = 65535
}

}
