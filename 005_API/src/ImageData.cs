/*
 * Wraps a native image object behind a managed handle, with constructors that build it from a byte
 * buffer, a file path, another image or bare dimensions. Other calls push more images, copy pixels
 * out, set a region of interest, query size and format, and save. Every instance method forwards
 * its handle to a TalmeVo234PINVOKE function and casts integer results to Status or DepthType.
 * Constructors and the mask factories give the wrapper ownership, so Dispose or the finalizer
 * deletes the native image once. Every call taking a Rect, and the copy constructor, rethrows a
 * pending native exception right after the call.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class ImageData : IDisposable {
  /// <summary>
  /// Pairs the native pointer with this wrapper, so the wrapper is not collected while a native
  /// call that uses the pointer is still running. It is set to zero after Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native image. When false, Dispose only drops the handle
  /// and leaves the object alone.
  /// </summary>
  protected bool swigCMemOwn;

  internal ImageData(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ImageData obj) {
    // A null wrapper maps to a zero pointer, so native calls receive a null object instead of the
    // null dereference failing here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~ImageData() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is cleared before the delete and the handle is zeroed after it, so a second
          // Dispose, from code or from the finalizer, skips the delete.
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_ImageData(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Called even for non-owning or already-disposed wrappers, so the finalizer never runs
      // afterwards.
      GC.SuppressFinalize(this);
    }
  }

  public ImageData() : this(TalmeVo234PINVOKE.new_ImageData__SWIG_0(), true) {
  }

  /// <summary>
  /// The depth enum is passed as its int value. A native error raised during construction is turned
  /// into a managed exception right after the call.
  /// </summary>
  public ImageData(byte[] dataPtr, ulong step, ulong width, ulong height, ulong channel, Rect roi, DepthType depth) : this(TalmeVo234PINVOKE.new_ImageData__SWIG_1(dataPtr, step, width, height, channel, Rect.getCPtr(roi), (int)depth), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public ImageData(byte[] dataPtr, ulong step, ulong width, ulong height, ulong channel, Rect roi) : this(TalmeVo234PINVOKE.new_ImageData__SWIG_2(dataPtr, step, width, height, channel, Rect.getCPtr(roi)), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public ImageData(byte[] dataPtr, ulong step, ulong width, ulong height, ulong channel) : this(TalmeVo234PINVOKE.new_ImageData__SWIG_3(dataPtr, step, width, height, channel), true) {
  }

  /// <summary>
  /// The path is marshalled as a wide string before the native constructor receives it.
  /// </summary>
  public ImageData(string paths, Rect roi, ulong channel, DepthType depth) : this(TalmeVo234PINVOKE.new_ImageData__SWIG_4(new TalmeVo234PINVOKE.SWIGWStringMarshal(paths).swigCPtr, Rect.getCPtr(roi), channel, (int)depth), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public ImageData(string paths, Rect roi, ulong channel) : this(TalmeVo234PINVOKE.new_ImageData__SWIG_5(new TalmeVo234PINVOKE.SWIGWStringMarshal(paths).swigCPtr, Rect.getCPtr(roi), channel), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public ImageData(string paths, Rect roi) : this(TalmeVo234PINVOKE.new_ImageData__SWIG_6(new TalmeVo234PINVOKE.SWIGWStringMarshal(paths).swigCPtr, Rect.getCPtr(roi)), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public ImageData(string paths) : this(TalmeVo234PINVOKE.new_ImageData__SWIG_7(new TalmeVo234PINVOKE.SWIGWStringMarshal(paths).swigCPtr), true) {
  }

  public ImageData(ulong step, ulong width, ulong height, ulong channel, DepthType depth) : this(TalmeVo234PINVOKE.new_ImageData__SWIG_8(step, width, height, channel, (int)depth), true) {
  }

  public ImageData(ulong step, ulong width, ulong height, ulong channel) : this(TalmeVo234PINVOKE.new_ImageData__SWIG_9(step, width, height, channel), true) {
  }

  /// <summary>
  /// The native result code comes back as a Status. No exception check happens here, so failures
  /// show only in that value.
  /// </summary>
  public Status PushImage(byte[] dataPtr, ulong step, ulong width, ulong height, ulong channel, bool copyOption, DepthType depth) {
    return (Status)TalmeVo234PINVOKE.ImageData_PushImage__SWIG_0(swigCPtr, dataPtr, step, width, height, channel, copyOption, (int)depth);
  }

  public Status PushImage(byte[] dataPtr, ulong step, ulong width, ulong height, ulong channel, bool copyOption) {
    return (Status)TalmeVo234PINVOKE.ImageData_PushImage__SWIG_1(swigCPtr, dataPtr, step, width, height, channel, copyOption);
  }

  /// <summary>
  /// bufferByteSize travels separately from the array, so the two are not checked against each
  /// other in this method.
  /// </summary>
  public Status CopyToBuffer(byte[] buffer, ulong bufferByteSize, int index) {
    return (Status)TalmeVo234PINVOKE.ImageData_CopyToBuffer__SWIG_0(swigCPtr, buffer, bufferByteSize, index);
  }

  public Status CopyToBuffer(byte[] buffer, ulong bufferByteSize) {
    return (Status)TalmeVo234PINVOKE.ImageData_CopyToBuffer__SWIG_1(swigCPtr, buffer, bufferByteSize);
  }

  public Status SetRoi(Rect roi) {
    // The result is held until the pending-exception check passes, so a native error surfaces as
    // an exception rather than as a Status.
    int ret = TalmeVo234PINVOKE.ImageData_SetRoi(swigCPtr, Rect.getCPtr(roi));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return (Status)ret;
  }

  public ulong GetStep() {
    return TalmeVo234PINVOKE.ImageData_GetStep(swigCPtr);
  }

  public ulong GetWidth() {
    return TalmeVo234PINVOKE.ImageData_GetWidth(swigCPtr);
  }

  public ulong GetHeight() {
    return TalmeVo234PINVOKE.ImageData_GetHeight(swigCPtr);
  }

  public ulong GetChannel() {
    return TalmeVo234PINVOKE.ImageData_GetChannel(swigCPtr);
  }

  public DepthType GetDepth() {
    return (DepthType)TalmeVo234PINVOKE.ImageData_GetDepth(swigCPtr);
  }

  public Rect GetRoi() {
    // The returned Rect owns its native object and deletes it on its own Dispose, independently of
    // this image.
    return new Rect(TalmeVo234PINVOKE.ImageData_GetRoi(swigCPtr), true);
  }

  public Status GetStatus() {
    return (Status)TalmeVo234PINVOKE.ImageData_GetStatus(swigCPtr);
  }

  public bool GetCopyOption() {
    return TalmeVo234PINVOKE.ImageData_GetCopyOption(swigCPtr);
  }

  public bool Empty() {
    return TalmeVo234PINVOKE.ImageData_Empty(swigCPtr);
  }

  public int GetImageCount() {
    return TalmeVo234PINVOKE.ImageData_GetImageCount(swigCPtr);
  }

  /// <summary>
  /// Builds a separate native image from src. A null src reaches the native side as a zero pointer
  /// through getCPtr.
  /// </summary>
  public ImageData(ImageData src) : this(TalmeVo234PINVOKE.new_ImageData__SWIG_10(ImageData.getCPtr(src)), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

  public static ImageData CreateMaskImageFromJson(ulong width, ulong height, string json, Rect roi) {
    // The result is wrapped as an owning ImageData before the exception check, so its finalizer
    // can still delete the native image if the check throws.
    ImageData ret = new ImageData(TalmeVo234PINVOKE.ImageData_CreateMaskImageFromJson__SWIG_0(width, height, new TalmeVo234PINVOKE.SWIGWStringMarshal(json).swigCPtr, Rect.getCPtr(roi)), true);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static ImageData CreateMaskImageFromJson(ulong width, ulong height, string json) {
    ImageData ret = new ImageData(TalmeVo234PINVOKE.ImageData_CreateMaskImageFromJson__SWIG_1(width, height, new TalmeVo234PINVOKE.SWIGWStringMarshal(json).swigCPtr), true);
    return ret;
  }

  public bool Save(string paths, int idx) {
    // Unlike the path constructors, Save marshals the path with the non-wide string marshaller.
    // Its bool result is returned without an exception check.
    return TalmeVo234PINVOKE.ImageData_Save__SWIG_0(swigCPtr, new TalmeVo234PINVOKE.SWIGStringMarshal(paths).swigCPtr, idx);
  }

  public bool Save(string paths) {
    return TalmeVo234PINVOKE.ImageData_Save__SWIG_1(swigCPtr, new TalmeVo234PINVOKE.SWIGStringMarshal(paths).swigCPtr);
  }

}

}
