/*
 * Wraps a native job object behind a managed class, which the program creates through static
 * factory methods for training and evaluation jobs of several kinds. Each factory passes its
 * arguments to a native entry point as raw handles, then rethrows any error the native side
 * recorded. It returns a Job that owns the native object. Callers then query the job's ID, type,
 * state, results and abort message through the instance getters, each of which forwards the held
 * handle. Native memory is released by Dispose, or by the finalizer if Dispose is never called,
 * and both paths go through the same guarded release step.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;
/// <summary>
/// Callers should dispose a Job when they are done with it, because the finalizer only runs when
/// the garbage collector reaches it and the native job may hold large resources until then.
/// </summary>
public class Job : IDisposable {
  /// <summary>
  /// Holds the native job pointer together with this wrapper. HandleRef keeps the wrapper reachable
  /// until each P/Invoke call that receives it returns, so a finalizer cannot free the native
  /// object in the middle of a call. After Dispose it holds IntPtr.Zero.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, this wrapper is responsible for deleting the native object. When false, the native
  /// object belongs to someone else and Dispose only forgets the pointer. Every public way of
  /// creating a Job in this class passes true.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Used by the public constructors and factories to adopt a pointer returned from native code.
  /// The pointer is stored as given, so an IntPtr.Zero result produces a wrapper whose Dispose does
  /// nothing.
  /// </summary>
  internal Job(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Converts a Job argument into what the native entry points expect. A null argument becomes a
  /// zero handle with no owner, so null reaches native code as a null pointer instead of causing a
  /// NullReferenceException here.
  /// </summary>
  internal static HandleRef getCPtr(Job obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization. It shares the
  /// release logic with Dispose, so the native delete is reached through one path.
  /// </summary>
  ~Job() {
    Dispose();
  }

  /// <summary>
  /// Safe to call more than once. The first call releases the native object and zeroes the handle.
  /// Later calls find the zero handle and skip the release, so the native delete runs at most once
  /// per wrapper.
  /// </summary>
  public virtual void Dispose() {
    // Serializes concurrent Dispose calls, for example an explicit call racing the finalizer
    // thread, so two threads cannot both see a non-zero handle and delete it twice.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        // A non-owning wrapper skips the delete, but its handle is still cleared below.
        if (swigCMemOwn) {
          // The flag is cleared before the native delete is called. If the delete throws, a later
          // Dispose will not try to delete the same pointer again.
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_Job(swigCPtr);
        }
        // Clearing the handle is what makes repeated Dispose calls no-ops. Instance methods called
        // after this pass a zero handle to native code.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Called on every Dispose, including one that finds the handle already zero, so the
      // finalizer will not run once Dispose has been called.
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Creates a new native job through the parameterless native constructor, and this wrapper owns
  /// it.
  /// </summary>
  public Job() : this(TalmeVo234PINVOKE.new_Job__SWIG_0(), true) {
  }

  /// <summary>
  /// Asks native code to build a new job from src and owns the result. A null src is passed as a
  /// null pointer through getCPtr. The check on the next line turns any error reported by the
  /// native constructor into a managed exception.
  /// </summary>
  public Job(Job src) : this(TalmeVo234PINVOKE.new_Job__SWIG_1(Job.getCPtr(src)), true) {
    // Native code cannot throw across the P/Invoke boundary, so it records the error and this line
    // raises it once control is back in managed code. Without the check, a failed native
    // construction would return silently.
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Forwards to native code on every call; nothing is cached on the managed side, so the value
  /// reflects the native job at the moment of the call.
  /// </summary>
  public long GetJobID() {
    return TalmeVo234PINVOKE.Job_GetJobID(swigCPtr);
  }

  /// <summary>
  /// The native result arrives as an integer and is cast to JobType without a range check. A value
  /// outside the enum's named members yields an unnamed JobType value, not an exception.
  /// </summary>
  public JobType GetJobType() {
    return (JobType)TalmeVo234PINVOKE.Job_GetJobType(swigCPtr);
  }

  /// <summary>
  /// Queried live from native code on each call. As with GetJobType, the integer result is cast
  /// without validation.
  /// </summary>
  public JobState GetJobState() {
    return (JobState)TalmeVo234PINVOKE.Job_GetJobState(swigCPtr);
  }

  /// <summary>
  /// Each call wraps the returned pointer in a new JobResults marked as owning, so every result
  /// obtained here should be disposed separately from the Job.
  /// </summary>
  public JobResults GetReults() {
    return new JobResults(TalmeVo234PINVOKE.Job_GetReults(swigCPtr), true);
  }

  /// <summary>
  /// Wraps the returned pointer in a new owning Message on every call, so each returned Message
  /// needs its own disposal.
  /// </summary>
  public Message GetAbortMessage() {
    return new Message(TalmeVo234PINVOKE.Job_GetAbortMessage(swigCPtr), true);
  }

  /// <summary>
  /// Full-argument form. inputDataType is sent to native code as its underlying int value. Both
  /// path strings go through the wide-string marshaling helper, and only its pointer is passed.
  /// </summary>
  public static Job Make_ClassificationTrainJob(ClassificationTrainConfig traincfg, string modelSavePath, string baseModelPath, ClassificationTrainData trainData, ClassificationTrainData validationData, InputDataType inputDataType) {
    // The returned pointer is wrapped before the pending-error check. On failure, this ret is
    // never returned to the caller.
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_ClassificationTrainJob__SWIG_0(ClassificationTrainConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(baseModelPath).swigCPtr, ClassificationTrainData.getCPtr(trainData), ClassificationTrainData.getCPtr(validationData), (int)inputDataType), true);
    // The same check follows every factory below. It is what makes a native failure surface as a
    // managed exception, instead of leaving the caller with a Job whose native pointer may be
    // null.
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same as the overload above but omits inputDataType. It calls a separate native entry point, so
  /// this class supplies no value for the omitted argument.
  /// </summary>
  public static Job Make_ClassificationTrainJob(ClassificationTrainConfig traincfg, string modelSavePath, string baseModelPath, ClassificationTrainData trainData, ClassificationTrainData validationData) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_ClassificationTrainJob__SWIG_1(ClassificationTrainConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(baseModelPath).swigCPtr, ClassificationTrainData.getCPtr(trainData), ClassificationTrainData.getCPtr(validationData)), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Longest of the six classification-evaluation overloads, which call native entry points
  /// numbered 0 through 5. The threshold arrays and the eval list are passed as handles through
  /// their own getCPtr, so a null array reaches native code as a null pointer. The network height
  /// and width are passed unchanged as ulong.
  /// </summary>
  public static Job Make_ClassificationEvaluationJob(EvalList clsEvalList, string modelPath, string resultSavePath, ulong networkH, ulong networkW, bool visualDebug, ulong multiImgCount, FloatArray probThresholds, FloatArray uncertaintyThresholds, InputDataType inputDataType) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_ClassificationEvaluationJob__SWIG_0(EvalList.getCPtr(clsEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(resultSavePath).swigCPtr, networkH, networkW, visualDebug, multiImgCount, FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds), (int)inputDataType), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Drops inputDataType and routes to the next-numbered native entry point.
  /// </summary>
  public static Job Make_ClassificationEvaluationJob(EvalList clsEvalList, string modelPath, string resultSavePath, ulong networkH, ulong networkW, bool visualDebug, ulong multiImgCount, FloatArray probThresholds, FloatArray uncertaintyThresholds) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_ClassificationEvaluationJob__SWIG_1(EvalList.getCPtr(clsEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(resultSavePath).swigCPtr, networkH, networkW, visualDebug, multiImgCount, FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds)), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Drops uncertaintyThresholds as well. Each shorter overload removes exactly one trailing
  /// parameter from the previous one.
  /// </summary>
  public static Job Make_ClassificationEvaluationJob(EvalList clsEvalList, string modelPath, string resultSavePath, ulong networkH, ulong networkW, bool visualDebug, ulong multiImgCount, FloatArray probThresholds) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_ClassificationEvaluationJob__SWIG_2(EvalList.getCPtr(clsEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(resultSavePath).swigCPtr, networkH, networkW, visualDebug, multiImgCount, FloatArray.getCPtr(probThresholds)), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Drops probThresholds, leaving visualDebug and multiImgCount as the last arguments.
  /// </summary>
  public static Job Make_ClassificationEvaluationJob(EvalList clsEvalList, string modelPath, string resultSavePath, ulong networkH, ulong networkW, bool visualDebug, ulong multiImgCount) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_ClassificationEvaluationJob__SWIG_3(EvalList.getCPtr(clsEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(resultSavePath).swigCPtr, networkH, networkW, visualDebug, multiImgCount), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Drops multiImgCount. For example, a call with six arguments lands here and calls entry point
  /// 4.
  /// </summary>
  public static Job Make_ClassificationEvaluationJob(EvalList clsEvalList, string modelPath, string resultSavePath, ulong networkH, ulong networkW, bool visualDebug) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_ClassificationEvaluationJob__SWIG_4(EvalList.getCPtr(clsEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(resultSavePath).swigCPtr, networkH, networkW, visualDebug), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Shortest classification-evaluation form: the eval list, two paths and the network height and
  /// width. It routes to native entry point 5.
  /// </summary>
  public static Job Make_ClassificationEvaluationJob(EvalList clsEvalList, string modelPath, string resultSavePath, ulong networkH, ulong networkW) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_ClassificationEvaluationJob__SWIG_5(EvalList.getCPtr(clsEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(resultSavePath).swigCPtr, networkH, networkW), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Segmentation training mirrors classification training, except that it takes segmentation
  /// config and data types. Its config and both data sets are passed as handles.
  /// </summary>
  public static Job Make_SegmentationTrainJob(SegmentationTrainConfig traincfg, string modelSavePath, string baseModelPath, SegmentationTrainData trainData, SegmentationTrainData validationData, InputDataType inputDataType) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_SegmentationTrainJob__SWIG_0(SegmentationTrainConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(baseModelPath).swigCPtr, SegmentationTrainData.getCPtr(trainData), SegmentationTrainData.getCPtr(validationData), (int)inputDataType), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Omits inputDataType and calls the second native segmentation-training entry point.
  /// </summary>
  public static Job Make_SegmentationTrainJob(SegmentationTrainConfig traincfg, string modelSavePath, string baseModelPath, SegmentationTrainData trainData, SegmentationTrainData validationData) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_SegmentationTrainJob__SWIG_1(SegmentationTrainConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(baseModelPath).swigCPtr, SegmentationTrainData.getCPtr(trainData), SegmentationTrainData.getCPtr(validationData)), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Longest of the seven segmentation-evaluation overloads, which call entry points 0 through 6.
  /// Unlike classification evaluation, it has no visualDebug argument. It adds a size array and a
  /// bool array after multiImgCount, each passed by handle.
  /// </summary>
  public static Job Make_SegmentationEvaluationJob(EvalList segEvalList, string modelPath, string resultSavePath, ulong networkH, ulong networkW, ulong multiImgCount, SizeArray minDetectSizes, BoolArray minRectWorkANDCondition, FloatArray probThresholds, FloatArray uncertaintyThresholds, InputDataType inputDataType) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_SegmentationEvaluationJob__SWIG_0(EvalList.getCPtr(segEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(resultSavePath).swigCPtr, networkH, networkW, multiImgCount, SizeArray.getCPtr(minDetectSizes), BoolArray.getCPtr(minRectWorkANDCondition), FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds), (int)inputDataType), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Drops inputDataType.
  /// </summary>
  public static Job Make_SegmentationEvaluationJob(EvalList segEvalList, string modelPath, string resultSavePath, ulong networkH, ulong networkW, ulong multiImgCount, SizeArray minDetectSizes, BoolArray minRectWorkANDCondition, FloatArray probThresholds, FloatArray uncertaintyThresholds) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_SegmentationEvaluationJob__SWIG_1(EvalList.getCPtr(segEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(resultSavePath).swigCPtr, networkH, networkW, multiImgCount, SizeArray.getCPtr(minDetectSizes), BoolArray.getCPtr(minRectWorkANDCondition), FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds)), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Drops uncertaintyThresholds.
  /// </summary>
  public static Job Make_SegmentationEvaluationJob(EvalList segEvalList, string modelPath, string resultSavePath, ulong networkH, ulong networkW, ulong multiImgCount, SizeArray minDetectSizes, BoolArray minRectWorkANDCondition, FloatArray probThresholds) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_SegmentationEvaluationJob__SWIG_2(EvalList.getCPtr(segEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(resultSavePath).swigCPtr, networkH, networkW, multiImgCount, SizeArray.getCPtr(minDetectSizes), BoolArray.getCPtr(minRectWorkANDCondition), FloatArray.getCPtr(probThresholds)), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Drops probThresholds, so only the size and bool arrays remain after multiImgCount.
  /// </summary>
  public static Job Make_SegmentationEvaluationJob(EvalList segEvalList, string modelPath, string resultSavePath, ulong networkH, ulong networkW, ulong multiImgCount, SizeArray minDetectSizes, BoolArray minRectWorkANDCondition) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_SegmentationEvaluationJob__SWIG_3(EvalList.getCPtr(segEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(resultSavePath).swigCPtr, networkH, networkW, multiImgCount, SizeArray.getCPtr(minDetectSizes), BoolArray.getCPtr(minRectWorkANDCondition)), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Drops minRectWorkANDCondition.
  /// </summary>
  public static Job Make_SegmentationEvaluationJob(EvalList segEvalList, string modelPath, string resultSavePath, ulong networkH, ulong networkW, ulong multiImgCount, SizeArray minDetectSizes) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_SegmentationEvaluationJob__SWIG_4(EvalList.getCPtr(segEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(resultSavePath).swigCPtr, networkH, networkW, multiImgCount, SizeArray.getCPtr(minDetectSizes)), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Drops minDetectSizes. multiImgCount is now the final argument.
  /// </summary>
  public static Job Make_SegmentationEvaluationJob(EvalList segEvalList, string modelPath, string resultSavePath, ulong networkH, ulong networkW, ulong multiImgCount) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_SegmentationEvaluationJob__SWIG_5(EvalList.getCPtr(segEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(resultSavePath).swigCPtr, networkH, networkW, multiImgCount), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Shortest segmentation-evaluation form. A five-argument call resolves here and calls entry
  /// point 6.
  /// </summary>
  public static Job Make_SegmentationEvaluationJob(EvalList segEvalList, string modelPath, string resultSavePath, ulong networkH, ulong networkW) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_SegmentationEvaluationJob__SWIG_6(EvalList.getCPtr(segEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(resultSavePath).swigCPtr, networkH, networkW), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Detection training follows the same shape as the other training factories, with detection
  /// config and data types.
  /// </summary>
  public static Job Make_DetectionTrainJob(DetectionTrainConfig traincfg, string modelSavePath, string baseModelPath, DetectionTrainData trainData, DetectionTrainData validationData, InputDataType inputDataType) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_DetectionTrainJob__SWIG_0(DetectionTrainConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(baseModelPath).swigCPtr, DetectionTrainData.getCPtr(trainData), DetectionTrainData.getCPtr(validationData), (int)inputDataType), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Omits inputDataType and uses the second detection-training entry point.
  /// </summary>
  public static Job Make_DetectionTrainJob(DetectionTrainConfig traincfg, string modelSavePath, string baseModelPath, DetectionTrainData trainData, DetectionTrainData validationData) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_DetectionTrainJob__SWIG_1(DetectionTrainConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(baseModelPath).swigCPtr, DetectionTrainData.getCPtr(trainData), DetectionTrainData.getCPtr(validationData)), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Longest of the nine detection-evaluation overloads, which call entry points 0 through 8.
  /// Unlike the other evaluation factories, it takes no resultSavePath, so only modelPath is
  /// marshaled as a string. The two float thresholds are passed by value after the arrays.
  /// </summary>
  public static Job Make_DetectionEvaluationJob(EvalList segEvalList, string modelPath, ulong networkH, ulong networkW, ulong multiImgCount, SizeArray minRectSizes, BoolArray minRectWorkANDCondition, FloatArray probThresholds, FloatArray uncertaintyThresholds, float iouThreshold, float confidenceThreshold, InputDataType inputDataType) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_DetectionEvaluationJob__SWIG_0(EvalList.getCPtr(segEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, networkH, networkW, multiImgCount, SizeArray.getCPtr(minRectSizes), BoolArray.getCPtr(minRectWorkANDCondition), FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds), iouThreshold, confidenceThreshold, (int)inputDataType), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Drops inputDataType and keeps both float thresholds.
  /// </summary>
  public static Job Make_DetectionEvaluationJob(EvalList segEvalList, string modelPath, ulong networkH, ulong networkW, ulong multiImgCount, SizeArray minRectSizes, BoolArray minRectWorkANDCondition, FloatArray probThresholds, FloatArray uncertaintyThresholds, float iouThreshold, float confidenceThreshold) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_DetectionEvaluationJob__SWIG_1(EvalList.getCPtr(segEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, networkH, networkW, multiImgCount, SizeArray.getCPtr(minRectSizes), BoolArray.getCPtr(minRectWorkANDCondition), FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds), iouThreshold, confidenceThreshold), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Drops confidenceThreshold, keeping iouThreshold as the last argument.
  /// </summary>
  public static Job Make_DetectionEvaluationJob(EvalList segEvalList, string modelPath, ulong networkH, ulong networkW, ulong multiImgCount, SizeArray minRectSizes, BoolArray minRectWorkANDCondition, FloatArray probThresholds, FloatArray uncertaintyThresholds, float iouThreshold) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_DetectionEvaluationJob__SWIG_2(EvalList.getCPtr(segEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, networkH, networkW, multiImgCount, SizeArray.getCPtr(minRectSizes), BoolArray.getCPtr(minRectWorkANDCondition), FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds), iouThreshold), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Drops iouThreshold, so no float scalars are passed.
  /// </summary>
  public static Job Make_DetectionEvaluationJob(EvalList segEvalList, string modelPath, ulong networkH, ulong networkW, ulong multiImgCount, SizeArray minRectSizes, BoolArray minRectWorkANDCondition, FloatArray probThresholds, FloatArray uncertaintyThresholds) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_DetectionEvaluationJob__SWIG_3(EvalList.getCPtr(segEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, networkH, networkW, multiImgCount, SizeArray.getCPtr(minRectSizes), BoolArray.getCPtr(minRectWorkANDCondition), FloatArray.getCPtr(probThresholds), FloatArray.getCPtr(uncertaintyThresholds)), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Drops uncertaintyThresholds.
  /// </summary>
  public static Job Make_DetectionEvaluationJob(EvalList segEvalList, string modelPath, ulong networkH, ulong networkW, ulong multiImgCount, SizeArray minRectSizes, BoolArray minRectWorkANDCondition, FloatArray probThresholds) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_DetectionEvaluationJob__SWIG_4(EvalList.getCPtr(segEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, networkH, networkW, multiImgCount, SizeArray.getCPtr(minRectSizes), BoolArray.getCPtr(minRectWorkANDCondition), FloatArray.getCPtr(probThresholds)), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Drops probThresholds.
  /// </summary>
  public static Job Make_DetectionEvaluationJob(EvalList segEvalList, string modelPath, ulong networkH, ulong networkW, ulong multiImgCount, SizeArray minRectSizes, BoolArray minRectWorkANDCondition) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_DetectionEvaluationJob__SWIG_5(EvalList.getCPtr(segEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, networkH, networkW, multiImgCount, SizeArray.getCPtr(minRectSizes), BoolArray.getCPtr(minRectWorkANDCondition)), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Drops minRectWorkANDCondition.
  /// </summary>
  public static Job Make_DetectionEvaluationJob(EvalList segEvalList, string modelPath, ulong networkH, ulong networkW, ulong multiImgCount, SizeArray minRectSizes) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_DetectionEvaluationJob__SWIG_6(EvalList.getCPtr(segEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, networkH, networkW, multiImgCount, SizeArray.getCPtr(minRectSizes)), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Drops minRectSizes. For example, five arguments resolve here and call entry point 7.
  /// </summary>
  public static Job Make_DetectionEvaluationJob(EvalList segEvalList, string modelPath, ulong networkH, ulong networkW, ulong multiImgCount) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_DetectionEvaluationJob__SWIG_7(EvalList.getCPtr(segEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, networkH, networkW, multiImgCount), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Shortest detection-evaluation form, with a four-argument call routing to entry point 8.
  /// Overload resolution picks the entry point purely by argument count, since the parameter types
  /// are a common prefix of the longer overloads.
  /// </summary>
  public static Job Make_DetectionEvaluationJob(EvalList segEvalList, string modelPath, ulong networkH, ulong networkW) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_DetectionEvaluationJob__SWIG_8(EvalList.getCPtr(segEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, networkH, networkW), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Has a single form with no overloads and no baseModelPath. Only one path string is marshaled,
  /// and the config and both data sets are passed by handle.
  /// </summary>
  public static Job Make_OneClassSegmentationTrainJob(OneClassSegmentationTrainConfig traincfg, string modelSavePath, OneClassSegmentationTrainData trainData, OneClassSegmentationTrainData validationData) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_OneClassSegmentationTrainJob(OneClassSegmentationTrainConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr, OneClassSegmentationTrainData.getCPtr(trainData), OneClassSegmentationTrainData.getCPtr(validationData)), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Has a single form. The Size argument is passed by handle, so a null Size reaches native code
  /// as a null pointer, not as a zero size.
  /// </summary>
  public static Job Make_OneClassSegmentationEvalJob(EvalList segEvalList, string modelPath, string resultSavePath, Size normWindowSize) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_OneClassSegmentationEvalJob(EvalList.getCPtr(segEvalList), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelPath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(resultSavePath).swigCPtr, Size.getCPtr(normWindowSize)), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes a single training data set, with no validation set, unlike the other training factories.
  /// inputDataType is cast to int as elsewhere.
  /// </summary>
  public static Job Make_ClassificationLabelNoiseDetectionTrainJob(LabelNoiseDetectorConfig traincfg, string modelSavePath, string baseModelPath, ClassificationTrainData trainData, InputDataType inputDataType) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_ClassificationLabelNoiseDetectionTrainJob__SWIG_0(LabelNoiseDetectorConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(baseModelPath).swigCPtr, ClassificationTrainData.getCPtr(trainData), (int)inputDataType), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Omits inputDataType and calls the second native entry point for this job kind.
  /// </summary>
  public static Job Make_ClassificationLabelNoiseDetectionTrainJob(LabelNoiseDetectorConfig traincfg, string modelSavePath, string baseModelPath, ClassificationTrainData trainData) {
    Job ret = new Job(TalmeVo234PINVOKE.Job_Make_ClassificationLabelNoiseDetectionTrainJob__SWIG_1(LabelNoiseDetectorConfig.getCPtr(traincfg), new TalmeVo234PINVOKE.SWIGWStringMarshal(modelSavePath).swigCPtr, new TalmeVo234PINVOKE.SWIGWStringMarshal(baseModelPath).swigCPtr, ClassificationTrainData.getCPtr(trainData)), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Asks native code about the job itself. This is separate from whether the managed handle is
  /// zero, which only Dispose changes on this class.
  /// </summary>
  public bool isEmpty() {
    return TalmeVo234PINVOKE.Job_isEmpty(swigCPtr);
  }

}

}
