/*
 * Wraps a native message holding wide-character text, a size, a MessageType, a model file path and
 * validation figures. Text goes in through SWIGWStringMarshal and comes out through
 * Marshal.PtrToStringUni, so it is read as UTF-16. Public constructors, like JobManager's getters,
 * build owning wrappers, and Dispose deletes the native message once.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class Message : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when Dispose must delete the native message.
  /// </summary>
  protected bool swigCMemOwn;

  internal Message(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Message obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Message() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_Message(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The values mirror native integers; GetMsgType casts without validation.
  /// </summary>
  public enum MessageType {
    MSG_UNKNOWN = 0,
    MSG_GENERAL = 1,
    MSG_TRAIN_VALIDATIONLOSS = 2,
    MSG_TRAIN_MODELSAVE = 3,
    MSG_ERR = 4
  }

  public Message() : this(TalmeVo234PINVOKE.new_Message__SWIG_0(), true) {
  }

  /// <summary>
  /// size is passed separately and is not computed from data's length here.
  /// </summary>
  public Message(string data, long size, Message.MessageType msgt) : this(TalmeVo234PINVOKE.new_Message__SWIG_1(new TalmeVo234PINVOKE.SWIGWStringMarshal(data).swigCPtr, size, (int)msgt), true) {
  }

  public string GetData() {
    // PtrToStringUni returns null when the native pointer is zero.
    return Marshal.PtrToStringUni(TalmeVo234PINVOKE.Message_GetData(swigCPtr));
  }

  public long GetSize() {
    return TalmeVo234PINVOKE.Message_GetSize(swigCPtr);
  }

  public Message.MessageType GetMsgType() {
    return (Message.MessageType)TalmeVo234PINVOKE.Message_GetMsgType(swigCPtr);
  }

  public string GetModelFilePath() {
    return Marshal.PtrToStringUni(TalmeVo234PINVOKE.Message_GetModelFilePath(swigCPtr));
  }

  /// <summary>
  /// All four values come back by ref, with no Status to tell whether they were set.
  /// </summary>
  public void GetValidationInfo(ref float minLoss, ref int minIteration, ref float recentLoss, ref int recentIteration) {
    TalmeVo234PINVOKE.Message_GetValidationInfo(swigCPtr, ref minLoss, ref minIteration, ref recentLoss, ref recentIteration);
  }

  public bool isEmpty() {
    return TalmeVo234PINVOKE.Message_isEmpty(swigCPtr);
  }

  /// <summary>
  /// A null src becomes a null pointer, and any native error is rethrown before the caller gets the
  /// copy.
  /// </summary>
  public Message(Message src) : this(TalmeVo234PINVOKE.new_Message__SWIG_2(Message.getCPtr(src)), true) {
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
  }

}

}
