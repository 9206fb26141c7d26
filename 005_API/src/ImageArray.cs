/*
 * Wraps a native array of images created at a given size and hands out each element as an
 * ImageData.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class ImageArray : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ImageArray(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ImageArray obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ImageArray() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_ImageArray(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public ImageArray(ulong size) : this(TalmeVo234PINVOKE.new_ImageArray(size), true) {
  }

  public ImageData GetAt(ulong idx) {
    // ImageData receives true as its second argument, which in these wrappers marks the pointer as
    // owned by the new object.
    return new ImageData(TalmeVo234PINVOKE.ImageArray_GetAt(swigCPtr, idx), true);
  }

}

}
