/*
 * Wraps a native rectangle whose x, y, width and height are read and written straight through
 * native getter and setter calls, so no value is held on the C# side. It can be built empty, from
 * four bounds, or from four bounds plus a class number.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class Rect : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Used when a pointer comes back from native code, as RectArray.GetAt does with ownership set to
  /// true.
  /// </summary>
  internal Rect(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Rect obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Rect() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_Rect(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public ulong x {
    set {
      TalmeVo234PINVOKE.Rect_x_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.Rect_x_get(swigCPtr);
    } 
  }

  public ulong y {
    set {
      TalmeVo234PINVOKE.Rect_y_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.Rect_y_get(swigCPtr);
    } 
  }

  public ulong width {
    set {
      TalmeVo234PINVOKE.Rect_width_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.Rect_width_get(swigCPtr);
    } 
  }

  public ulong height {
    set {
      TalmeVo234PINVOKE.Rect_height_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.Rect_height_get(swigCPtr);
    } 
  }

  public Rect() : this(TalmeVo234PINVOKE.new_Rect__SWIG_0(), true) {
  }

  public Rect(ulong x, ulong y, ulong width, ulong height) : this(TalmeVo234PINVOKE.new_Rect__SWIG_1(x, y, width, height), true) {
  }

  /// <summary>
  /// classNumber goes only to the native constructor; this wrapper has no property to read it back.
  /// </summary>
  public Rect(ulong x, ulong y, ulong width, ulong height, ulong classNumber) : this(TalmeVo234PINVOKE.new_Rect__SWIG_2(x, y, width, height, classNumber), true) {
  }

}

}
