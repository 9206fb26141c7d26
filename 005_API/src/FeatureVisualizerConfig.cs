/*
 * Builds and owns a native training configuration from network height, width and channel count,
 * image count and depth, epoch count and a perplexity value. FeatureVisualizer receives its
 * pointer through getCPtr.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class FeatureVisualizerConfig : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal FeatureVisualizerConfig(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FeatureVisualizerConfig obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FeatureVisualizerConfig() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_FeatureVisualizerConfig(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// DepthType crosses as its int value, and the ulong and float arguments go through unchanged.
  /// </summary>
  public FeatureVisualizerConfig(ulong networkH, ulong networkW, ulong networkC, ulong imageCount, DepthType imageDepth, ulong epochs, float perplexity) : this(TalmeVo234PINVOKE.new_FeatureVisualizerConfig(networkH, networkW, networkC, imageCount, (int)imageDepth, epochs, perplexity), true) {
  }

}

}
