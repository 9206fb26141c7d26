/*
 * Wraps a native two-dimensional k-means. Points are added one at a time with Push2dItem, and
 * GetItemLength reports how many are held. CalcKmeans then groups them into clusterCnt clusters
 * and returns the centers through a caller-supplied FloatArray. Both CalcKmeans overloads rethrow
 * native errors, and the owning wrapper deletes the native object on Dispose.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class kmeans2d : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal kmeans2d(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(kmeans2d obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~kmeans2d() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_kmeans2d(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Passed as its integer value, and only through the three-argument CalcKmeans.
  /// </summary>
  public enum ResultOpt {
    NON = 0,
    CLUSTOR_PRIOR = 1,
    DIM_PRIOR = 2
  }

  public kmeans2d() : this(TalmeVo234PINVOKE.new_kmeans2d(), true) {
  }

  public ulong GetItemLength() {
    return TalmeVo234PINVOKE.kmeans2d_GetItemLength(swigCPtr);
  }

  public void Push2dItem(float x, float y) {
    TalmeVo234PINVOKE.kmeans2d_Push2dItem(swigCPtr, x, y);
  }

  /// <summary>
  /// Push the points before this call; the centers come back in the caller's array, and any native
  /// error is rethrown after the call.
  /// </summary>
  public Status CalcKmeans(ulong clusterCnt, FloatArray resultCenters, kmeans2d.ResultOpt resOpt) {
    Status ret = (Status)TalmeVo234PINVOKE.kmeans2d_CalcKmeans__SWIG_0(swigCPtr, clusterCnt, FloatArray.getCPtr(resultCenters), (int)resOpt);
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Omits resOpt and calls a separate native entry, so the ordering used there is settled
  /// natively.
  /// </summary>
  public Status CalcKmeans(ulong clusterCnt, FloatArray resultCenters) {
    Status ret = (Status)TalmeVo234PINVOKE.kmeans2d_CalcKmeans__SWIG_1(swigCPtr, clusterCnt, FloatArray.getCPtr(resultCenters));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
