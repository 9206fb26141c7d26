/*
 * Holds a native configuration for label-noise detection that the wrapper owns whenever it is
 * built through a public constructor. The overloads drop trailing arguments in turn: imageDepth,
 * then multiImgCount, then inputDataType. Each calls its own native entry, so omitted values are
 * settled on the native side. Enum arguments are cast to int before crossing. GetStatus reports
 * the native state, while _GetInternal and _resetInternal pass an untyped pointer out and in.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class LabelNoiseDetectorConfig : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when Dispose must delete the native config.
  /// </summary>
  protected bool swigCMemOwn;

  internal LabelNoiseDetectorConfig(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LabelNoiseDetectorConfig obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LabelNoiseDetectorConfig() {
    Dispose();
  }

  /// <summary>
  /// Locked against a concurrent finalizer call; clearing the flag before the delete and zeroing
  /// the handle make repeated calls harmless.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_LabelNoiseDetectorConfig(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Calls a separate native entry with no arguments.
  /// </summary>
  public LabelNoiseDetectorConfig() : this(TalmeVo234PINVOKE.new_LabelNoiseDetectorConfig__SWIG_0(), true) {
  }

  /// <summary>
  /// InputDataType and DepthType cross as plain ints, so the native side must share their
  /// numbering.
  /// </summary>
  public LabelNoiseDetectorConfig(int numberOfClasses, int modelCapacity, int imageHeight, int imageWidth, int imageChannel, InputDataType inputDataType, int multiImgCount, DepthType imageDepth) : this(TalmeVo234PINVOKE.new_LabelNoiseDetectorConfig__SWIG_1(numberOfClasses, modelCapacity, imageHeight, imageWidth, imageChannel, (int)inputDataType, multiImgCount, (int)imageDepth), true) {
  }

  public LabelNoiseDetectorConfig(int numberOfClasses, int modelCapacity, int imageHeight, int imageWidth, int imageChannel, InputDataType inputDataType, int multiImgCount) : this(TalmeVo234PINVOKE.new_LabelNoiseDetectorConfig__SWIG_2(numberOfClasses, modelCapacity, imageHeight, imageWidth, imageChannel, (int)inputDataType, multiImgCount), true) {
  }

  public LabelNoiseDetectorConfig(int numberOfClasses, int modelCapacity, int imageHeight, int imageWidth, int imageChannel, InputDataType inputDataType) : this(TalmeVo234PINVOKE.new_LabelNoiseDetectorConfig__SWIG_3(numberOfClasses, modelCapacity, imageHeight, imageWidth, imageChannel, (int)inputDataType), true) {
  }

  public LabelNoiseDetectorConfig(int numberOfClasses, int modelCapacity, int imageHeight, int imageWidth, int imageChannel) : this(TalmeVo234PINVOKE.new_LabelNoiseDetectorConfig__SWIG_4(numberOfClasses, modelCapacity, imageHeight, imageWidth, imageChannel), true) {
  }

  /// <summary>
  /// A zero pointer yields null; otherwise the wrapper is created with ownership false, so
  /// disposing it never deletes the native object.
  /// </summary>
  public SWIGTYPE_p_void _GetInternal() {
    IntPtr cPtr = TalmeVo234PINVOKE.LabelNoiseDetectorConfig__GetInternal(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

  public Status GetStatus() {
    return (Status)TalmeVo234PINVOKE.LabelNoiseDetectorConfig_GetStatus(swigCPtr);
  }

  /// <summary>
  /// _new is passed by handle, so a null wrapper becomes a null pointer; no pending-exception check
  /// follows.
  /// </summary>
  public Status _resetInternal(SWIGTYPE_p_void _new) {
    return (Status)TalmeVo234PINVOKE.LabelNoiseDetectorConfig__resetInternal(swigCPtr, SWIGTYPE_p_void.getCPtr(_new));
  }

}

}
