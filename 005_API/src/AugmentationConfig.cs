/*
 * Holds a set of on/off switches and numeric ranges for augmentation in a native object and
 * exposes them to managed code. Every public constructor calls its own native entry point to
 * create that object and marks this wrapper as its owner. Every property getter and setter
 * forwards to a native call with the stored handle, so no value is kept on the managed side.
 * Dispose, or the finalizer if Dispose was never called, deletes an owned native object once and
 * then zeroes the handle, so later property calls pass a zero handle.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

public class AugmentationConfig : IDisposable {
  /// <summary>
  /// Pairs the native pointer with this wrapper so the wrapper is not collected while a native call
  /// that received the handle is still running; Dispose replaces it with a zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object on Dispose; code using the internal
  /// constructor can wrap a pointer it does not own by passing false, and then Dispose only forgets
  /// the pointer.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native pointer without creating anything; cMemoryOwn decides whether this
  /// wrapper will later delete it.
  /// </summary>
  internal AugmentationConfig(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Gives native calls the handle of obj, or a zero handle when obj is null, so a null argument
  /// reaches the native side as a null pointer instead of throwing here.
  /// </summary>
  internal static HandleRef getCPtr(AugmentationConfig obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was not called first, because Dispose suppresses finalization; it frees
  /// an owned native object that was never disposed.
  /// </summary>
  ~AugmentationConfig() {
    Dispose();
  }

  /// <summary>
  /// Deletes the native object at most once: the lock serializes concurrent calls, the ownership
  /// flag is cleared before the delete, and the handle is zeroed afterward, so a second call finds
  /// a zero handle and does nothing more.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TalmeVo234PINVOKE.delete_AugmentationConfig(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Reached even when the handle was already zero, so disposing twice is harmless and the
      // finalizer never runs after an explicit Dispose.
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Creates a native object with whatever values the native default constructor sets, and takes
  /// ownership of it.
  /// </summary>
  public AugmentationConfig() : this(TalmeVo234PINVOKE.new_AugmentationConfig__SWIG_0(), true) {
  }

  /// <summary>
  /// The longest overload, with all 23 values: 13 switches, two int brightness bounds, seven
  /// doubles, then occlusion. Each shorter overload below drops the last parameter of the one above
  /// and calls its own native entry point, down to the 13 switches alone; values left out are
  /// whatever that entry point fills in. Arguments are passed by position, so their order here must
  /// match the native signature.
  /// </summary>
  public AugmentationConfig(bool lrFlip, bool udFlip, bool rotation90, bool contrast, bool brightness, bool zoomIn, bool sharpen, bool blur, bool colorwise, bool gradation, bool distortion, bool rotation, bool noise, int brightnessMin, int brightnessMax, double sharpenKernelMin, double sharpenKernelMax, double gaussianBlurKernelMin, double gaussianBlurKernelMax, double contrastMin, double contrastMax, double noiseIntensity, bool occlusion) : this(TalmeVo234PINVOKE.new_AugmentationConfig__SWIG_1(lrFlip, udFlip, rotation90, contrast, brightness, zoomIn, sharpen, blur, colorwise, gradation, distortion, rotation, noise, brightnessMin, brightnessMax, sharpenKernelMin, sharpenKernelMax, gaussianBlurKernelMin, gaussianBlurKernelMax, contrastMin, contrastMax, noiseIntensity, occlusion), true) {
  }

  /// <summary>
  /// 22 values: the full list without occlusion.
  /// </summary>
  public AugmentationConfig(bool lrFlip, bool udFlip, bool rotation90, bool contrast, bool brightness, bool zoomIn, bool sharpen, bool blur, bool colorwise, bool gradation, bool distortion, bool rotation, bool noise, int brightnessMin, int brightnessMax, double sharpenKernelMin, double sharpenKernelMax, double gaussianBlurKernelMin, double gaussianBlurKernelMax, double contrastMin, double contrastMax, double noiseIntensity) : this(TalmeVo234PINVOKE.new_AugmentationConfig__SWIG_2(lrFlip, udFlip, rotation90, contrast, brightness, zoomIn, sharpen, blur, colorwise, gradation, distortion, rotation, noise, brightnessMin, brightnessMax, sharpenKernelMin, sharpenKernelMax, gaussianBlurKernelMin, gaussianBlurKernelMax, contrastMin, contrastMax, noiseIntensity), true) {
  }

  public AugmentationConfig(bool lrFlip, bool udFlip, bool rotation90, bool contrast, bool brightness, bool zoomIn, bool sharpen, bool blur, bool colorwise, bool gradation, bool distortion, bool rotation, bool noise, int brightnessMin, int brightnessMax, double sharpenKernelMin, double sharpenKernelMax, double gaussianBlurKernelMin, double gaussianBlurKernelMax, double contrastMin, double contrastMax) : this(TalmeVo234PINVOKE.new_AugmentationConfig__SWIG_3(lrFlip, udFlip, rotation90, contrast, brightness, zoomIn, sharpen, blur, colorwise, gradation, distortion, rotation, noise, brightnessMin, brightnessMax, sharpenKernelMin, sharpenKernelMax, gaussianBlurKernelMin, gaussianBlurKernelMax, contrastMin, contrastMax), true) {
  }

  public AugmentationConfig(bool lrFlip, bool udFlip, bool rotation90, bool contrast, bool brightness, bool zoomIn, bool sharpen, bool blur, bool colorwise, bool gradation, bool distortion, bool rotation, bool noise, int brightnessMin, int brightnessMax, double sharpenKernelMin, double sharpenKernelMax, double gaussianBlurKernelMin, double gaussianBlurKernelMax, double contrastMin) : this(TalmeVo234PINVOKE.new_AugmentationConfig__SWIG_4(lrFlip, udFlip, rotation90, contrast, brightness, zoomIn, sharpen, blur, colorwise, gradation, distortion, rotation, noise, brightnessMin, brightnessMax, sharpenKernelMin, sharpenKernelMax, gaussianBlurKernelMin, gaussianBlurKernelMax, contrastMin), true) {
  }

  public AugmentationConfig(bool lrFlip, bool udFlip, bool rotation90, bool contrast, bool brightness, bool zoomIn, bool sharpen, bool blur, bool colorwise, bool gradation, bool distortion, bool rotation, bool noise, int brightnessMin, int brightnessMax, double sharpenKernelMin, double sharpenKernelMax, double gaussianBlurKernelMin, double gaussianBlurKernelMax) : this(TalmeVo234PINVOKE.new_AugmentationConfig__SWIG_5(lrFlip, udFlip, rotation90, contrast, brightness, zoomIn, sharpen, blur, colorwise, gradation, distortion, rotation, noise, brightnessMin, brightnessMax, sharpenKernelMin, sharpenKernelMax, gaussianBlurKernelMin, gaussianBlurKernelMax), true) {
  }

  public AugmentationConfig(bool lrFlip, bool udFlip, bool rotation90, bool contrast, bool brightness, bool zoomIn, bool sharpen, bool blur, bool colorwise, bool gradation, bool distortion, bool rotation, bool noise, int brightnessMin, int brightnessMax, double sharpenKernelMin, double sharpenKernelMax, double gaussianBlurKernelMin) : this(TalmeVo234PINVOKE.new_AugmentationConfig__SWIG_6(lrFlip, udFlip, rotation90, contrast, brightness, zoomIn, sharpen, blur, colorwise, gradation, distortion, rotation, noise, brightnessMin, brightnessMax, sharpenKernelMin, sharpenKernelMax, gaussianBlurKernelMin), true) {
  }

  public AugmentationConfig(bool lrFlip, bool udFlip, bool rotation90, bool contrast, bool brightness, bool zoomIn, bool sharpen, bool blur, bool colorwise, bool gradation, bool distortion, bool rotation, bool noise, int brightnessMin, int brightnessMax, double sharpenKernelMin, double sharpenKernelMax) : this(TalmeVo234PINVOKE.new_AugmentationConfig__SWIG_7(lrFlip, udFlip, rotation90, contrast, brightness, zoomIn, sharpen, blur, colorwise, gradation, distortion, rotation, noise, brightnessMin, brightnessMax, sharpenKernelMin, sharpenKernelMax), true) {
  }

  public AugmentationConfig(bool lrFlip, bool udFlip, bool rotation90, bool contrast, bool brightness, bool zoomIn, bool sharpen, bool blur, bool colorwise, bool gradation, bool distortion, bool rotation, bool noise, int brightnessMin, int brightnessMax, double sharpenKernelMin) : this(TalmeVo234PINVOKE.new_AugmentationConfig__SWIG_8(lrFlip, udFlip, rotation90, contrast, brightness, zoomIn, sharpen, blur, colorwise, gradation, distortion, rotation, noise, brightnessMin, brightnessMax, sharpenKernelMin), true) {
  }

  /// <summary>
  /// Stops after the two brightness bounds, so no sharpen, blur, contrast or noise values are
  /// passed.
  /// </summary>
  public AugmentationConfig(bool lrFlip, bool udFlip, bool rotation90, bool contrast, bool brightness, bool zoomIn, bool sharpen, bool blur, bool colorwise, bool gradation, bool distortion, bool rotation, bool noise, int brightnessMin, int brightnessMax) : this(TalmeVo234PINVOKE.new_AugmentationConfig__SWIG_9(lrFlip, udFlip, rotation90, contrast, brightness, zoomIn, sharpen, blur, colorwise, gradation, distortion, rotation, noise, brightnessMin, brightnessMax), true) {
  }

  public AugmentationConfig(bool lrFlip, bool udFlip, bool rotation90, bool contrast, bool brightness, bool zoomIn, bool sharpen, bool blur, bool colorwise, bool gradation, bool distortion, bool rotation, bool noise, int brightnessMin) : this(TalmeVo234PINVOKE.new_AugmentationConfig__SWIG_10(lrFlip, udFlip, rotation90, contrast, brightness, zoomIn, sharpen, blur, colorwise, gradation, distortion, rotation, noise, brightnessMin), true) {
  }

  /// <summary>
  /// Only the 13 switches; every int and double value is left to the native side.
  /// </summary>
  public AugmentationConfig(bool lrFlip, bool udFlip, bool rotation90, bool contrast, bool brightness, bool zoomIn, bool sharpen, bool blur, bool colorwise, bool gradation, bool distortion, bool rotation, bool noise) : this(TalmeVo234PINVOKE.new_AugmentationConfig__SWIG_11(lrFlip, udFlip, rotation90, contrast, brightness, zoomIn, sharpen, blur, colorwise, gradation, distortion, rotation, noise), true) {
  }

  /// <summary>
  /// Each property below is a pass-through: the setter writes into the native object and the getter
  /// reads it back through a separate native call on every access, so nothing is cached here and
  /// each read costs one native call.
  /// </summary>
  public bool m_lrFlip {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_lrFlip_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_lrFlip_get(swigCPtr);
    } 
  }

  public bool m_udFlip {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_udFlip_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_udFlip_get(swigCPtr);
    } 
  }

  public bool m_rotation90 {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_rotation90_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_rotation90_get(swigCPtr);
    } 
  }

  public bool m_contrast {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_contrast_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_contrast_get(swigCPtr);
    } 
  }

  public bool m_brightness {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_brightness_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_brightness_get(swigCPtr);
    } 
  }

  public bool m_zoomIn {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_zoomIn_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_zoomIn_get(swigCPtr);
    } 
  }

  public bool m_sharpen {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_sharpen_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_sharpen_get(swigCPtr);
    } 
  }

  public bool m_blur {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_blur_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_blur_get(swigCPtr);
    } 
  }

  public bool m_colorwise {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_colorwise_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_colorwise_get(swigCPtr);
    } 
  }

  public bool m_gradation {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_gradation_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_gradation_get(swigCPtr);
    } 
  }

  public bool m_distortion {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_distortion_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_distortion_get(swigCPtr);
    } 
  }

  public bool m_rotation {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_rotation_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_rotation_get(swigCPtr);
    } 
  }

  public bool m_noise {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_noise_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_noise_get(swigCPtr);
    } 
  }

  /// <summary>
  /// m_reserve1 to m_reserve3 have no constructor parameter; they can be set only through these
  /// properties.
  /// </summary>
  public bool m_reserve1 {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_reserve1_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_reserve1_get(swigCPtr);
    } 
  }

  public bool m_reserve2 {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_reserve2_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_reserve2_get(swigCPtr);
    } 
  }

  public bool m_reserve3 {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_reserve3_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_reserve3_get(swigCPtr);
    } 
  }

  /// <summary>
  /// No Min and Max pair in this class is checked for order or range; each setter passes its value
  /// to the native object unchanged, so for example a brightnessMin of 30 with a brightnessMax of
  /// 10 is stored as given.
  /// </summary>
  public int m_brightnessMin {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_brightnessMin_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_brightnessMin_get(swigCPtr);
    } 
  }

  public int m_brightnessMax {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_brightnessMax_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_brightnessMax_get(swigCPtr);
    } 
  }

  public double m_sharpenKernelMin {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_sharpenKernelMin_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_sharpenKernelMin_get(swigCPtr);
    } 
  }

  public double m_sharpenKernelMax {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_sharpenKernelMax_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_sharpenKernelMax_get(swigCPtr);
    } 
  }

  public double m_gaussianBlurSigmaMin {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_gaussianBlurSigmaMin_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_gaussianBlurSigmaMin_get(swigCPtr);
    } 
  }

  public double m_gaussianBlurSigmaMax {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_gaussianBlurSigmaMax_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_gaussianBlurSigmaMax_get(swigCPtr);
    } 
  }

  public double m_constrastMin {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_constrastMin_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_constrastMin_get(swigCPtr);
    } 
  }

  public double m_constrastMax {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_constrastMax_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_constrastMax_get(swigCPtr);
    } 
  }

  public double m_noiseIntensity {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_noiseIntensity_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_noiseIntensity_get(swigCPtr);
    } 
  }

  /// <summary>
  /// Only the full 23-value constructor takes this flag; objects built with any other overload need
  /// this setter to change it.
  /// </summary>
  public bool m_occlusion {
    set {
      TalmeVo234PINVOKE.AugmentationConfig_m_occlusion_set(swigCPtr, value);
    } 
    get {
      return TalmeVo234PINVOKE.AugmentationConfig_m_occlusion_get(swigCPtr);
    } 
  }

}

}
