/*
 * Exposes a native job scheduler through static calls only: each method forwards its arguments to
 * a TalmeVo234PINVOKE entry point and casts the returned integer to Status. Where a Job or a
 * wrapped array is passed, the method then checks SWIGPendingException and rethrows any exception
 * the native side recorded. Caller-created arrays such as Int64Array and DeviceDescriptorArray go
 * in by handle and are read back after the call. Instances hold only a native pointer and an
 * ownership flag, which none of the static methods use.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class JobManager : global::System.IDisposable {
  /// <summary>
  /// HandleRef keeps this wrapper reachable for the length of a platform call, so the finalizer
  /// cannot run while native code still uses the pointer.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object; Dispose clears it before deleting, so
  /// the delete runs at most once.
  /// </summary>
  protected bool swigCMemOwn;

  internal JobManager(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so native code receives a null pointer instead of the
  /// call throwing on the managed side.
  /// </summary>
  internal static HandleRef getCPtr(JobManager obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~JobManager() {
    Dispose();
  }

  /// <summary>
  /// The lock stops a Dispose racing the finalizer from deleting twice. The handle is zeroed even
  /// when the object is not owned, so a repeated Dispose finds IntPtr.Zero and does nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_JobManager(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public static Status RegisterJob(Job job) {
    Status ret = (Status)TalmeVo234PINVOKE.JobManager_RegisterJob(Job.getCPtr(job));
    // Surfaces, as a managed exception, an error the native layer stored during the call; ret is
    // discarded in that case.
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The caller creates the array and reads the IDs from it afterwards; a null array reaches native
  /// code as a null pointer.
  /// </summary>
  public static Status GetActiveJobs(Int64Array outActiveJobIDs) {
    Status ret = (Status)TalmeVo234PINVOKE.JobManager_GetActiveJobs(Int64Array.getCPtr(outActiveJobIDs));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Status GetAllCompeletedJobs(Int64Array outCompletedJobIDs) {
    Status ret = (Status)TalmeVo234PINVOKE.JobManager_GetAllCompeletedJobs(Int64Array.getCPtr(outCompletedJobIDs));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Status GetWaitedJobsOrder(Int64Array outWaitedJobIDs) {
    Status ret = (Status)TalmeVo234PINVOKE.JobManager_GetWaitedJobsOrder(Int64Array.getCPtr(outWaitedJobIDs));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// These integer-only calls return the native status directly, with no pending-exception check
  /// after them.
  /// </summary>
  public static Status SwapJobsOrder(int jobsID1, int jobsID2) {
    return (Status)TalmeVo234PINVOKE.JobManager_SwapJobsOrder(jobsID1, jobsID2);
  }

  /// <summary>
  /// The returned Message is built with ownership true, so disposing it, or letting the finalizer
  /// run, deletes the native message.
  /// </summary>
  public static Message GetJobSchedulingMessage() {
    return new Message(TalmeVo234PINVOKE.JobManager_GetJobSchedulingMessage(), true);
  }

  public static Message GetJobMessage(int jobID) {
    return new Message(TalmeVo234PINVOKE.JobManager_GetJobMessage(jobID), true);
  }

  public static Status StopRequest(int jobID) {
    return (Status)TalmeVo234PINVOKE.JobManager_StopRequest(jobID);
  }

  public static Status UnregisterRequest(int jobID) {
    return (Status)TalmeVo234PINVOKE.JobManager_UnregisterRequest(jobID);
  }

  public static Status GetFreeDevice(DeviceDescriptorArray devDescArr) {
    Status ret = (Status)TalmeVo234PINVOKE.JobManager_GetFreeDevice(DeviceDescriptorArray.getCPtr(devDescArr));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Status GetRunningDevice(int jobID, DeviceDescriptorArray devDescArr) {
    Status ret = (Status)TalmeVo234PINVOKE.JobManager_GetRunningDevice(jobID, DeviceDescriptorArray.getCPtr(devDescArr));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Status StopAllJobsRequest() {
    return (Status)TalmeVo234PINVOKE.JobManager_StopAllJobsRequest();
  }

  public static Status SetTargetDevices(DeviceDescriptorArray targetDevices) {
    Status ret = (Status)TalmeVo234PINVOKE.JobManager_SetTargetDevices(DeviceDescriptorArray.getCPtr(targetDevices));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Status GetTargetDevices(DeviceDescriptorArray targetDevices) {
    Status ret = (Status)TalmeVo234PINVOKE.JobManager_GetTargetDevices(DeviceDescriptorArray.getCPtr(targetDevices));
    if (TalmeVo234PINVOKE.SWIGPendingException.Pending) throw TalmeVo234PINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The counts are read straight from the native side and carry no Status.
  /// </summary>
  public static long GetCompletedJobsCount() {
    return TalmeVo234PINVOKE.JobManager_GetCompletedJobsCount();
  }

  public static long GetWaitedJobsCount() {
    return TalmeVo234PINVOKE.JobManager_GetWaitedJobsCount();
  }

  public static long GetActiveJobsCount() {
    return TalmeVo234PINVOKE.JobManager_GetActiveJobsCount();
  }

  public static Status RemoveFinishedJobs(int jobID) {
    return (Status)TalmeVo234PINVOKE.JobManager_RemoveFinishedJobs(jobID);
  }

}

}
