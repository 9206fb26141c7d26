/*
 * Declares the managed entry points into the native TalmeVo234 library and the helpers they rely
 * on. Native objects go in as HandleRef, and every constructor entry returns a bare IntPtr.
 * Ownership and release therefore stay with whatever code wraps those pointers. Native errors come
 * back through a callback registered in the static constructor. The callback stores an exception
 * in a per-thread slot, where SWIGPendingException.Pending can test it and Retrieve can take it
 * out. SWIGStringMarshal and SWIGWStringMarshal copy a managed string into unmanaged memory and
 * expose the copy as a HandleRef.
 */
namespace TalmeVo {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Internal and static, so only this assembly reaches the raw entry points. No DllImport here sets
/// CallingConvention, CharSet or SetLastError. Every entry therefore uses the platform default
/// calling convention and ANSI for strings, and the last-error value is not saved, so
/// Marshal.GetLastWin32Error tells nothing after these calls.
/// </summary>
internal static class TalmeVo234PINVOKE {

  /// <summary>
  /// Per-thread holder for an exception reported by native code through the callback. The native
  /// call itself returns normally, and the stored exception waits in the slot until Retrieve takes
  /// it.
  /// </summary>
  public class SWIGPendingException {
    /// <summary>
    /// ThreadStatic gives each thread its own slot. An exception recorded during a call on one
    /// thread cannot be seen or taken by another thread. The field has no initializer and starts
    /// null on every thread.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException;

    /// <summary>
    /// True while the current thread's slot holds an exception. Set(null) makes it false again.
    /// </summary>
    public static bool Pending {
      get { return pendingException != null; }
    }

    /// <summary>
    /// Overwrites without checking, so if two errors are reported before a Retrieve, only the later
    /// one survives.
    /// </summary>
    public static void Set(Exception e) {
      pendingException = e;
    }

    /// <summary>
    /// Reads and then clears, so each stored error is handed out once. A second Retrieve on the
    /// same thread returns null.
    /// </summary>
    public static Exception Retrieve() {
      Exception e = pendingException;
      pendingException = null;
      return e;
    }
  }

  /// <summary>
  /// The signature that native code calls back with. The int picks the exception type in
  /// SetPendingException. The message is marshalled with the default ANSI conversion, because no
  /// CharSet or MarshalAs is given.
  /// </summary>
  public delegate void SWIGExceptionDelegate(int kind, string message);
  /// <summary>
  /// Kept in a static readonly field so the delegate, and the function pointer made for it, stay
  /// alive for the whole process. If a delegate were referenced only by the registration call, it
  /// could be collected while native code still holds its pointer.
  /// </summary>
  static readonly SWIGExceptionDelegate exceptionDelegate = SetPendingException;

  /// <summary>
  /// Example: kind 4 with the text "bad index" stores an IndexOutOfRangeException that carries that
  /// text. Kind 0, 6 or -1 falls to the default and stores an ApplicationException. The message is
  /// kept in every case.
  /// </summary>
  static void SetPendingException(int kind, string message) {
    switch (kind) {
      case 1: SWIGPendingException.Set(new ArgumentException(message)); break;
      // Here and on the next line the two-argument constructors with a null parameter name are
      // needed. The one-string constructors of ArgumentNullException and
      // ArgumentOutOfRangeException treat that string as the parameter name, so the native text
      // would not become Message.
      case 2: SWIGPendingException.Set(new ArgumentNullException(null, message)); break;
      case 3: SWIGPendingException.Set(new ArgumentOutOfRangeException(null, message)); break;
      case 4: SWIGPendingException.Set(new IndexOutOfRangeException(message)); break;
      case 5: SWIGPendingException.Set(new System.IO.IOException(message)); break;
      default: SWIGPendingException.Set(new ApplicationException(message)); break;
    }
  }

  /// <summary>
  /// Hands the delegate to the library. The runtime passes it as an unmanaged function pointer with
  /// the platform default calling convention, since the delegate type has no
  /// UnmanagedFunctionPointer attribute.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_SWIGRegisterExceptionCallback_TalmeVo234")]
  public static extern void SWIGRegisterExceptionCallback_TalmeVo234(SWIGExceptionDelegate callback);

  /// <summary>
  /// An explicit static constructor runs before the first access to any static member of this
  /// class, extern entries included. It also runs after the field initializer above has set
  /// exceptionDelegate, so the callback is registered before any other native call through this
  /// class. If the library cannot be loaded, the failure shows up here as a
  /// TypeInitializationException wrapping the load error, and every later use of the class throws
  /// it again.
  /// </summary>
  static TalmeVo234PINVOKE() {
    SWIGRegisterExceptionCallback_TalmeVo234(exceptionDelegate);
  }

  /// <summary>
  /// Owns an unmanaged copy of a string and exposes it through swigCPtr for HandleRef parameters.
  /// Dispose frees the copy, and the finalizer frees it if Dispose was never called.
  /// </summary>
  public class SWIGStringMarshal : IDisposable {
    /// <summary>
    /// Public and mutable. The HandleRef names this wrapper as its owner, so passing swigCPtr to an
    /// extern keeps the wrapper, and with it the buffer, from being finalized until the call
    /// returns. After Dispose it holds IntPtr.Zero, which reaches native code as a null pointer.
    /// </summary>
    public HandleRef swigCPtr;

    /// <summary>
    /// StringToHGlobalAnsi allocates new unmanaged memory and copies the text into it as ANSI
    /// through the system code page, ending with a zero byte. For a null string it allocates
    /// nothing and returns IntPtr.Zero, so the wrapper then carries a null pointer.
    /// </summary>
    public SWIGStringMarshal(string str) : this(Marshal.StringToHGlobalAnsi(str)) {
    }

    /// <summary>
    /// Protected so a subclass can supply the memory. The base Dispose releases it with
    /// FreeHGlobal, so memory given here has to come from the HGlobal allocator, as it does for
    /// both StringToHGlobal calls.
    /// </summary>
    protected SWIGStringMarshal(IntPtr cPtr) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    /// <summary>
    /// Runs only if Dispose was never called, because Dispose suppresses finalization. It frees the
    /// buffer through the same Dispose code.
    /// </summary>
    ~SWIGStringMarshal() {
      Dispose();
    }

    /// <summary>
    /// A second call does nothing because of the zero check. lock(this) stops two threads that
    /// dispose at the same moment from both passing the check and freeing the pointer twice.
    /// </summary>
    public virtual void Dispose() {
      lock(this) {
        if (swigCPtr.Handle != IntPtr.Zero) {
          Marshal.FreeHGlobal(swigCPtr.Handle);
          // Replacing the handle with zero makes later Dispose calls, and later uses of swigCPtr,
          // see an empty pointer rather than freed memory.
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        // Called even when nothing was freed, so a disposed wrapper never reaches the finalizer
        // queue.
        GC.SuppressFinalize(this);
      }
    }
  }

  /// <summary>
  /// Same ownership and Dispose as the base class, but StringToHGlobalUni stores the text as UTF-16
  /// with a two-byte terminator. Example: "ab" takes 6 bytes here and 3 in the ANSI form.
  /// </summary>
  public class SWIGWStringMarshal : SWIGStringMarshal {
    public SWIGWStringMarshal(string str) : base(Marshal.StringToHGlobalUni(str)) {
    }
  }

  /// <summary>
  /// AugmentationConfig fields have get and set entries, each taking the object as its first
  /// HandleRef. No MarshalAs is given, so every bool crosses as a four-byte Win32 BOOL: any nonzero
  /// value reads back as true, and true is sent as 1. A native side that reads or writes a one-byte
  /// value would misalign with this default.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_blur_get")]
  public static extern bool AugmentationConfig_m_blur_get(HandleRef jarg1);
  /// <summary>
  /// Setters return void, so a value the library rejects cannot show up as a return value. Only the
  /// pending-exception callback could carry such an outcome back.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_blur_set")]
  public static extern void AugmentationConfig_m_blur_set(HandleRef jarg1, bool jarg2);
  /// <summary>
  /// The int accessors pass a plain 32-bit signed value in both directions. Nothing on this side
  /// checks ranges, so negative or very large values are passed through unchanged.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_brightnessMax_get")]
  public static extern int AugmentationConfig_m_brightnessMax_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_brightnessMax_set")]
  public static extern void AugmentationConfig_m_brightnessMax_set(HandleRef jarg1, int jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_brightnessMin_get")]
  public static extern int AugmentationConfig_m_brightnessMin_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_brightnessMin_set")]
  public static extern void AugmentationConfig_m_brightnessMin_set(HandleRef jarg1, int jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_brightness_get")]
  public static extern bool AugmentationConfig_m_brightness_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_brightness_set")]
  public static extern void AugmentationConfig_m_brightness_set(HandleRef jarg1, bool jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_colorwise_get")]
  public static extern bool AugmentationConfig_m_colorwise_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_colorwise_set")]
  public static extern void AugmentationConfig_m_colorwise_set(HandleRef jarg1, bool jarg2);
  /// <summary>
  /// Double accessors pass 64-bit floating-point values by value. EntryPoint strings are looked up
  /// exactly as written, including spellings such as constrastMax. Renaming one here alone makes
  /// its first call throw EntryPointNotFoundException.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_constrastMax_get")]
  public static extern double AugmentationConfig_m_constrastMax_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_constrastMax_set")]
  public static extern void AugmentationConfig_m_constrastMax_set(HandleRef jarg1, double jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_constrastMin_get")]
  public static extern double AugmentationConfig_m_constrastMin_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_constrastMin_set")]
  public static extern void AugmentationConfig_m_constrastMin_set(HandleRef jarg1, double jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_contrast_get")]
  public static extern bool AugmentationConfig_m_contrast_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_contrast_set")]
  public static extern void AugmentationConfig_m_contrast_set(HandleRef jarg1, bool jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_distortion_get")]
  public static extern bool AugmentationConfig_m_distortion_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_distortion_set")]
  public static extern void AugmentationConfig_m_distortion_set(HandleRef jarg1, bool jarg2);
  /// <summary>
  /// A pair such as a Min and a Max is written with two separate native calls. Nothing on this side
  /// makes the two values change together, so another call made between them can see one new value
  /// and one old.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_gaussianBlurSigmaMax_get")]
  public static extern double AugmentationConfig_m_gaussianBlurSigmaMax_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_gaussianBlurSigmaMax_set")]
  public static extern void AugmentationConfig_m_gaussianBlurSigmaMax_set(HandleRef jarg1, double jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_gaussianBlurSigmaMin_get")]
  public static extern double AugmentationConfig_m_gaussianBlurSigmaMin_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_gaussianBlurSigmaMin_set")]
  public static extern void AugmentationConfig_m_gaussianBlurSigmaMin_set(HandleRef jarg1, double jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_gradation_get")]
  public static extern bool AugmentationConfig_m_gradation_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_gradation_set")]
  public static extern void AugmentationConfig_m_gradation_set(HandleRef jarg1, bool jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_lrFlip_get")]
  public static extern bool AugmentationConfig_m_lrFlip_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_lrFlip_set")]
  public static extern void AugmentationConfig_m_lrFlip_set(HandleRef jarg1, bool jarg2);
  /// <summary>
  /// noiseIntensity is a double by value like the other numeric fields. A float or int from C#
  /// converts to it implicitly, while a decimal needs a cast.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_noiseIntensity_get")]
  public static extern double AugmentationConfig_m_noiseIntensity_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_noiseIntensity_set")]
  public static extern void AugmentationConfig_m_noiseIntensity_set(HandleRef jarg1, double jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_noise_get")]
  public static extern bool AugmentationConfig_m_noise_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_noise_set")]
  public static extern void AugmentationConfig_m_noise_set(HandleRef jarg1, bool jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_occlusion_get")]
  public static extern bool AugmentationConfig_m_occlusion_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_occlusion_set")]
  public static extern void AugmentationConfig_m_occlusion_set(HandleRef jarg1, bool jarg2);
  /// <summary>
  /// The reserve flags are bound and marshalled exactly like the other bools. Nothing in this class
  /// reads or sets them on its own.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_reserve1_get")]
  public static extern bool AugmentationConfig_m_reserve1_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_reserve1_set")]
  public static extern void AugmentationConfig_m_reserve1_set(HandleRef jarg1, bool jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_reserve2_get")]
  public static extern bool AugmentationConfig_m_reserve2_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_reserve2_set")]
  public static extern void AugmentationConfig_m_reserve2_set(HandleRef jarg1, bool jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_reserve3_get")]
  public static extern bool AugmentationConfig_m_reserve3_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_reserve3_set")]
  public static extern void AugmentationConfig_m_reserve3_set(HandleRef jarg1, bool jarg2);
  /// <summary>
  /// rotation90 and rotation are separate flags with separate exports, so setting one through these
  /// calls sends nothing for the other.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_rotation90_get")]
  public static extern bool AugmentationConfig_m_rotation90_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_rotation90_set")]
  public static extern void AugmentationConfig_m_rotation90_set(HandleRef jarg1, bool jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_rotation_get")]
  public static extern bool AugmentationConfig_m_rotation_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_rotation_set")]
  public static extern void AugmentationConfig_m_rotation_set(HandleRef jarg1, bool jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_sharpenKernelMax_get")]
  public static extern double AugmentationConfig_m_sharpenKernelMax_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_sharpenKernelMax_set")]
  public static extern void AugmentationConfig_m_sharpenKernelMax_set(HandleRef jarg1, double jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_sharpenKernelMin_get")]
  public static extern double AugmentationConfig_m_sharpenKernelMin_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_sharpenKernelMin_set")]
  public static extern void AugmentationConfig_m_sharpenKernelMin_set(HandleRef jarg1, double jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_sharpen_get")]
  public static extern bool AugmentationConfig_m_sharpen_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_sharpen_set")]
  public static extern void AugmentationConfig_m_sharpen_set(HandleRef jarg1, bool jarg2);
  /// <summary>
  /// udFlip and lrFlip are likewise separate flags, each reached by its own pair of entries.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_udFlip_get")]
  public static extern bool AugmentationConfig_m_udFlip_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_udFlip_set")]
  public static extern void AugmentationConfig_m_udFlip_set(HandleRef jarg1, bool jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_zoomIn_get")]
  public static extern bool AugmentationConfig_m_zoomIn_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_AugmentationConfig_m_zoomIn_set")]
  public static extern void AugmentationConfig_m_zoomIn_set(HandleRef jarg1, bool jarg2);
  /// <summary>
  /// Releases the native object behind the handle. Nothing in this class calls it on its own: the
  /// constructor entries return bare IntPtrs with no finalizer or SafeHandle, so the owning wrapper
  /// has to call this exactly once. A HandleRef that still carries the pointer afterwards would
  /// hand released memory to native code.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_AugmentationConfig")]
  public static extern void delete_AugmentationConfig(HandleRef jarg1);
  /// <summary>
  /// The no-argument constructor. The field values of the new object are set by the library, not by
  /// anything on this side.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_AugmentationConfig__SWIG_0")]
  public static extern IntPtr new_AugmentationConfig__SWIG_0();
  /// <summary>
  /// The longest constructor has 23 parameters: 13 bools, 2 ints, 7 doubles and a final bool. The
  /// other numbered forms are this list cut short from the end, and their suffixes do not follow
  /// the length. SWIG_2 drops the final bool, SWIG_9 keeps 15 parameters, and SWIG_10 and SWIG_11
  /// keep 14 and 13.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_AugmentationConfig__SWIG_1")]
  public static extern IntPtr new_AugmentationConfig__SWIG_1(bool jarg1, bool jarg2, bool jarg3, bool jarg4, bool jarg5, bool jarg6, bool jarg7, bool jarg8, bool jarg9, bool jarg10, bool jarg11, bool jarg12, bool jarg13, int jarg14, int jarg15, double jarg16, double jarg17, double jarg18, double jarg19, double jarg20, double jarg21, double jarg22, bool jarg23);
  /// <summary>
  /// Declared between SWIG_1 and SWIG_2 only because the names sort as text, where 10 comes before
  /// 2. Its list is the first 14 parameters of SWIG_1.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_AugmentationConfig__SWIG_10")]
  public static extern IntPtr new_AugmentationConfig__SWIG_10(bool jarg1, bool jarg2, bool jarg3, bool jarg4, bool jarg5, bool jarg6, bool jarg7, bool jarg8, bool jarg9, bool jarg10, bool jarg11, bool jarg12, bool jarg13, int jarg14);
  /// <summary>
  /// Only the 13 leading bools. Counted against SWIG_1, the two ints, seven doubles and final bool
  /// are not passed at all through this export.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_AugmentationConfig__SWIG_11")]
  public static extern IntPtr new_AugmentationConfig__SWIG_11(bool jarg1, bool jarg2, bool jarg3, bool jarg4, bool jarg5, bool jarg6, bool jarg7, bool jarg8, bool jarg9, bool jarg10, bool jarg11, bool jarg12, bool jarg13);
  /// <summary>
  /// 22 parameters, which is SWIG_1 without its final bool. An argument list built for SWIG_1 fits
  /// here by dropping its last element.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_AugmentationConfig__SWIG_2")]
  public static extern IntPtr new_AugmentationConfig__SWIG_2(bool jarg1, bool jarg2, bool jarg3, bool jarg4, bool jarg5, bool jarg6, bool jarg7, bool jarg8, bool jarg9, bool jarg10, bool jarg11, bool jarg12, bool jarg13, int jarg14, int jarg15, double jarg16, double jarg17, double jarg18, double jarg19, double jarg20, double jarg21, double jarg22);
  /// <summary>
  /// 21 parameters. From SWIG_2 to SWIG_8 each suffix removes one trailing double, so SWIG_3 ends
  /// at the sixth double and SWIG_8 at the first.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_AugmentationConfig__SWIG_3")]
  public static extern IntPtr new_AugmentationConfig__SWIG_3(bool jarg1, bool jarg2, bool jarg3, bool jarg4, bool jarg5, bool jarg6, bool jarg7, bool jarg8, bool jarg9, bool jarg10, bool jarg11, bool jarg12, bool jarg13, int jarg14, int jarg15, double jarg16, double jarg17, double jarg18, double jarg19, double jarg20, double jarg21);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_AugmentationConfig__SWIG_4")]
  public static extern IntPtr new_AugmentationConfig__SWIG_4(bool jarg1, bool jarg2, bool jarg3, bool jarg4, bool jarg5, bool jarg6, bool jarg7, bool jarg8, bool jarg9, bool jarg10, bool jarg11, bool jarg12, bool jarg13, int jarg14, int jarg15, double jarg16, double jarg17, double jarg18, double jarg19, double jarg20);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_AugmentationConfig__SWIG_5")]
  public static extern IntPtr new_AugmentationConfig__SWIG_5(bool jarg1, bool jarg2, bool jarg3, bool jarg4, bool jarg5, bool jarg6, bool jarg7, bool jarg8, bool jarg9, bool jarg10, bool jarg11, bool jarg12, bool jarg13, int jarg14, int jarg15, double jarg16, double jarg17, double jarg18, double jarg19);
  /// <summary>
  /// Each numbered form is a separate method name, so the caller picks the export by name. The
  /// compiler only checks that the arguments fit that one list.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_AugmentationConfig__SWIG_6")]
  public static extern IntPtr new_AugmentationConfig__SWIG_6(bool jarg1, bool jarg2, bool jarg3, bool jarg4, bool jarg5, bool jarg6, bool jarg7, bool jarg8, bool jarg9, bool jarg10, bool jarg11, bool jarg12, bool jarg13, int jarg14, int jarg15, double jarg16, double jarg17, double jarg18);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_AugmentationConfig__SWIG_7")]
  public static extern IntPtr new_AugmentationConfig__SWIG_7(bool jarg1, bool jarg2, bool jarg3, bool jarg4, bool jarg5, bool jarg6, bool jarg7, bool jarg8, bool jarg9, bool jarg10, bool jarg11, bool jarg12, bool jarg13, int jarg14, int jarg15, double jarg16, double jarg17);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_AugmentationConfig__SWIG_8")]
  public static extern IntPtr new_AugmentationConfig__SWIG_8(bool jarg1, bool jarg2, bool jarg3, bool jarg4, bool jarg5, bool jarg6, bool jarg7, bool jarg8, bool jarg9, bool jarg10, bool jarg11, bool jarg12, bool jarg13, int jarg14, int jarg15, double jarg16);
  /// <summary>
  /// 15 parameters: the 13 bools and both ints, with no doubles. Dropping one more parameter gives
  /// SWIG_10, which is declared earlier.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_AugmentationConfig__SWIG_9")]
  public static extern IntPtr new_AugmentationConfig__SWIG_9(bool jarg1, bool jarg2, bool jarg3, bool jarg4, bool jarg5, bool jarg6, bool jarg7, bool jarg8, bool jarg9, bool jarg10, bool jarg11, bool jarg12, bool jarg13, int jarg14, int jarg15);
  /// <summary>
  /// BoolArray entries address elements by a 64-bit unsigned index, with no bounds check on this
  /// side. An int variable needs an explicit cast to ulong. Unchecked, -1 becomes
  /// 18446744073709551615, and a checked cast throws OverflowException.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_BoolArray_GetAt")]
  public static extern bool BoolArray_GetAt(HandleRef jarg1, ulong jarg2);
  /// <summary>
  /// GetByteSize and GetLength are separate exports that both return ulong. This layer does not
  /// relate one to the other.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_BoolArray_GetByteSize")]
  public static extern ulong BoolArray_GetByteSize(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_BoolArray_GetLength")]
  public static extern ulong BoolArray_GetLength(HandleRef jarg1);
  /// <summary>
  /// GetValue has the same parameter list and return type as GetAt, but the two reach different
  /// exports.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_BoolArray_GetValue")]
  public static extern bool BoolArray_GetValue(HandleRef jarg1, ulong jarg2);
  /// <summary>
  /// SetAt reports through an int result. The getters return the element itself and carry no
  /// separate status.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_BoolArray_SetAt")]
  public static extern int BoolArray_SetAt(HandleRef jarg1, ulong jarg2, bool jarg3);
  /// <summary>
  /// _resize returns nothing, so any failure can only reach managed code, if at all, through the
  /// pending-exception callback.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_BoolArray__resize")]
  public static extern void BoolArray__resize(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_BoolArray")]
  public static extern void delete_BoolArray(HandleRef jarg1);
  /// <summary>
  /// The two constructors take nothing or a single ulong. Both return a bare pointer that nothing
  /// in this class releases.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_BoolArray__SWIG_0")]
  public static extern IntPtr new_BoolArray__SWIG_0();
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_BoolArray__SWIG_1")]
  public static extern IntPtr new_BoolArray__SWIG_1(ulong jarg1);
  /// <summary>
  /// ClassificationEvaluator entries take the evaluator as their first HandleRef. Destroy returns
  /// an int, while delete_ClassificationEvaluator further down returns nothing. The two are
  /// separate exports.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_Destroy")]
  public static extern int ClassificationEvaluator_Destroy(HandleRef jarg1);
  /// <summary>
  /// The EvaluateWithBatch forms take only HandleRefs, from 3 to 9 of them. Several share a length:
  /// SWIG_0 and SWIG_6 take 5, SWIG_1 and SWIG_11 take 4, SWIG_3 and SWIG_8 take 8, SWIG_4 and
  /// SWIG_9 take 7, and SWIG_5 and SWIG_10 take 6. Any HandleRefs fit a list of the right length,
  /// so a call made through the wrong suffix still compiles.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_EvaluateWithBatch__SWIG_0")]
  public static extern int ClassificationEvaluator_EvaluateWithBatch__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_EvaluateWithBatch__SWIG_1")]
  public static extern int ClassificationEvaluator_EvaluateWithBatch__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_EvaluateWithBatch__SWIG_10")]
  public static extern int ClassificationEvaluator_EvaluateWithBatch__SWIG_10(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_EvaluateWithBatch__SWIG_11")]
  public static extern int ClassificationEvaluator_EvaluateWithBatch__SWIG_11(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_EvaluateWithBatch__SWIG_2")]
  public static extern int ClassificationEvaluator_EvaluateWithBatch__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  /// <summary>
  /// SWIG_3 to SWIG_7 take 8, 7, 6, 5 and then 9 handles, so the suffix order does not follow the
  /// length.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_EvaluateWithBatch__SWIG_3")]
  public static extern int ClassificationEvaluator_EvaluateWithBatch__SWIG_3(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_EvaluateWithBatch__SWIG_4")]
  public static extern int ClassificationEvaluator_EvaluateWithBatch__SWIG_4(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_EvaluateWithBatch__SWIG_5")]
  public static extern int ClassificationEvaluator_EvaluateWithBatch__SWIG_5(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_EvaluateWithBatch__SWIG_6")]
  public static extern int ClassificationEvaluator_EvaluateWithBatch__SWIG_6(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  /// <summary>
  /// Nine handles, the longest EvaluateWithBatch list. SWIG_8 to SWIG_11 shorten it to 8, 7, 6 and
  /// 4.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_EvaluateWithBatch__SWIG_7")]
  public static extern int ClassificationEvaluator_EvaluateWithBatch__SWIG_7(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_EvaluateWithBatch__SWIG_8")]
  public static extern int ClassificationEvaluator_EvaluateWithBatch__SWIG_8(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_EvaluateWithBatch__SWIG_9")]
  public static extern int ClassificationEvaluator_EvaluateWithBatch__SWIG_9(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7);
  /// <summary>
  /// Evaluate passes a ref long as its third argument. The runtime hands native code the address of
  /// the caller's variable, so a value written there is visible after the call. C# requires that
  /// variable to be assigned before it is passed.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_Evaluate__SWIG_0")]
  public static extern int ClassificationEvaluator_Evaluate__SWIG_0(HandleRef jarg1, HandleRef jarg2, ref long jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_Evaluate__SWIG_1")]
  public static extern int ClassificationEvaluator_Evaluate__SWIG_1(HandleRef jarg1, HandleRef jarg2, ref long jarg3, HandleRef jarg4);
  /// <summary>
  /// SWIG_10 has the same six-parameter list as SWIG_5: HandleRef, HandleRef, ref long, HandleRef,
  /// ref float, HandleRef. Likewise SWIG_3 matches SWIG_8, and SWIG_4 matches SWIG_9. These twins
  /// reach different exports, so the suffix, not the argument list, decides which native function
  /// runs.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_Evaluate__SWIG_10")]
  public static extern int ClassificationEvaluator_Evaluate__SWIG_10(HandleRef jarg1, HandleRef jarg2, ref long jarg3, HandleRef jarg4, ref float jarg5, HandleRef jarg6);
  /// <summary>
  /// The shortest form: the evaluator handle, one more handle and the ref long, with nothing after
  /// them.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_Evaluate__SWIG_2")]
  public static extern int ClassificationEvaluator_Evaluate__SWIG_2(HandleRef jarg1, HandleRef jarg2, ref long jarg3);
  /// <summary>
  /// From here to SWIG_9 a ref float follows the fourth argument. Like the ref long, it is passed
  /// by address, so native code can write into it. SWIG_3 takes 8 parameters, SWIG_4 7, SWIG_5 6
  /// and SWIG_6 5.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_Evaluate__SWIG_3")]
  public static extern int ClassificationEvaluator_Evaluate__SWIG_3(HandleRef jarg1, HandleRef jarg2, ref long jarg3, HandleRef jarg4, ref float jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_Evaluate__SWIG_4")]
  public static extern int ClassificationEvaluator_Evaluate__SWIG_4(HandleRef jarg1, HandleRef jarg2, ref long jarg3, HandleRef jarg4, ref float jarg5, HandleRef jarg6, HandleRef jarg7);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_Evaluate__SWIG_5")]
  public static extern int ClassificationEvaluator_Evaluate__SWIG_5(HandleRef jarg1, HandleRef jarg2, ref long jarg3, HandleRef jarg4, ref float jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_Evaluate__SWIG_6")]
  public static extern int ClassificationEvaluator_Evaluate__SWIG_6(HandleRef jarg1, HandleRef jarg2, ref long jarg3, HandleRef jarg4, ref float jarg5);
  /// <summary>
  /// SWIG_7 is the longest Evaluate at 9 parameters. SWIG_8 and SWIG_9 each shorten it by one
  /// handle.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_Evaluate__SWIG_7")]
  public static extern int ClassificationEvaluator_Evaluate__SWIG_7(HandleRef jarg1, HandleRef jarg2, ref long jarg3, HandleRef jarg4, ref float jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_Evaluate__SWIG_8")]
  public static extern int ClassificationEvaluator_Evaluate__SWIG_8(HandleRef jarg1, HandleRef jarg2, ref long jarg3, HandleRef jarg4, ref float jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_Evaluate__SWIG_9")]
  public static extern int ClassificationEvaluator_Evaluate__SWIG_9(HandleRef jarg1, HandleRef jarg2, ref long jarg3, HandleRef jarg4, ref float jarg5, HandleRef jarg6, HandleRef jarg7);
  /// <summary>
  /// Sizes and counts come back as ulong. Using them as C# indexes or lengths needs an explicit
  /// conversion, and a checked conversion to int throws above 2,147,483,647.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_GetBatchSize")]
  public static extern ulong ClassificationEvaluator_GetBatchSize(HandleRef jarg1);
  /// <summary>
  /// The name comes back as a raw IntPtr rather than a string, so the runtime neither converts nor
  /// frees it. The library decides how long that pointer stays valid, and the text has to be copied
  /// out while it is.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_GetClassLabelName")]
  public static extern IntPtr ClassificationEvaluator_GetClassLabelName(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_GetClassTotalNum")]
  public static extern ulong ClassificationEvaluator_GetClassTotalNum(HandleRef jarg1);
  /// <summary>
  /// Returns a plain int, which this layer does not map to any enum.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_GetDataType")]
  public static extern int ClassificationEvaluator_GetDataType(HandleRef jarg1);
  /// <summary>
  /// The device descriptor is a bare pointer. The id and kind that follow come back as a ulong and
  /// an int.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_GetDeviceDescriptor")]
  public static extern IntPtr ClassificationEvaluator_GetDeviceDescriptor(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_GetDeviceId")]
  public static extern ulong ClassificationEvaluator_GetDeviceId(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_GetDeviceKind")]
  public static extern int ClassificationEvaluator_GetDeviceKind(HandleRef jarg1);
  /// <summary>
  /// Besides the evaluator and one more handle, this takes three ulongs, each passed as a 64-bit
  /// unsigned integer on every platform. The native parameters have to be 64 bits wide for the
  /// arguments to line up.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_GetMaxBatchSize")]
  public static extern ulong ClassificationEvaluator_GetMaxBatchSize(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_GetMaxNetworkSize")]
  public static extern ulong ClassificationEvaluator_GetMaxNetworkSize(HandleRef jarg1, HandleRef jarg2);
  /// <summary>
  /// A ulong count. The segmentation evaluators further down have the same query under their own
  /// exports.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_GetMultiImageCount")]
  public static extern ulong ClassificationEvaluator_GetMultiImageCount(HandleRef jarg1);
  /// <summary>
  /// Channel, height and width each need their own native call. Nothing here reads the three
  /// together.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_GetNetworkC")]
  public static extern ulong ClassificationEvaluator_GetNetworkC(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_GetNetworkH")]
  public static extern ulong ClassificationEvaluator_GetNetworkH(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_GetNetworkW")]
  public static extern ulong ClassificationEvaluator_GetNetworkW(HandleRef jarg1);
  /// <summary>
  /// GetStatus returns an int that this layer passes back unchanged. No code here compares it with
  /// anything.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationEvaluator_GetStatus")]
  public static extern int ClassificationEvaluator_GetStatus(HandleRef jarg1);
  /// <summary>
  /// Once this has run, any HandleRef still carrying the old pointer refers to released memory.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_ClassificationEvaluator")]
  public static extern void delete_ClassificationEvaluator(HandleRef jarg1);
  /// <summary>
  /// The constructors form two chains. SWIG_0 to SWIG_4 take two handles and then up to a ulong,
  /// two bools and a float: SWIG_0 has all 6 parameters, and SWIG_4 has only the 2 handles.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationEvaluator__SWIG_0")]
  public static extern IntPtr new_ClassificationEvaluator__SWIG_0(HandleRef jarg1, HandleRef jarg2, ulong jarg3, bool jarg4, bool jarg5, float jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationEvaluator__SWIG_1")]
  public static extern IntPtr new_ClassificationEvaluator__SWIG_1(HandleRef jarg1, HandleRef jarg2, ulong jarg3, bool jarg4, bool jarg5);
  /// <summary>
  /// SWIG_10 to SWIG_12 appear before SWIG_2 only because the names sort as text. They belong to
  /// the chain that starts at SWIG_5.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationEvaluator__SWIG_10")]
  public static extern IntPtr new_ClassificationEvaluator__SWIG_10(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, ulong jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationEvaluator__SWIG_11")]
  public static extern IntPtr new_ClassificationEvaluator__SWIG_11(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationEvaluator__SWIG_12")]
  public static extern IntPtr new_ClassificationEvaluator__SWIG_12(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4);
  /// <summary>
  /// SWIG_2 and SWIG_12 share their first three parameters and end in a bool and a ulong
  /// respectively. An int constant such as 4 converts implicitly to the ulong but never to the
  /// bool.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationEvaluator__SWIG_2")]
  public static extern IntPtr new_ClassificationEvaluator__SWIG_2(HandleRef jarg1, HandleRef jarg2, ulong jarg3, bool jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationEvaluator__SWIG_3")]
  public static extern IntPtr new_ClassificationEvaluator__SWIG_3(HandleRef jarg1, HandleRef jarg2, ulong jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationEvaluator__SWIG_4")]
  public static extern IntPtr new_ClassificationEvaluator__SWIG_4(HandleRef jarg1, HandleRef jarg2);
  /// <summary>
  /// The second chain starts at SWIG_5 with 11 parameters: two handles, four ulongs, an int, a
  /// ulong, two bools and a float. SWIG_6 to SWIG_12 each drop the last one, down to two handles
  /// and two ulongs.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationEvaluator__SWIG_5")]
  public static extern IntPtr new_ClassificationEvaluator__SWIG_5(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, ulong jarg6, int jarg7, ulong jarg8, bool jarg9, bool jarg10, float jarg11);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationEvaluator__SWIG_6")]
  public static extern IntPtr new_ClassificationEvaluator__SWIG_6(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, ulong jarg6, int jarg7, ulong jarg8, bool jarg9, bool jarg10);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationEvaluator__SWIG_7")]
  public static extern IntPtr new_ClassificationEvaluator__SWIG_7(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, ulong jarg6, int jarg7, ulong jarg8, bool jarg9);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationEvaluator__SWIG_8")]
  public static extern IntPtr new_ClassificationEvaluator__SWIG_8(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, ulong jarg6, int jarg7, ulong jarg8);
  /// <summary>
  /// Seven parameters, ending at the int. Removing the int gives SWIG_10, with two handles and four
  /// ulongs.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationEvaluator__SWIG_9")]
  public static extern IntPtr new_ClassificationEvaluator__SWIG_9(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, ulong jarg6, int jarg7);
  /// <summary>
  /// ClassificationLabelNoiseDetector entries take the detector handle first, except
  /// GetMaxImageCount.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationLabelNoiseDetector_Destroy")]
  public static extern int ClassificationLabelNoiseDetector_Destroy(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationLabelNoiseDetector_GetDataType")]
  public static extern int ClassificationLabelNoiseDetector_GetDataType(HandleRef jarg1);
  /// <summary>
  /// GetMaxImageCount takes no handle, only three ints, so it can be called before any detector
  /// exists. It returns a signed 64-bit long.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationLabelNoiseDetector_GetMaxImageCount")]
  public static extern long ClassificationLabelNoiseDetector_GetMaxImageCount(int jarg1, int jarg2, int jarg3);
  /// <summary>
  /// Takes the detector and one more handle. Only the int comes back to managed code here, so any
  /// other result has to travel through the object behind the second handle.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationLabelNoiseDetector_GetResults")]
  public static extern int ClassificationLabelNoiseDetector_GetResults(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationLabelNoiseDetector_GetStatus")]
  public static extern int ClassificationLabelNoiseDetector_GetStatus(HandleRef jarg1);
  /// <summary>
  /// GetTrainMessage returns a bare pointer. MessageIsEmpty is a separate export returning a
  /// BOOL-marshalled bool, so testing for a message and fetching it take two native calls.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationLabelNoiseDetector_GetTrainMessage")]
  public static extern IntPtr ClassificationLabelNoiseDetector_GetTrainMessage(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationLabelNoiseDetector_MessageIsEmpty")]
  public static extern bool ClassificationLabelNoiseDetector_MessageIsEmpty(HandleRef jarg1);
  /// <summary>
  /// StartTrain, StopTrain and WaitTrain are separate exports, each with its own int result. This
  /// layer imposes no order among them or with isTraining.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationLabelNoiseDetector_StartTrain")]
  public static extern int ClassificationLabelNoiseDetector_StartTrain(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationLabelNoiseDetector_StopTrain")]
  public static extern int ClassificationLabelNoiseDetector_StopTrain(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationLabelNoiseDetector_WaitTrain")]
  public static extern int ClassificationLabelNoiseDetector_WaitTrain(HandleRef jarg1);
  /// <summary>
  /// The leading underscore and the capital G are part of the export name. The train data classes
  /// use _getInternal with a lower-case g, and each declaration has to match its own export
  /// exactly.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationLabelNoiseDetector__GetInternal")]
  public static extern IntPtr ClassificationLabelNoiseDetector__GetInternal(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationLabelNoiseDetector_isTraining")]
  public static extern bool ClassificationLabelNoiseDetector_isTraining(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_ClassificationLabelNoiseDetector")]
  public static extern void delete_ClassificationLabelNoiseDetector(HandleRef jarg1);
  /// <summary>
  /// Two constructors, each with an int and then handles: four in SWIG_0, and three in SWIG_1,
  /// which drops the last.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationLabelNoiseDetector__SWIG_0")]
  public static extern IntPtr new_ClassificationLabelNoiseDetector__SWIG_0(int jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationLabelNoiseDetector__SWIG_1")]
  public static extern IntPtr new_ClassificationLabelNoiseDetector__SWIG_1(int jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  /// <summary>
  /// ClassificationTrainConfig entries take the config first.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainConfig_GetStatus")]
  public static extern int ClassificationTrainConfig_GetStatus(HandleRef jarg1);
  /// <summary>
  /// SetClassName takes the config, an int and a HandleRef. A C# string cannot be passed directly
  /// here; one way to get a HandleRef over text is a SWIGStringMarshal's swigCPtr.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainConfig_SetClassName")]
  public static extern int ClassificationTrainConfig_SetClassName(HandleRef jarg1, int jarg2, HandleRef jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainConfig__GetInternal")]
  public static extern IntPtr ClassificationTrainConfig__GetInternal(HandleRef jarg1);
  /// <summary>
  /// _resetInternal takes a second HandleRef, while _GetInternal returns a bare pointer. The two
  /// use different argument forms for the internal object.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainConfig__resetInternal")]
  public static extern int ClassificationTrainConfig__resetInternal(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_ClassificationTrainConfig")]
  public static extern void delete_ClassificationTrainConfig(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationTrainConfig__SWIG_0")]
  public static extern IntPtr new_ClassificationTrainConfig__SWIG_0();
  /// <summary>
  /// 15 parameters: four ints, a handle, three ints, a handle, four ints, a float and a long.
  /// SWIG_2 to SWIG_8 each drop the last one, ending with 8 parameters that stop at the third int
  /// after the first handle.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationTrainConfig__SWIG_1")]
  public static extern IntPtr new_ClassificationTrainConfig__SWIG_1(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, HandleRef jarg9, int jarg10, int jarg11, int jarg12, int jarg13, float jarg14, long jarg15);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationTrainConfig__SWIG_2")]
  public static extern IntPtr new_ClassificationTrainConfig__SWIG_2(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, HandleRef jarg9, int jarg10, int jarg11, int jarg12, int jarg13, float jarg14);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationTrainConfig__SWIG_3")]
  public static extern IntPtr new_ClassificationTrainConfig__SWIG_3(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, HandleRef jarg9, int jarg10, int jarg11, int jarg12, int jarg13);
  /// <summary>
  /// 12 parameters. The four trailing ints of SWIG_1 are removed one per suffix from SWIG_3 on, so
  /// SWIG_7 ends on the second handle with 9 parameters.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationTrainConfig__SWIG_4")]
  public static extern IntPtr new_ClassificationTrainConfig__SWIG_4(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, HandleRef jarg9, int jarg10, int jarg11, int jarg12);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationTrainConfig__SWIG_5")]
  public static extern IntPtr new_ClassificationTrainConfig__SWIG_5(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, HandleRef jarg9, int jarg10, int jarg11);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationTrainConfig__SWIG_6")]
  public static extern IntPtr new_ClassificationTrainConfig__SWIG_6(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, HandleRef jarg9, int jarg10);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationTrainConfig__SWIG_7")]
  public static extern IntPtr new_ClassificationTrainConfig__SWIG_7(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, HandleRef jarg9);
  /// <summary>
  /// Only one handle remains in this form, since the second handle is gone as well.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationTrainConfig__SWIG_8")]
  public static extern IntPtr new_ClassificationTrainConfig__SWIG_8(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8);
  /// <summary>
  /// ClassificationTrainData. GetTrainDataLength returns a signed long, so a negative value can
  /// cross the boundary, and nothing here checks for one.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_Destroy")]
  public static extern int ClassificationTrainData_Destroy(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_GetDataType")]
  public static extern int ClassificationTrainData_GetDataType(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_GetStatus")]
  public static extern int ClassificationTrainData_GetStatus(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_GetTrainDataLength")]
  public static extern long ClassificationTrainData_GetTrainDataLength(HandleRef jarg1);
  /// <summary>
  /// SWIG_0 and SWIG_1 of PushComparisonDataInfoWithJson and of plain PushComparisonDataInfo have
  /// identical lists: three handles, an int, then two or one handles. Only the export name tells
  /// them apart.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushComparisonDataInfoWithJson__SWIG_0")]
  public static extern int ClassificationTrainData_PushComparisonDataInfoWithJson__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushComparisonDataInfoWithJson__SWIG_1")]
  public static extern int ClassificationTrainData_PushComparisonDataInfoWithJson__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, int jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushComparisonDataInfo__SWIG_0")]
  public static extern int ClassificationTrainData_PushComparisonDataInfo__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushComparisonDataInfo__SWIG_1")]
  public static extern int ClassificationTrainData_PushComparisonDataInfo__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, int jarg4, HandleRef jarg5);
  /// <summary>
  /// SWIG_2 stops right after the int, with four parameters in all.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushComparisonDataInfo__SWIG_2")]
  public static extern int ClassificationTrainData_PushComparisonDataInfo__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, int jarg4);
  /// <summary>
  /// SWIG_3 to SWIG_5 take a HandleRef where the earlier forms take the int in fourth position.
  /// SWIG_3 takes six handles, SWIG_4 five and SWIG_5 four, so a number cannot be passed in that
  /// position.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushComparisonDataInfo__SWIG_3")]
  public static extern int ClassificationTrainData_PushComparisonDataInfo__SWIG_3(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushComparisonDataInfo__SWIG_4")]
  public static extern int ClassificationTrainData_PushComparisonDataInfo__SWIG_4(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushComparisonDataInfo__SWIG_5")]
  public static extern int ClassificationTrainData_PushComparisonDataInfo__SWIG_5(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  /// <summary>
  /// Multi data pushes put the int third instead of fourth: two handles, the int, then up to two
  /// more handles. The WithJson variant has only the two longer lists.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushMultiDataInfoWithJson__SWIG_0")]
  public static extern int ClassificationTrainData_PushMultiDataInfoWithJson__SWIG_0(HandleRef jarg1, HandleRef jarg2, int jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushMultiDataInfoWithJson__SWIG_1")]
  public static extern int ClassificationTrainData_PushMultiDataInfoWithJson__SWIG_1(HandleRef jarg1, HandleRef jarg2, int jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushMultiDataInfo__SWIG_0")]
  public static extern int ClassificationTrainData_PushMultiDataInfo__SWIG_0(HandleRef jarg1, HandleRef jarg2, int jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushMultiDataInfo__SWIG_1")]
  public static extern int ClassificationTrainData_PushMultiDataInfo__SWIG_1(HandleRef jarg1, HandleRef jarg2, int jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushMultiDataInfo__SWIG_2")]
  public static extern int ClassificationTrainData_PushMultiDataInfo__SWIG_2(HandleRef jarg1, HandleRef jarg2, int jarg3);
  /// <summary>
  /// SWIG_3 to SWIG_5 again replace the int with a handle, taking five, four and three HandleRefs.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushMultiDataInfo__SWIG_3")]
  public static extern int ClassificationTrainData_PushMultiDataInfo__SWIG_3(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushMultiDataInfo__SWIG_4")]
  public static extern int ClassificationTrainData_PushMultiDataInfo__SWIG_4(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushMultiDataInfo__SWIG_5")]
  public static extern int ClassificationTrainData_PushMultiDataInfo__SWIG_5(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  /// <summary>
  /// PushSingleDataInfoWithJson uses both placements. SWIG_0 and SWIG_1 have the int third, while
  /// SWIG_2 and SWIG_3 add a leading handle and have the int fourth.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushSingleDataInfoWithJson__SWIG_0")]
  public static extern int ClassificationTrainData_PushSingleDataInfoWithJson__SWIG_0(HandleRef jarg1, HandleRef jarg2, int jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushSingleDataInfoWithJson__SWIG_1")]
  public static extern int ClassificationTrainData_PushSingleDataInfoWithJson__SWIG_1(HandleRef jarg1, HandleRef jarg2, int jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushSingleDataInfoWithJson__SWIG_2")]
  public static extern int ClassificationTrainData_PushSingleDataInfoWithJson__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushSingleDataInfoWithJson__SWIG_3")]
  public static extern int ClassificationTrainData_PushSingleDataInfoWithJson__SWIG_3(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, int jarg4, HandleRef jarg5);
  /// <summary>
  /// There are nine plain PushSingleDataInfo forms. SWIG_0 to SWIG_2 have the int third (5, 4 and 3
  /// parameters), SWIG_3 to SWIG_5 have it fourth (6, 5 and 4), and SWIG_6 to SWIG_8 take only
  /// handles (5, 4 and 3).
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushSingleDataInfo__SWIG_0")]
  public static extern int ClassificationTrainData_PushSingleDataInfo__SWIG_0(HandleRef jarg1, HandleRef jarg2, int jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushSingleDataInfo__SWIG_1")]
  public static extern int ClassificationTrainData_PushSingleDataInfo__SWIG_1(HandleRef jarg1, HandleRef jarg2, int jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushSingleDataInfo__SWIG_2")]
  public static extern int ClassificationTrainData_PushSingleDataInfo__SWIG_2(HandleRef jarg1, HandleRef jarg2, int jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushSingleDataInfo__SWIG_3")]
  public static extern int ClassificationTrainData_PushSingleDataInfo__SWIG_3(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushSingleDataInfo__SWIG_4")]
  public static extern int ClassificationTrainData_PushSingleDataInfo__SWIG_4(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, int jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushSingleDataInfo__SWIG_5")]
  public static extern int ClassificationTrainData_PushSingleDataInfo__SWIG_5(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, int jarg4);
  /// <summary>
  /// Handles only from here. SWIG_6 has as many parameters as SWIG_0 but no int, so the two accept
  /// different arguments.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushSingleDataInfo__SWIG_6")]
  public static extern int ClassificationTrainData_PushSingleDataInfo__SWIG_6(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushSingleDataInfo__SWIG_7")]
  public static extern int ClassificationTrainData_PushSingleDataInfo__SWIG_7(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData_PushSingleDataInfo__SWIG_8")]
  public static extern int ClassificationTrainData_PushSingleDataInfo__SWIG_8(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  /// <summary>
  /// _getInternal is this class's own spelling with a lower-case g, bound exactly as written.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData__getInternal")]
  public static extern IntPtr ClassificationTrainData__getInternal(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainData__resetInternal")]
  public static extern int ClassificationTrainData__resetInternal(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_ClassificationTrainData")]
  public static extern void delete_ClassificationTrainData(HandleRef jarg1);
  /// <summary>
  /// SWIG_0 takes one int and SWIG_1 takes nothing, so here the shorter list has the higher suffix.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationTrainData__SWIG_0")]
  public static extern IntPtr new_ClassificationTrainData__SWIG_0(int jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationTrainData__SWIG_1")]
  public static extern IntPtr new_ClassificationTrainData__SWIG_1();
  /// <summary>
  /// ClassificationTrainer has start, stop, wait, message and isTraining entries under its own
  /// exports. GetMaxImageCount again takes three ints and no trainer handle.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainer_Destroy")]
  public static extern int ClassificationTrainer_Destroy(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainer_GetDataType")]
  public static extern int ClassificationTrainer_GetDataType(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainer_GetMaxImageCount")]
  public static extern long ClassificationTrainer_GetMaxImageCount(int jarg1, int jarg2, int jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainer_GetStatus")]
  public static extern int ClassificationTrainer_GetStatus(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainer_GetTrainMessage")]
  public static extern IntPtr ClassificationTrainer_GetTrainMessage(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainer_MessageIsEmpty")]
  public static extern bool ClassificationTrainer_MessageIsEmpty(HandleRef jarg1);
  /// <summary>
  /// StartTrain has two forms: the trainer plus one handle, or plus two, with SWIG_1 adding the
  /// extra handle at the end.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainer_StartTrain__SWIG_0")]
  public static extern int ClassificationTrainer_StartTrain__SWIG_0(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainer_StartTrain__SWIG_1")]
  public static extern int ClassificationTrainer_StartTrain__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainer_StopTrain")]
  public static extern int ClassificationTrainer_StopTrain(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainer_WaitTrain")]
  public static extern int ClassificationTrainer_WaitTrain(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainer__GetInternal")]
  public static extern IntPtr ClassificationTrainer__GetInternal(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ClassificationTrainer_isTraining")]
  public static extern bool ClassificationTrainer_isTraining(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_ClassificationTrainer")]
  public static extern void delete_ClassificationTrainer(HandleRef jarg1);
  /// <summary>
  /// The constructors follow the detector's pattern: an int followed by four or three handles.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationTrainer__SWIG_0")]
  public static extern IntPtr new_ClassificationTrainer__SWIG_0(int jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ClassificationTrainer__SWIG_1")]
  public static extern IntPtr new_ClassificationTrainer__SWIG_1(int jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  /// <summary>
  /// DetectionEvaluator entries take the evaluator first. Destroy returns an int, and the delete
  /// entry further down returns nothing.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_Destroy")]
  public static extern int DetectionEvaluator_Destroy(HandleRef jarg1);
  /// <summary>
  /// SWIG_0 takes 12 handles, two floats and a final handle, 15 parameters in all. Each following
  /// suffix drops one trailing parameter, down to SWIG_7 with 8 handles. The floats in positions 13
  /// and 14 are 32-bit values passed by value, so a double needs an explicit cast.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_0")]
  public static extern int DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, HandleRef jarg10, HandleRef jarg11, HandleRef jarg12, float jarg13, float jarg14, HandleRef jarg15);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_1")]
  public static extern int DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, HandleRef jarg10, HandleRef jarg11, HandleRef jarg12, float jarg13, float jarg14);
  /// <summary>
  /// SWIG_2 keeps only the first of the two floats. SWIG_1 keeps both and drops only the final
  /// handle.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_2")]
  public static extern int DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, HandleRef jarg10, HandleRef jarg11, HandleRef jarg12, float jarg13);
  /// <summary>
  /// No floats remain from here on. SWIG_3 to SWIG_7 differ only in how many leading handles they
  /// pass, from 12 down to 8.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_3")]
  public static extern int DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_3(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, HandleRef jarg10, HandleRef jarg11, HandleRef jarg12);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_4")]
  public static extern int DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_4(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, HandleRef jarg10, HandleRef jarg11);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_5")]
  public static extern int DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_5(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, HandleRef jarg10);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_6")]
  public static extern int DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_6(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_7")]
  public static extern int DetectionEvaluator_EvaluateForConfMatWithBatch__SWIG_7(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8);
  /// <summary>
  /// The same eight shapes as the WithBatch forms above, bound to exports without Batch in the
  /// name. Switching between the two families changes the native function called, even though the
  /// arguments still fit.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateForConfMat__SWIG_0")]
  public static extern int DetectionEvaluator_EvaluateForConfMat__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, HandleRef jarg10, HandleRef jarg11, HandleRef jarg12, float jarg13, float jarg14, HandleRef jarg15);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateForConfMat__SWIG_1")]
  public static extern int DetectionEvaluator_EvaluateForConfMat__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, HandleRef jarg10, HandleRef jarg11, HandleRef jarg12, float jarg13, float jarg14);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateForConfMat__SWIG_2")]
  public static extern int DetectionEvaluator_EvaluateForConfMat__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, HandleRef jarg10, HandleRef jarg11, HandleRef jarg12, float jarg13);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateForConfMat__SWIG_3")]
  public static extern int DetectionEvaluator_EvaluateForConfMat__SWIG_3(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, HandleRef jarg10, HandleRef jarg11, HandleRef jarg12);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateForConfMat__SWIG_4")]
  public static extern int DetectionEvaluator_EvaluateForConfMat__SWIG_4(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, HandleRef jarg10, HandleRef jarg11);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateForConfMat__SWIG_5")]
  public static extern int DetectionEvaluator_EvaluateForConfMat__SWIG_5(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, HandleRef jarg10);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateForConfMat__SWIG_6")]
  public static extern int DetectionEvaluator_EvaluateForConfMat__SWIG_6(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateForConfMat__SWIG_7")]
  public static extern int DetectionEvaluator_EvaluateForConfMat__SWIG_7(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8);
  /// <summary>
  /// EvaluateWithBatch here takes only handles, from 8 in SWIG_0 to 3 in SWIG_5, one fewer per
  /// suffix.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateWithBatch__SWIG_0")]
  public static extern int DetectionEvaluator_EvaluateWithBatch__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateWithBatch__SWIG_1")]
  public static extern int DetectionEvaluator_EvaluateWithBatch__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateWithBatch__SWIG_2")]
  public static extern int DetectionEvaluator_EvaluateWithBatch__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateWithBatch__SWIG_3")]
  public static extern int DetectionEvaluator_EvaluateWithBatch__SWIG_3(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateWithBatch__SWIG_4")]
  public static extern int DetectionEvaluator_EvaluateWithBatch__SWIG_4(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_EvaluateWithBatch__SWIG_5")]
  public static extern int DetectionEvaluator_EvaluateWithBatch__SWIG_5(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  /// <summary>
  /// Evaluate takes the same handle counts as EvaluateWithBatch, 8 down to 3, under separate
  /// exports.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_Evaluate__SWIG_0")]
  public static extern int DetectionEvaluator_Evaluate__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_Evaluate__SWIG_1")]
  public static extern int DetectionEvaluator_Evaluate__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_Evaluate__SWIG_2")]
  public static extern int DetectionEvaluator_Evaluate__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_Evaluate__SWIG_3")]
  public static extern int DetectionEvaluator_Evaluate__SWIG_3(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_Evaluate__SWIG_4")]
  public static extern int DetectionEvaluator_Evaluate__SWIG_4(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_Evaluate__SWIG_5")]
  public static extern int DetectionEvaluator_Evaluate__SWIG_5(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  /// <summary>
  /// Batch size and class total come back as ulong. The class index for GetClassLabelName is also a
  /// ulong, so a value can pass from one call to the other without conversion.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_GetBatchSize")]
  public static extern ulong DetectionEvaluator_GetBatchSize(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_GetClassLabelName")]
  public static extern IntPtr DetectionEvaluator_GetClassLabelName(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_GetClassTotalNum")]
  public static extern ulong DetectionEvaluator_GetClassTotalNum(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_GetDataType")]
  public static extern int DetectionEvaluator_GetDataType(HandleRef jarg1);
  /// <summary>
  /// Device data can be read as a bare descriptor pointer, or as the id and kind through the next
  /// two calls.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_GetDeviceDescriptor")]
  public static extern IntPtr DetectionEvaluator_GetDeviceDescriptor(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_GetDeviceId")]
  public static extern ulong DetectionEvaluator_GetDeviceId(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_GetDeviceKind")]
  public static extern int DetectionEvaluator_GetDeviceKind(HandleRef jarg1);
  /// <summary>
  /// GetMaxBatchSize has the same shape as the classification evaluator's: two handles and three
  /// ulongs, returning a ulong.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_GetMaxBatchSize")]
  public static extern ulong DetectionEvaluator_GetMaxBatchSize(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_GetMaxNetworkSize")]
  public static extern ulong DetectionEvaluator_GetMaxNetworkSize(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_GetNetworkC")]
  public static extern ulong DetectionEvaluator_GetNetworkC(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_GetNetworkH")]
  public static extern ulong DetectionEvaluator_GetNetworkH(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_GetNetworkW")]
  public static extern ulong DetectionEvaluator_GetNetworkW(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionEvaluator_GetStatus")]
  public static extern int DetectionEvaluator_GetStatus(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_DetectionEvaluator")]
  public static extern void delete_DetectionEvaluator(HandleRef jarg1);
  /// <summary>
  /// The constructors form two chains. SWIG_0 to SWIG_2 take two handles with an optional ulong and
  /// bool, and SWIG_0 has all four. SWIG_3 to SWIG_8 take two handles, four ulongs, an int, a ulong
  /// and a bool, each suffix dropping the last, down to two handles and two ulongs.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionEvaluator__SWIG_0")]
  public static extern IntPtr new_DetectionEvaluator__SWIG_0(HandleRef jarg1, HandleRef jarg2, ulong jarg3, bool jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionEvaluator__SWIG_1")]
  public static extern IntPtr new_DetectionEvaluator__SWIG_1(HandleRef jarg1, HandleRef jarg2, ulong jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionEvaluator__SWIG_2")]
  public static extern IntPtr new_DetectionEvaluator__SWIG_2(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionEvaluator__SWIG_3")]
  public static extern IntPtr new_DetectionEvaluator__SWIG_3(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, ulong jarg6, int jarg7, ulong jarg8, bool jarg9);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionEvaluator__SWIG_4")]
  public static extern IntPtr new_DetectionEvaluator__SWIG_4(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, ulong jarg6, int jarg7, ulong jarg8);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionEvaluator__SWIG_5")]
  public static extern IntPtr new_DetectionEvaluator__SWIG_5(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, ulong jarg6, int jarg7);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionEvaluator__SWIG_6")]
  public static extern IntPtr new_DetectionEvaluator__SWIG_6(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, ulong jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionEvaluator__SWIG_7")]
  public static extern IntPtr new_DetectionEvaluator__SWIG_7(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionEvaluator__SWIG_8")]
  public static extern IntPtr new_DetectionEvaluator__SWIG_8(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4);
  /// <summary>
  /// DetectionRect stores x, y, width, height and classNumber as ulong, and prob and uncertainty as
  /// float. Unsigned fields cannot hold negatives: in an unchecked context, a C# int of -5 cast to
  /// ulong becomes 18446744073709551611.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionRect_classNumber_get")]
  public static extern ulong DetectionRect_classNumber_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionRect_classNumber_set")]
  public static extern void DetectionRect_classNumber_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionRect_height_get")]
  public static extern ulong DetectionRect_height_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionRect_height_set")]
  public static extern void DetectionRect_height_set(HandleRef jarg1, ulong jarg2);
  /// <summary>
  /// prob and uncertainty cross as 32-bit floats by value. A double has to be cast down first,
  /// which rounds; 0.1 becomes about 0.100000001.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionRect_prob_get")]
  public static extern float DetectionRect_prob_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionRect_prob_set")]
  public static extern void DetectionRect_prob_set(HandleRef jarg1, float jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionRect_uncertainty_get")]
  public static extern float DetectionRect_uncertainty_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionRect_uncertainty_set")]
  public static extern void DetectionRect_uncertainty_set(HandleRef jarg1, float jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionRect_width_get")]
  public static extern ulong DetectionRect_width_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionRect_width_set")]
  public static extern void DetectionRect_width_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionRect_x_get")]
  public static extern ulong DetectionRect_x_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionRect_x_set")]
  public static extern void DetectionRect_x_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionRect_y_get")]
  public static extern ulong DetectionRect_y_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionRect_y_set")]
  public static extern void DetectionRect_y_set(HandleRef jarg1, ulong jarg2);
  /// <summary>
  /// new_DetectionRect takes no arguments, so any field value the caller needs has to be written
  /// through the setters afterwards.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_DetectionRect")]
  public static extern void delete_DetectionRect(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionRect")]
  public static extern IntPtr new_DetectionRect();
  /// <summary>
  /// DetectionTrainConfig has the same status, class-name and internal entries as the
  /// classification config, under its own exports.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainConfig_GetStatus")]
  public static extern int DetectionTrainConfig_GetStatus(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainConfig_SetClassName")]
  public static extern int DetectionTrainConfig_SetClassName(HandleRef jarg1, int jarg2, HandleRef jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainConfig__GetInternal")]
  public static extern IntPtr DetectionTrainConfig__GetInternal(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainConfig__resetInternal")]
  public static extern int DetectionTrainConfig__resetInternal(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_DetectionTrainConfig")]
  public static extern void delete_DetectionTrainConfig(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionTrainConfig__SWIG_0")]
  public static extern IntPtr new_DetectionTrainConfig__SWIG_0();
  /// <summary>
  /// 17 parameters: four ints, a handle, three ints, two handles, five ints, a float and a long,
  /// two more than the classification config's longest form. SWIG_2 to SWIG_9 each drop the last
  /// parameter, so SWIG_9 ends on the first of the two adjacent handles with 9 parameters.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionTrainConfig__SWIG_1")]
  public static extern IntPtr new_DetectionTrainConfig__SWIG_1(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, HandleRef jarg9, HandleRef jarg10, int jarg11, int jarg12, int jarg13, int jarg14, int jarg15, float jarg16, long jarg17);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionTrainConfig__SWIG_2")]
  public static extern IntPtr new_DetectionTrainConfig__SWIG_2(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, HandleRef jarg9, HandleRef jarg10, int jarg11, int jarg12, int jarg13, int jarg14, int jarg15, float jarg16);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionTrainConfig__SWIG_3")]
  public static extern IntPtr new_DetectionTrainConfig__SWIG_3(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, HandleRef jarg9, HandleRef jarg10, int jarg11, int jarg12, int jarg13, int jarg14, int jarg15);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionTrainConfig__SWIG_4")]
  public static extern IntPtr new_DetectionTrainConfig__SWIG_4(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, HandleRef jarg9, HandleRef jarg10, int jarg11, int jarg12, int jarg13, int jarg14);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionTrainConfig__SWIG_5")]
  public static extern IntPtr new_DetectionTrainConfig__SWIG_5(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, HandleRef jarg9, HandleRef jarg10, int jarg11, int jarg12, int jarg13);
  /// <summary>
  /// 12 parameters: both adjacent handles and the first two of the five trailing ints.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionTrainConfig__SWIG_6")]
  public static extern IntPtr new_DetectionTrainConfig__SWIG_6(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, HandleRef jarg9, HandleRef jarg10, int jarg11, int jarg12);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionTrainConfig__SWIG_7")]
  public static extern IntPtr new_DetectionTrainConfig__SWIG_7(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, HandleRef jarg9, HandleRef jarg10, int jarg11);
  /// <summary>
  /// SWIG_8 keeps both adjacent handles and none of the trailing ints, and SWIG_9 then drops the
  /// second handle.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionTrainConfig__SWIG_8")]
  public static extern IntPtr new_DetectionTrainConfig__SWIG_8(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, HandleRef jarg9, HandleRef jarg10);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionTrainConfig__SWIG_9")]
  public static extern IntPtr new_DetectionTrainConfig__SWIG_9(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, HandleRef jarg9);
  /// <summary>
  /// DetectionTrainData push entries take only HandleRefs, with no int at all, unlike the
  /// classification data entries. The counts are 6 and 5 for comparison data with Json, 6, 5 and 4
  /// without, 5 and 4 for multi and single data with Json, and 5, 4 and 3 without.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData_Destroy")]
  public static extern int DetectionTrainData_Destroy(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData_GetDataType")]
  public static extern int DetectionTrainData_GetDataType(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData_GetStatus")]
  public static extern int DetectionTrainData_GetStatus(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData_GetTrainDataLength")]
  public static extern long DetectionTrainData_GetTrainDataLength(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData_PushComparisonDataInfoWithJson__SWIG_0")]
  public static extern int DetectionTrainData_PushComparisonDataInfoWithJson__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData_PushComparisonDataInfoWithJson__SWIG_1")]
  public static extern int DetectionTrainData_PushComparisonDataInfoWithJson__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  /// <summary>
  /// Plain PushComparisonDataInfo adds a four-handle SWIG_2 to the two lengths the WithJson variant
  /// has.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData_PushComparisonDataInfo__SWIG_0")]
  public static extern int DetectionTrainData_PushComparisonDataInfo__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData_PushComparisonDataInfo__SWIG_1")]
  public static extern int DetectionTrainData_PushComparisonDataInfo__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData_PushComparisonDataInfo__SWIG_2")]
  public static extern int DetectionTrainData_PushComparisonDataInfo__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData_PushMultiDataInfoWithJson__SWIG_0")]
  public static extern int DetectionTrainData_PushMultiDataInfoWithJson__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData_PushMultiDataInfoWithJson__SWIG_1")]
  public static extern int DetectionTrainData_PushMultiDataInfoWithJson__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData_PushMultiDataInfo__SWIG_0")]
  public static extern int DetectionTrainData_PushMultiDataInfo__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData_PushMultiDataInfo__SWIG_1")]
  public static extern int DetectionTrainData_PushMultiDataInfo__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData_PushMultiDataInfo__SWIG_2")]
  public static extern int DetectionTrainData_PushMultiDataInfo__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData_PushSingleDataInfoWithJson__SWIG_0")]
  public static extern int DetectionTrainData_PushSingleDataInfoWithJson__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData_PushSingleDataInfoWithJson__SWIG_1")]
  public static extern int DetectionTrainData_PushSingleDataInfoWithJson__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData_PushSingleDataInfo__SWIG_0")]
  public static extern int DetectionTrainData_PushSingleDataInfo__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData_PushSingleDataInfo__SWIG_1")]
  public static extern int DetectionTrainData_PushSingleDataInfo__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData_PushSingleDataInfo__SWIG_2")]
  public static extern int DetectionTrainData_PushSingleDataInfo__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  /// <summary>
  /// _getInternal returns a bare pointer, and _resetInternal takes a pointer inside a HandleRef.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData__getInternal")]
  public static extern IntPtr DetectionTrainData__getInternal(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainData__resetInternal")]
  public static extern int DetectionTrainData__resetInternal(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_DetectionTrainData")]
  public static extern void delete_DetectionTrainData(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionTrainData__SWIG_0")]
  public static extern IntPtr new_DetectionTrainData__SWIG_0(int jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionTrainData__SWIG_1")]
  public static extern IntPtr new_DetectionTrainData__SWIG_1();
  /// <summary>
  /// Detection trainer entries, each with the trainer handle first. StartTrain again comes in a
  /// one-handle and a two-handle form.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainer_Destroy")]
  public static extern int DetectionTrainer_Destroy(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainer_GetDataType")]
  public static extern int DetectionTrainer_GetDataType(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainer_GetStatus")]
  public static extern int DetectionTrainer_GetStatus(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainer_GetTrainMessage")]
  public static extern IntPtr DetectionTrainer_GetTrainMessage(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainer_MessageIsEmpty")]
  public static extern bool DetectionTrainer_MessageIsEmpty(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainer_StartTrain__SWIG_0")]
  public static extern int DetectionTrainer_StartTrain__SWIG_0(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainer_StartTrain__SWIG_1")]
  public static extern int DetectionTrainer_StartTrain__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainer_StopTrain")]
  public static extern int DetectionTrainer_StopTrain(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainer_WaitTrain")]
  public static extern int DetectionTrainer_WaitTrain(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainer__GetInternal")]
  public static extern IntPtr DetectionTrainer__GetInternal(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetectionTrainer_isTraining")]
  public static extern bool DetectionTrainer_isTraining(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_DetectionTrainer")]
  public static extern void delete_DetectionTrainer(HandleRef jarg1);
  /// <summary>
  /// Constructors take an int, then four or three handles.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionTrainer__SWIG_0")]
  public static extern IntPtr new_DetectionTrainer__SWIG_0(int jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetectionTrainer__SWIG_1")]
  public static extern IntPtr new_DetectionTrainer__SWIG_1(int jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  /// <summary>
  /// CopyToBuffer passes a managed byte[]. Byte is blittable, so the runtime pins the array, passes
  /// the address of its first element, and bytes written there by native code land directly in the
  /// array. The array's length is not passed; the ulong argument travels separately, and nothing
  /// here compares it with Length.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageData_CopyToBuffer__SWIG_0")]
  public static extern int ImageData_CopyToBuffer__SWIG_0(HandleRef jarg1, byte[] jarg2, ulong jarg3, int jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageData_CopyToBuffer__SWIG_1")]
  public static extern int ImageData_CopyToBuffer__SWIG_1(HandleRef jarg1, byte[] jarg2, ulong jarg3);
  /// <summary>
  /// CreateMaskImageFromJson takes no ImageData handle. Two ulongs and one or two handles go in,
  /// and a bare pointer comes out that nothing in this class releases.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageData_CreateMaskImageFromJson__SWIG_0")]
  public static extern IntPtr ImageData_CreateMaskImageFromJson__SWIG_0(ulong jarg1, ulong jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageData_CreateMaskImageFromJson__SWIG_1")]
  public static extern IntPtr ImageData_CreateMaskImageFromJson__SWIG_1(ulong jarg1, ulong jarg2, HandleRef jarg3);
  /// <summary>
  /// Empty returns a BOOL-marshalled bool, so only a zero from native code reads as false.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageData_Empty")]
  public static extern bool ImageData_Empty(HandleRef jarg1);
  /// <summary>
  /// Width, height, channel and step come back as ulong, while depth and image count come back as
  /// int, so combining them in arithmetic needs explicit conversions.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageData_GetChannel")]
  public static extern ulong ImageData_GetChannel(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageData_GetCopyOption")]
  public static extern bool ImageData_GetCopyOption(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageData_GetDepth")]
  public static extern int ImageData_GetDepth(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageData_GetHeight")]
  public static extern ulong ImageData_GetHeight(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageData_GetImageCount")]
  public static extern int ImageData_GetImageCount(HandleRef jarg1);
  /// <summary>
  /// GetRoi returns a bare pointer, while SetRoi further down takes the region as a HandleRef.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageData_GetRoi")]
  public static extern IntPtr ImageData_GetRoi(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageData_GetStatus")]
  public static extern int ImageData_GetStatus(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageData_GetStep")]
  public static extern ulong ImageData_GetStep(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageData_GetWidth")]
  public static extern ulong ImageData_GetWidth(HandleRef jarg1);
  /// <summary>
  /// PushImage passes the byte[] followed by four ulongs and a bool, and SWIG_0 adds a final int.
  /// As with every array parameter here, the array is pinned only for the duration of the call.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageData_PushImage__SWIG_0")]
  public static extern int ImageData_PushImage__SWIG_0(HandleRef jarg1, byte[] jarg2, ulong jarg3, ulong jarg4, ulong jarg5, ulong jarg6, bool jarg7, int jarg8);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageData_PushImage__SWIG_1")]
  public static extern int ImageData_PushImage__SWIG_1(HandleRef jarg1, byte[] jarg2, ulong jarg3, ulong jarg4, ulong jarg5, ulong jarg6, bool jarg7);
  /// <summary>
  /// Save returns a bool rather than an int. SWIG_0 adds an int after the second handle.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageData_Save__SWIG_0")]
  public static extern bool ImageData_Save__SWIG_0(HandleRef jarg1, HandleRef jarg2, int jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageData_Save__SWIG_1")]
  public static extern bool ImageData_Save__SWIG_1(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageData_SetRoi")]
  public static extern int ImageData_SetRoi(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_ImageData")]
  public static extern void delete_ImageData(HandleRef jarg1);
  /// <summary>
  /// ImageData constructors: SWIG_0 takes nothing. SWIG_1 to SWIG_3 take a byte[] and four ulongs,
  /// then an optional handle and int. SWIG_4 to SWIG_7 start from handles. SWIG_8 and SWIG_9 take
  /// four ulongs and an optional int, and SWIG_10 takes a single handle.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ImageData__SWIG_0")]
  public static extern IntPtr new_ImageData__SWIG_0();
  /// <summary>
  /// The array stays pinned only while this constructor runs. Once the call returns, the runtime
  /// may move or collect it, so any address the new object keeps to it is not held valid from this
  /// side.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ImageData__SWIG_1")]
  public static extern IntPtr new_ImageData__SWIG_1(byte[] jarg1, ulong jarg2, ulong jarg3, ulong jarg4, ulong jarg5, HandleRef jarg6, int jarg7);
  /// <summary>
  /// SWIG_10 takes one HandleRef, exactly like SWIG_7 below. The two reach different exports, and
  /// only the suffix chooses between them.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ImageData__SWIG_10")]
  public static extern IntPtr new_ImageData__SWIG_10(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ImageData__SWIG_2")]
  public static extern IntPtr new_ImageData__SWIG_2(byte[] jarg1, ulong jarg2, ulong jarg3, ulong jarg4, ulong jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ImageData__SWIG_3")]
  public static extern IntPtr new_ImageData__SWIG_3(byte[] jarg1, ulong jarg2, ulong jarg3, ulong jarg4, ulong jarg5);
  /// <summary>
  /// SWIG_4 to SWIG_7 start from two handles, a ulong and an int, and drop the int, the ulong and
  /// then the second handle in turn.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ImageData__SWIG_4")]
  public static extern IntPtr new_ImageData__SWIG_4(HandleRef jarg1, HandleRef jarg2, ulong jarg3, int jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ImageData__SWIG_5")]
  public static extern IntPtr new_ImageData__SWIG_5(HandleRef jarg1, HandleRef jarg2, ulong jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ImageData__SWIG_6")]
  public static extern IntPtr new_ImageData__SWIG_6(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ImageData__SWIG_7")]
  public static extern IntPtr new_ImageData__SWIG_7(HandleRef jarg1);
  /// <summary>
  /// SWIG_8 and SWIG_9 need no buffer or handle, only four ulongs, with an int added in SWIG_8.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ImageData__SWIG_8")]
  public static extern IntPtr new_ImageData__SWIG_8(ulong jarg1, ulong jarg2, ulong jarg3, ulong jarg4, int jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ImageData__SWIG_9")]
  public static extern IntPtr new_ImageData__SWIG_9(ulong jarg1, ulong jarg2, ulong jarg3, ulong jarg4);
  /// <summary>
  /// Int32Array mirrors BoolArray with int elements: ulong indices, a byte size and a length, GetAt
  /// and GetValue under separate exports, and an int result from SetAt.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_Int32Array_GetAt")]
  public static extern int Int32Array_GetAt(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Int32Array_GetByteSize")]
  public static extern ulong Int32Array_GetByteSize(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Int32Array_GetLength")]
  public static extern ulong Int32Array_GetLength(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Int32Array_GetValue")]
  public static extern int Int32Array_GetValue(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Int32Array_SetAt")]
  public static extern int Int32Array_SetAt(HandleRef jarg1, ulong jarg2, int jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Int32Array__resize")]
  public static extern void Int32Array__resize(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_Int32Array")]
  public static extern void delete_Int32Array(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_Int32Array__SWIG_0")]
  public static extern IntPtr new_Int32Array__SWIG_0();
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_Int32Array__SWIG_1")]
  public static extern IntPtr new_Int32Array__SWIG_1(ulong jarg1);
  /// <summary>
  /// Int64Array does the same with long elements, passed as 64-bit signed integers in both
  /// directions.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_Int64Array_GetAt")]
  public static extern long Int64Array_GetAt(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Int64Array_GetByteSize")]
  public static extern ulong Int64Array_GetByteSize(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Int64Array_GetLength")]
  public static extern ulong Int64Array_GetLength(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Int64Array_GetValue")]
  public static extern long Int64Array_GetValue(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Int64Array_SetAt")]
  public static extern int Int64Array_SetAt(HandleRef jarg1, ulong jarg2, long jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Int64Array__resize")]
  public static extern void Int64Array__resize(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_Int64Array")]
  public static extern void delete_Int64Array(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_Int64Array__SWIG_0")]
  public static extern IntPtr new_Int64Array__SWIG_0();
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_Int64Array__SWIG_1")]
  public static extern IntPtr new_Int64Array__SWIG_1(ulong jarg1);
  /// <summary>
  /// Internal_TalmeVo_Malloc takes a ulong size and returns a bare pointer. Internal_TalmeVo_Free
  /// takes a pointer inside a HandleRef and returns nothing, so a failed release cannot be seen
  /// here.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_Internal_TalmeVo_Free")]
  public static extern void Internal_TalmeVo_Free(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Internal_TalmeVo_Malloc")]
  public static extern IntPtr Internal_TalmeVo_Malloc(ulong jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_Internal")]
  public static extern void delete_Internal(HandleRef jarg1);
  /// <summary>
  /// Job queries take the job handle first. The ID comes back as a signed long, while several
  /// JobManager entries below take int arguments.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_GetAbortMessage")]
  public static extern IntPtr Job_GetAbortMessage(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_GetJobID")]
  public static extern long Job_GetJobID(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_GetJobState")]
  public static extern int Job_GetJobState(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_GetJobType")]
  public static extern int Job_GetJobType(HandleRef jarg1);
  /// <summary>
  /// Bound to the export CSharp_Job_GetReults exactly as written. Changing the spelling here alone
  /// would make the call throw EntryPointNotFoundException. The returned value is a bare pointer.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_GetReults")]
  public static extern IntPtr Job_GetReults(HandleRef jarg1);
  /// <summary>
  /// SWIG_0 takes 10 parameters: three handles, two ulongs, a bool, a ulong, two handles and an
  /// int. SWIG_1 to SWIG_5 each drop the last one, down to the three handles and two ulongs.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_ClassificationEvaluationJob__SWIG_0")]
  public static extern IntPtr Job_Make_ClassificationEvaluationJob__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, ulong jarg4, ulong jarg5, bool jarg6, ulong jarg7, HandleRef jarg8, HandleRef jarg9, int jarg10);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_ClassificationEvaluationJob__SWIG_1")]
  public static extern IntPtr Job_Make_ClassificationEvaluationJob__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, ulong jarg4, ulong jarg5, bool jarg6, ulong jarg7, HandleRef jarg8, HandleRef jarg9);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_ClassificationEvaluationJob__SWIG_2")]
  public static extern IntPtr Job_Make_ClassificationEvaluationJob__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, ulong jarg4, ulong jarg5, bool jarg6, ulong jarg7, HandleRef jarg8);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_ClassificationEvaluationJob__SWIG_3")]
  public static extern IntPtr Job_Make_ClassificationEvaluationJob__SWIG_3(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, ulong jarg4, ulong jarg5, bool jarg6, ulong jarg7);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_ClassificationEvaluationJob__SWIG_4")]
  public static extern IntPtr Job_Make_ClassificationEvaluationJob__SWIG_4(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, ulong jarg4, ulong jarg5, bool jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_ClassificationEvaluationJob__SWIG_5")]
  public static extern IntPtr Job_Make_ClassificationEvaluationJob__SWIG_5(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, ulong jarg4, ulong jarg5);
  /// <summary>
  /// The label noise and classification train job entries take four or five handles and end with an
  /// int in their SWIG_0 form. SWIG_1 is the same list without that int.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_ClassificationLabelNoiseDetectionTrainJob__SWIG_0")]
  public static extern IntPtr Job_Make_ClassificationLabelNoiseDetectionTrainJob__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, int jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_ClassificationLabelNoiseDetectionTrainJob__SWIG_1")]
  public static extern IntPtr Job_Make_ClassificationLabelNoiseDetectionTrainJob__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_ClassificationTrainJob__SWIG_0")]
  public static extern IntPtr Job_Make_ClassificationTrainJob__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, int jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_ClassificationTrainJob__SWIG_1")]
  public static extern IntPtr Job_Make_ClassificationTrainJob__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  /// <summary>
  /// SWIG_0 takes 12 parameters: two handles, three ulongs, four handles, two floats and an int.
  /// Each suffix drops one, down to SWIG_8 with two handles and two ulongs.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_DetectionEvaluationJob__SWIG_0")]
  public static extern IntPtr Job_Make_DetectionEvaluationJob__SWIG_0(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, float jarg10, float jarg11, int jarg12);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_DetectionEvaluationJob__SWIG_1")]
  public static extern IntPtr Job_Make_DetectionEvaluationJob__SWIG_1(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, float jarg10, float jarg11);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_DetectionEvaluationJob__SWIG_2")]
  public static extern IntPtr Job_Make_DetectionEvaluationJob__SWIG_2(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, float jarg10);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_DetectionEvaluationJob__SWIG_3")]
  public static extern IntPtr Job_Make_DetectionEvaluationJob__SWIG_3(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_DetectionEvaluationJob__SWIG_4")]
  public static extern IntPtr Job_Make_DetectionEvaluationJob__SWIG_4(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_DetectionEvaluationJob__SWIG_5")]
  public static extern IntPtr Job_Make_DetectionEvaluationJob__SWIG_5(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, HandleRef jarg6, HandleRef jarg7);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_DetectionEvaluationJob__SWIG_6")]
  public static extern IntPtr Job_Make_DetectionEvaluationJob__SWIG_6(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_DetectionEvaluationJob__SWIG_7")]
  public static extern IntPtr Job_Make_DetectionEvaluationJob__SWIG_7(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_DetectionEvaluationJob__SWIG_8")]
  public static extern IntPtr Job_Make_DetectionEvaluationJob__SWIG_8(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4);
  /// <summary>
  /// The detection and segmentation train job entries take five handles, with a trailing int in
  /// SWIG_0.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_DetectionTrainJob__SWIG_0")]
  public static extern IntPtr Job_Make_DetectionTrainJob__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, int jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_DetectionTrainJob__SWIG_1")]
  public static extern IntPtr Job_Make_DetectionTrainJob__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  /// <summary>
  /// The one-class segmentation entries take four handles each and have no numbered variants.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_OneClassSegmentationEvalJob")]
  public static extern IntPtr Job_Make_OneClassSegmentationEvalJob(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_OneClassSegmentationTrainJob")]
  public static extern IntPtr Job_Make_OneClassSegmentationTrainJob(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  /// <summary>
  /// SWIG_0 takes 11 parameters: three handles, three ulongs, four handles and an int. SWIG_6 keeps
  /// the three handles and two of the ulongs.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_SegmentationEvaluationJob__SWIG_0")]
  public static extern IntPtr Job_Make_SegmentationEvaluationJob__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, ulong jarg4, ulong jarg5, ulong jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, HandleRef jarg10, int jarg11);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_SegmentationEvaluationJob__SWIG_1")]
  public static extern IntPtr Job_Make_SegmentationEvaluationJob__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, ulong jarg4, ulong jarg5, ulong jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, HandleRef jarg10);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_SegmentationEvaluationJob__SWIG_2")]
  public static extern IntPtr Job_Make_SegmentationEvaluationJob__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, ulong jarg4, ulong jarg5, ulong jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_SegmentationEvaluationJob__SWIG_3")]
  public static extern IntPtr Job_Make_SegmentationEvaluationJob__SWIG_3(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, ulong jarg4, ulong jarg5, ulong jarg6, HandleRef jarg7, HandleRef jarg8);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_SegmentationEvaluationJob__SWIG_4")]
  public static extern IntPtr Job_Make_SegmentationEvaluationJob__SWIG_4(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, ulong jarg4, ulong jarg5, ulong jarg6, HandleRef jarg7);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_SegmentationEvaluationJob__SWIG_5")]
  public static extern IntPtr Job_Make_SegmentationEvaluationJob__SWIG_5(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, ulong jarg4, ulong jarg5, ulong jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_SegmentationEvaluationJob__SWIG_6")]
  public static extern IntPtr Job_Make_SegmentationEvaluationJob__SWIG_6(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, ulong jarg4, ulong jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_SegmentationTrainJob__SWIG_0")]
  public static extern IntPtr Job_Make_SegmentationTrainJob__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, int jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_Make_SegmentationTrainJob__SWIG_1")]
  public static extern IntPtr Job_Make_SegmentationTrainJob__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Job_isEmpty")]
  public static extern bool Job_isEmpty(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_Job")]
  public static extern void delete_Job(HandleRef jarg1);
  /// <summary>
  /// Every constructor and Make_ entry here returns IntPtr. Nothing at compile time stops a job
  /// pointer from being passed where a different kind of native object is expected.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_Job__SWIG_0")]
  public static extern IntPtr new_Job__SWIG_0();
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_Job__SWIG_1")]
  public static extern IntPtr new_Job__SWIG_1(HandleRef jarg1);
  /// <summary>
  /// Most JobManager entries take no HandleRef at all, for example the three count queries and
  /// StopAllJobsRequest. What they read or change is held inside the library rather than in an
  /// object passed from here.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobManager_GetActiveJobs")]
  public static extern int JobManager_GetActiveJobs(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobManager_GetActiveJobsCount")]
  public static extern long JobManager_GetActiveJobsCount();
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobManager_GetAllCompeletedJobs")]
  public static extern int JobManager_GetAllCompeletedJobs(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobManager_GetCompletedJobsCount")]
  public static extern long JobManager_GetCompletedJobsCount();
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobManager_GetFreeDevice")]
  public static extern int JobManager_GetFreeDevice(HandleRef jarg1);
  /// <summary>
  /// GetJobMessage takes an int and GetJobSchedulingMessage takes nothing. Both return bare
  /// pointers that the runtime neither converts nor frees.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobManager_GetJobMessage")]
  public static extern IntPtr JobManager_GetJobMessage(int jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobManager_GetJobSchedulingMessage")]
  public static extern IntPtr JobManager_GetJobSchedulingMessage();
  /// <summary>
  /// GetRunningDevice, RemoveFinishedJobs, StopRequest, SwapJobsOrder and UnregisterRequest take
  /// int arguments, while Job_GetJobID returns long. A long needs a cast to fit; unchecked,
  /// 2147483648 becomes -2147483648, and a checked cast throws OverflowException.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobManager_GetRunningDevice")]
  public static extern int JobManager_GetRunningDevice(int jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobManager_GetTargetDevices")]
  public static extern int JobManager_GetTargetDevices(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobManager_GetWaitedJobsCount")]
  public static extern long JobManager_GetWaitedJobsCount();
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobManager_GetWaitedJobsOrder")]
  public static extern int JobManager_GetWaitedJobsOrder(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobManager_RegisterJob")]
  public static extern int JobManager_RegisterJob(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobManager_RemoveFinishedJobs")]
  public static extern int JobManager_RemoveFinishedJobs(int jarg1);
  /// <summary>
  /// GetTargetDevices and SetTargetDevices each take a single HandleRef, so whatever they read or
  /// write travels through the object behind that handle.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobManager_SetTargetDevices")]
  public static extern int JobManager_SetTargetDevices(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobManager_StopAllJobsRequest")]
  public static extern int JobManager_StopAllJobsRequest();
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobManager_StopRequest")]
  public static extern int JobManager_StopRequest(int jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobManager_SwapJobsOrder")]
  public static extern int JobManager_SwapJobsOrder(int jarg1, int jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobManager_UnregisterRequest")]
  public static extern int JobManager_UnregisterRequest(int jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_JobManager")]
  public static extern void delete_JobManager(HandleRef jarg1);
  /// <summary>
  /// Most JobResults getters take the results handle followed by a long. GetCount also returns
  /// long, so a long loop variable can pass through without conversion. The label noise getter
  /// instead takes two handles.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobResults_GetClassificationLabelNoiseDetectionResult")]
  public static extern int JobResults_GetClassificationLabelNoiseDetectionResult(HandleRef jarg1, HandleRef jarg2);
  /// <summary>
  /// From the third parameter on, this list matches ClassificationEvaluator_Evaluate__SWIG_5: ref
  /// long, handle, ref float, handle.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobResults_GetClassificationResult")]
  public static extern int JobResults_GetClassificationResult(HandleRef jarg1, long jarg2, ref long jarg3, HandleRef jarg4, ref float jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobResults_GetCount")]
  public static extern long JobResults_GetCount(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobResults_GetDetectionResult")]
  public static extern int JobResults_GetDetectionResult(HandleRef jarg1, long jarg2, HandleRef jarg3);
  /// <summary>
  /// GetDetectionResultAndConfMat passes five handles after the long, and
  /// GetSegmentationResultAndConfMat below passes eleven.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobResults_GetDetectionResultAndConfMat")]
  public static extern int JobResults_GetDetectionResultAndConfMat(HandleRef jarg1, long jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7);
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobResults_GetJobId")]
  public static extern long JobResults_GetJobId(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobResults_GetJobType")]
  public static extern int JobResults_GetJobType(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobResults_GetOneClassSegResult")]
  public static extern int JobResults_GetOneClassSegResult(HandleRef jarg1, long jarg2, HandleRef jarg3, ref float jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobResults_GetSegmentationResult")]
  public static extern int JobResults_GetSegmentationResult(HandleRef jarg1, long jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobResults_GetSegmentationResultAndConfMat")]
  public static extern int JobResults_GetSegmentationResultAndConfMat(HandleRef jarg1, long jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, HandleRef jarg10, HandleRef jarg11, HandleRef jarg12, HandleRef jarg13);
  /// <summary>
  /// GetTrainResult takes a ref int and two ref floats after one handle, so native code can write
  /// three of the caller's variables in one call.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobResults_GetTrainResult")]
  public static extern int JobResults_GetTrainResult(HandleRef jarg1, long jarg2, HandleRef jarg3, ref int jarg4, ref float jarg5, ref float jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_JobResults_empty")]
  public static extern bool JobResults_empty(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_JobResults")]
  public static extern void delete_JobResults(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_JobResults__SWIG_0")]
  public static extern IntPtr new_JobResults__SWIG_0();
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_JobResults__SWIG_1")]
  public static extern IntPtr new_JobResults__SWIG_1(HandleRef jarg1);
  /// <summary>
  /// LabelNoiseDetectorConfig constructors take only ints: 8 in SWIG_1 down to 5 in SWIG_4, plus
  /// the no-argument SWIG_0. Because every parameter is an int, swapping two arguments still
  /// compiles.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_LabelNoiseDetectorConfig_GetStatus")]
  public static extern int LabelNoiseDetectorConfig_GetStatus(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_LabelNoiseDetectorConfig__GetInternal")]
  public static extern IntPtr LabelNoiseDetectorConfig__GetInternal(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_LabelNoiseDetectorConfig__resetInternal")]
  public static extern int LabelNoiseDetectorConfig__resetInternal(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_LabelNoiseDetectorConfig")]
  public static extern void delete_LabelNoiseDetectorConfig(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_LabelNoiseDetectorConfig__SWIG_0")]
  public static extern IntPtr new_LabelNoiseDetectorConfig__SWIG_0();
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_LabelNoiseDetectorConfig__SWIG_1")]
  public static extern IntPtr new_LabelNoiseDetectorConfig__SWIG_1(int jarg1, int jarg2, int jarg3, int jarg4, int jarg5, int jarg6, int jarg7, int jarg8);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_LabelNoiseDetectorConfig__SWIG_2")]
  public static extern IntPtr new_LabelNoiseDetectorConfig__SWIG_2(int jarg1, int jarg2, int jarg3, int jarg4, int jarg5, int jarg6, int jarg7);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_LabelNoiseDetectorConfig__SWIG_3")]
  public static extern IntPtr new_LabelNoiseDetectorConfig__SWIG_3(int jarg1, int jarg2, int jarg3, int jarg4, int jarg5, int jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_LabelNoiseDetectorConfig__SWIG_4")]
  public static extern IntPtr new_LabelNoiseDetectorConfig__SWIG_4(int jarg1, int jarg2, int jarg3, int jarg4, int jarg5);
  /// <summary>
  /// GetData and GetModelFilePath give bare pointers and GetSize a long. GetValidationInfo returns
  /// void and passes four ref arguments by address, in the order float, int, float, int.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_Message_GetData")]
  public static extern IntPtr Message_GetData(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Message_GetModelFilePath")]
  public static extern IntPtr Message_GetModelFilePath(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Message_GetMsgType")]
  public static extern int Message_GetMsgType(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Message_GetSize")]
  public static extern long Message_GetSize(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Message_GetValidationInfo")]
  public static extern void Message_GetValidationInfo(HandleRef jarg1, ref float jarg2, ref int jarg3, ref float jarg4, ref int jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Message_isEmpty")]
  public static extern bool Message_isEmpty(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_Message")]
  public static extern void delete_Message(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_Message__SWIG_0")]
  public static extern IntPtr new_Message__SWIG_0();
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_Message__SWIG_1")]
  public static extern IntPtr new_Message__SWIG_1(HandleRef jarg1, long jarg2, int jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_Message__SWIG_2")]
  public static extern IntPtr new_Message__SWIG_2(HandleRef jarg1);
  /// <summary>
  /// OneClassSegmentationEvaluator.Evaluate passes a ref float fifth. SWIG_1 and SWIG_2 have the
  /// same six-parameter list but reach different exports. SWIG_0 adds a seventh handle, and SWIG_3
  /// stops at the float.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationEvaluator_Destroy")]
  public static extern int OneClassSegmentationEvaluator_Destroy(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationEvaluator_Evaluate__SWIG_0")]
  public static extern int OneClassSegmentationEvaluator_Evaluate__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, ref float jarg5, HandleRef jarg6, HandleRef jarg7);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationEvaluator_Evaluate__SWIG_1")]
  public static extern int OneClassSegmentationEvaluator_Evaluate__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, ref float jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationEvaluator_Evaluate__SWIG_2")]
  public static extern int OneClassSegmentationEvaluator_Evaluate__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, ref float jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationEvaluator_Evaluate__SWIG_3")]
  public static extern int OneClassSegmentationEvaluator_Evaluate__SWIG_3(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, ref float jarg5);
  /// <summary>
  /// The class name is looked up by a ulong index with no bounds check on this side, and it comes
  /// back as a bare pointer, as for the other evaluators.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationEvaluator_GetClassLabelName")]
  public static extern IntPtr OneClassSegmentationEvaluator_GetClassLabelName(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationEvaluator_GetClassTotalNum")]
  public static extern ulong OneClassSegmentationEvaluator_GetClassTotalNum(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationEvaluator_GetDataType")]
  public static extern int OneClassSegmentationEvaluator_GetDataType(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationEvaluator_GetDeviceDescriptor")]
  public static extern IntPtr OneClassSegmentationEvaluator_GetDeviceDescriptor(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationEvaluator_GetDeviceId")]
  public static extern ulong OneClassSegmentationEvaluator_GetDeviceId(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationEvaluator_GetDeviceKind")]
  public static extern int OneClassSegmentationEvaluator_GetDeviceKind(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationEvaluator_GetMaxNetworkSize")]
  public static extern ulong OneClassSegmentationEvaluator_GetMaxNetworkSize(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationEvaluator_GetMultiImageCount")]
  public static extern ulong OneClassSegmentationEvaluator_GetMultiImageCount(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationEvaluator_GetNetworkC")]
  public static extern ulong OneClassSegmentationEvaluator_GetNetworkC(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationEvaluator_GetNetworkH")]
  public static extern ulong OneClassSegmentationEvaluator_GetNetworkH(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationEvaluator_GetNetworkW")]
  public static extern ulong OneClassSegmentationEvaluator_GetNetworkW(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationEvaluator_GetStatus")]
  public static extern int OneClassSegmentationEvaluator_GetStatus(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_OneClassSegmentationEvaluator")]
  public static extern void delete_OneClassSegmentationEvaluator(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_OneClassSegmentationEvaluator__SWIG_0")]
  public static extern IntPtr new_OneClassSegmentationEvaluator__SWIG_0(HandleRef jarg1, HandleRef jarg2, bool jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_OneClassSegmentationEvaluator__SWIG_1")]
  public static extern IntPtr new_OneClassSegmentationEvaluator__SWIG_1(HandleRef jarg1, HandleRef jarg2);
  /// <summary>
  /// Constructors run from 13 parameters in SWIG_1 (six ints, a handle, four ints, a float and a
  /// long) down to the six leading ints in SWIG_8, one fewer per suffix. SWIG_0 takes nothing.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainConfig_GetStatus")]
  public static extern int OneClassSegmentationTrainConfig_GetStatus(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainConfig__GetInternal")]
  public static extern IntPtr OneClassSegmentationTrainConfig__GetInternal(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainConfig__resetInternal")]
  public static extern int OneClassSegmentationTrainConfig__resetInternal(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_OneClassSegmentationTrainConfig")]
  public static extern void delete_OneClassSegmentationTrainConfig(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_OneClassSegmentationTrainConfig__SWIG_0")]
  public static extern IntPtr new_OneClassSegmentationTrainConfig__SWIG_0();
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_OneClassSegmentationTrainConfig__SWIG_1")]
  public static extern IntPtr new_OneClassSegmentationTrainConfig__SWIG_1(int jarg1, int jarg2, int jarg3, int jarg4, int jarg5, int jarg6, HandleRef jarg7, int jarg8, int jarg9, int jarg10, int jarg11, float jarg12, long jarg13);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_OneClassSegmentationTrainConfig__SWIG_2")]
  public static extern IntPtr new_OneClassSegmentationTrainConfig__SWIG_2(int jarg1, int jarg2, int jarg3, int jarg4, int jarg5, int jarg6, HandleRef jarg7, int jarg8, int jarg9, int jarg10, int jarg11, float jarg12);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_OneClassSegmentationTrainConfig__SWIG_3")]
  public static extern IntPtr new_OneClassSegmentationTrainConfig__SWIG_3(int jarg1, int jarg2, int jarg3, int jarg4, int jarg5, int jarg6, HandleRef jarg7, int jarg8, int jarg9, int jarg10, int jarg11);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_OneClassSegmentationTrainConfig__SWIG_4")]
  public static extern IntPtr new_OneClassSegmentationTrainConfig__SWIG_4(int jarg1, int jarg2, int jarg3, int jarg4, int jarg5, int jarg6, HandleRef jarg7, int jarg8, int jarg9, int jarg10);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_OneClassSegmentationTrainConfig__SWIG_5")]
  public static extern IntPtr new_OneClassSegmentationTrainConfig__SWIG_5(int jarg1, int jarg2, int jarg3, int jarg4, int jarg5, int jarg6, HandleRef jarg7, int jarg8, int jarg9);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_OneClassSegmentationTrainConfig__SWIG_6")]
  public static extern IntPtr new_OneClassSegmentationTrainConfig__SWIG_6(int jarg1, int jarg2, int jarg3, int jarg4, int jarg5, int jarg6, HandleRef jarg7, int jarg8);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_OneClassSegmentationTrainConfig__SWIG_7")]
  public static extern IntPtr new_OneClassSegmentationTrainConfig__SWIG_7(int jarg1, int jarg2, int jarg3, int jarg4, int jarg5, int jarg6, HandleRef jarg7);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_OneClassSegmentationTrainConfig__SWIG_8")]
  public static extern IntPtr new_OneClassSegmentationTrainConfig__SWIG_8(int jarg1, int jarg2, int jarg3, int jarg4, int jarg5, int jarg6);
  /// <summary>
  /// OneClassSegmentationTrainData push entries take only handles, and each form is one handle
  /// shorter than its DetectionTrainData counterpart. For example, PushComparisonDataInfoWithJson
  /// takes 5 and 4 here against 6 and 5 there.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData_Destroy")]
  public static extern int OneClassSegmentationTrainData_Destroy(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData_GetDataType")]
  public static extern int OneClassSegmentationTrainData_GetDataType(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData_GetStatus")]
  public static extern int OneClassSegmentationTrainData_GetStatus(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData_GetTrainDataLength")]
  public static extern long OneClassSegmentationTrainData_GetTrainDataLength(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData_PushComparisonDataInfoWithJson__SWIG_0")]
  public static extern int OneClassSegmentationTrainData_PushComparisonDataInfoWithJson__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData_PushComparisonDataInfoWithJson__SWIG_1")]
  public static extern int OneClassSegmentationTrainData_PushComparisonDataInfoWithJson__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData_PushComparisonDataInfo__SWIG_0")]
  public static extern int OneClassSegmentationTrainData_PushComparisonDataInfo__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData_PushComparisonDataInfo__SWIG_1")]
  public static extern int OneClassSegmentationTrainData_PushComparisonDataInfo__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData_PushComparisonDataInfo__SWIG_2")]
  public static extern int OneClassSegmentationTrainData_PushComparisonDataInfo__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData_PushMultiDataInfoWithJson__SWIG_0")]
  public static extern int OneClassSegmentationTrainData_PushMultiDataInfoWithJson__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData_PushMultiDataInfoWithJson__SWIG_1")]
  public static extern int OneClassSegmentationTrainData_PushMultiDataInfoWithJson__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData_PushMultiDataInfo__SWIG_0")]
  public static extern int OneClassSegmentationTrainData_PushMultiDataInfo__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData_PushMultiDataInfo__SWIG_1")]
  public static extern int OneClassSegmentationTrainData_PushMultiDataInfo__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData_PushMultiDataInfo__SWIG_2")]
  public static extern int OneClassSegmentationTrainData_PushMultiDataInfo__SWIG_2(HandleRef jarg1, HandleRef jarg2);
  /// <summary>
  /// Single data pushes take 4 or 3 handles in the WithJson forms and 4, 3 or 2 in the plain forms.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData_PushSingleDataInfoWithJson__SWIG_0")]
  public static extern int OneClassSegmentationTrainData_PushSingleDataInfoWithJson__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData_PushSingleDataInfoWithJson__SWIG_1")]
  public static extern int OneClassSegmentationTrainData_PushSingleDataInfoWithJson__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData_PushSingleDataInfo__SWIG_0")]
  public static extern int OneClassSegmentationTrainData_PushSingleDataInfo__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData_PushSingleDataInfo__SWIG_1")]
  public static extern int OneClassSegmentationTrainData_PushSingleDataInfo__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData_PushSingleDataInfo__SWIG_2")]
  public static extern int OneClassSegmentationTrainData_PushSingleDataInfo__SWIG_2(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData__getInternal")]
  public static extern IntPtr OneClassSegmentationTrainData__getInternal(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainData__resetInternal")]
  public static extern int OneClassSegmentationTrainData__resetInternal(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_OneClassSegmentationTrainData")]
  public static extern void delete_OneClassSegmentationTrainData(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_OneClassSegmentationTrainData__SWIG_0")]
  public static extern IntPtr new_OneClassSegmentationTrainData__SWIG_0(int jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_OneClassSegmentationTrainData__SWIG_1")]
  public static extern IntPtr new_OneClassSegmentationTrainData__SWIG_1();
  /// <summary>
  /// The trainer entries match the other trainers: constructors with an int and handles, StartTrain
  /// with one or two handles, then stop, wait, message and isTraining.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainer_Destroy")]
  public static extern int OneClassSegmentationTrainer_Destroy(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainer_GetDataType")]
  public static extern int OneClassSegmentationTrainer_GetDataType(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainer_GetStatus")]
  public static extern int OneClassSegmentationTrainer_GetStatus(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainer_GetTrainMessage")]
  public static extern IntPtr OneClassSegmentationTrainer_GetTrainMessage(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainer_MessageIsEmpty")]
  public static extern bool OneClassSegmentationTrainer_MessageIsEmpty(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainer_StartTrain__SWIG_0")]
  public static extern int OneClassSegmentationTrainer_StartTrain__SWIG_0(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainer_StartTrain__SWIG_1")]
  public static extern int OneClassSegmentationTrainer_StartTrain__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainer_StopTrain")]
  public static extern int OneClassSegmentationTrainer_StopTrain(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainer_WaitTrain")]
  public static extern int OneClassSegmentationTrainer_WaitTrain(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainer__GetInternal")]
  public static extern IntPtr OneClassSegmentationTrainer__GetInternal(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_OneClassSegmentationTrainer_isTraining")]
  public static extern bool OneClassSegmentationTrainer_isTraining(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_OneClassSegmentationTrainer")]
  public static extern void delete_OneClassSegmentationTrainer(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_OneClassSegmentationTrainer__SWIG_0")]
  public static extern IntPtr new_OneClassSegmentationTrainer__SWIG_0(int jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_OneClassSegmentationTrainer__SWIG_1")]
  public static extern IntPtr new_OneClassSegmentationTrainer__SWIG_1(int jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  /// <summary>
  /// PostTrainConfig has no no-argument constructor. SWIG_0 takes 11 parameters: three ints, a
  /// handle, three ints, a handle, an int, a float and a long. SWIG_4 ends after the second group
  /// of three ints.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_PostTrainConfig_GetStatus")]
  public static extern int PostTrainConfig_GetStatus(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_PostTrainConfig_SetClassName")]
  public static extern int PostTrainConfig_SetClassName(HandleRef jarg1, int jarg2, HandleRef jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_PostTrainConfig__GetInternal")]
  public static extern IntPtr PostTrainConfig__GetInternal(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_PostTrainConfig")]
  public static extern void delete_PostTrainConfig(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_PostTrainConfig__SWIG_0")]
  public static extern IntPtr new_PostTrainConfig__SWIG_0(int jarg1, int jarg2, int jarg3, HandleRef jarg4, int jarg5, int jarg6, int jarg7, HandleRef jarg8, int jarg9, float jarg10, long jarg11);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_PostTrainConfig__SWIG_1")]
  public static extern IntPtr new_PostTrainConfig__SWIG_1(int jarg1, int jarg2, int jarg3, HandleRef jarg4, int jarg5, int jarg6, int jarg7, HandleRef jarg8, int jarg9, float jarg10);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_PostTrainConfig__SWIG_2")]
  public static extern IntPtr new_PostTrainConfig__SWIG_2(int jarg1, int jarg2, int jarg3, HandleRef jarg4, int jarg5, int jarg6, int jarg7, HandleRef jarg8, int jarg9);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_PostTrainConfig__SWIG_3")]
  public static extern IntPtr new_PostTrainConfig__SWIG_3(int jarg1, int jarg2, int jarg3, HandleRef jarg4, int jarg5, int jarg6, int jarg7, HandleRef jarg8);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_PostTrainConfig__SWIG_4")]
  public static extern IntPtr new_PostTrainConfig__SWIG_4(int jarg1, int jarg2, int jarg3, HandleRef jarg4, int jarg5, int jarg6, int jarg7);
  /// <summary>
  /// SegmentationEvaluator.EvaluateForConfMat has a single export that takes 16 handles.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_Destroy")]
  public static extern int SegmentationEvaluator_Destroy(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_EvaluateForConfMat")]
  public static extern int SegmentationEvaluator_EvaluateForConfMat(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, HandleRef jarg10, HandleRef jarg11, HandleRef jarg12, HandleRef jarg13, HandleRef jarg14, HandleRef jarg15, HandleRef jarg16);
  /// <summary>
  /// Evaluate has three chains of handle-only lists: SWIG_0 to SWIG_4 take 7 down to 3, SWIG_5 to
  /// SWIG_9 take 8 down to 4, and SWIG_10 to SWIG_15 take 11 down to 6. Lengths repeat, such as 7
  /// handles in SWIG_0, SWIG_6 and SWIG_14, so only the suffix picks the export.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_Evaluate__SWIG_0")]
  public static extern int SegmentationEvaluator_Evaluate__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_Evaluate__SWIG_1")]
  public static extern int SegmentationEvaluator_Evaluate__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6);
  /// <summary>
  /// SWIG_10 to SWIG_15 come before SWIG_2 only because the names sort as text.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_Evaluate__SWIG_10")]
  public static extern int SegmentationEvaluator_Evaluate__SWIG_10(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, HandleRef jarg10, HandleRef jarg11);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_Evaluate__SWIG_11")]
  public static extern int SegmentationEvaluator_Evaluate__SWIG_11(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, HandleRef jarg10);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_Evaluate__SWIG_12")]
  public static extern int SegmentationEvaluator_Evaluate__SWIG_12(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_Evaluate__SWIG_13")]
  public static extern int SegmentationEvaluator_Evaluate__SWIG_13(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_Evaluate__SWIG_14")]
  public static extern int SegmentationEvaluator_Evaluate__SWIG_14(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_Evaluate__SWIG_15")]
  public static extern int SegmentationEvaluator_Evaluate__SWIG_15(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_Evaluate__SWIG_2")]
  public static extern int SegmentationEvaluator_Evaluate__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_Evaluate__SWIG_3")]
  public static extern int SegmentationEvaluator_Evaluate__SWIG_3(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_Evaluate__SWIG_4")]
  public static extern int SegmentationEvaluator_Evaluate__SWIG_4(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_Evaluate__SWIG_5")]
  public static extern int SegmentationEvaluator_Evaluate__SWIG_5(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_Evaluate__SWIG_6")]
  public static extern int SegmentationEvaluator_Evaluate__SWIG_6(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_Evaluate__SWIG_7")]
  public static extern int SegmentationEvaluator_Evaluate__SWIG_7(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_Evaluate__SWIG_8")]
  public static extern int SegmentationEvaluator_Evaluate__SWIG_8(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_Evaluate__SWIG_9")]
  public static extern int SegmentationEvaluator_Evaluate__SWIG_9(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_GetClassLabelName")]
  public static extern IntPtr SegmentationEvaluator_GetClassLabelName(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_GetClassTotalNum")]
  public static extern ulong SegmentationEvaluator_GetClassTotalNum(HandleRef jarg1);
  /// <summary>
  /// GetContourJson returns a bare pointer. This declaration says nothing about how to read it or
  /// how long it stays valid.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_GetContourJson")]
  public static extern IntPtr SegmentationEvaluator_GetContourJson(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_GetDataType")]
  public static extern int SegmentationEvaluator_GetDataType(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_GetDeviceDescriptor")]
  public static extern IntPtr SegmentationEvaluator_GetDeviceDescriptor(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_GetDeviceId")]
  public static extern ulong SegmentationEvaluator_GetDeviceId(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_GetDeviceKind")]
  public static extern int SegmentationEvaluator_GetDeviceKind(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_GetMaxNetworkSize")]
  public static extern ulong SegmentationEvaluator_GetMaxNetworkSize(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_GetMultiImageCount")]
  public static extern ulong SegmentationEvaluator_GetMultiImageCount(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_GetNetworkC")]
  public static extern ulong SegmentationEvaluator_GetNetworkC(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_GetNetworkH")]
  public static extern ulong SegmentationEvaluator_GetNetworkH(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_GetNetworkW")]
  public static extern ulong SegmentationEvaluator_GetNetworkW(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationEvaluator_GetStatus")]
  public static extern int SegmentationEvaluator_GetStatus(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_SegmentationEvaluator")]
  public static extern void delete_SegmentationEvaluator(HandleRef jarg1);
  /// <summary>
  /// SWIG_0 and SWIG_1 take two handles with or without a bool. SWIG_2 takes two handles, three
  /// ulongs, an int, a ulong and a bool, and each suffix up to SWIG_6 drops the last parameter.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_SegmentationEvaluator__SWIG_0")]
  public static extern IntPtr new_SegmentationEvaluator__SWIG_0(HandleRef jarg1, HandleRef jarg2, bool jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_SegmentationEvaluator__SWIG_1")]
  public static extern IntPtr new_SegmentationEvaluator__SWIG_1(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_SegmentationEvaluator__SWIG_2")]
  public static extern IntPtr new_SegmentationEvaluator__SWIG_2(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, int jarg6, ulong jarg7, bool jarg8);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_SegmentationEvaluator__SWIG_3")]
  public static extern IntPtr new_SegmentationEvaluator__SWIG_3(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, int jarg6, ulong jarg7);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_SegmentationEvaluator__SWIG_4")]
  public static extern IntPtr new_SegmentationEvaluator__SWIG_4(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5, int jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_SegmentationEvaluator__SWIG_5")]
  public static extern IntPtr new_SegmentationEvaluator__SWIG_5(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4, ulong jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_SegmentationEvaluator__SWIG_6")]
  public static extern IntPtr new_SegmentationEvaluator__SWIG_6(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4);
  /// <summary>
  /// SegmentationTrainConfig entries take the config first.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationTrainConfig_GetStatus")]
  public static extern int SegmentationTrainConfig_GetStatus(HandleRef jarg1);
  /// <summary>
  /// SetClassName has the same shape as in the classification and detection configs: the config, an
  /// int and a HandleRef.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationTrainConfig_SetClassName")]
  public static extern int SegmentationTrainConfig_SetClassName(HandleRef jarg1, int jarg2, HandleRef jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationTrainConfig__GetInternal")]
  public static extern IntPtr SegmentationTrainConfig__GetInternal(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationTrainConfig__resetInternal")]
  public static extern int SegmentationTrainConfig__resetInternal(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_SegmentationTrainConfig")]
  public static extern void delete_SegmentationTrainConfig(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_SegmentationTrainConfig__SWIG_0")]
  public static extern IntPtr new_SegmentationTrainConfig__SWIG_0();
  /// <summary>
  /// 17 parameters: four ints, a handle, four ints, a handle, four ints, a float, a long and a
  /// final int. SWIG_2 drops the final int and each later suffix drops one more, so SWIG_9 ends at
  /// the fourth int after the first handle.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_SegmentationTrainConfig__SWIG_1")]
  public static extern IntPtr new_SegmentationTrainConfig__SWIG_1(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, int jarg9, HandleRef jarg10, int jarg11, int jarg12, int jarg13, int jarg14, float jarg15, long jarg16, int jarg17);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_SegmentationTrainConfig__SWIG_2")]
  public static extern IntPtr new_SegmentationTrainConfig__SWIG_2(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, int jarg9, HandleRef jarg10, int jarg11, int jarg12, int jarg13, int jarg14, float jarg15, long jarg16);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_SegmentationTrainConfig__SWIG_3")]
  public static extern IntPtr new_SegmentationTrainConfig__SWIG_3(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, int jarg9, HandleRef jarg10, int jarg11, int jarg12, int jarg13, int jarg14, float jarg15);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_SegmentationTrainConfig__SWIG_4")]
  public static extern IntPtr new_SegmentationTrainConfig__SWIG_4(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, int jarg9, HandleRef jarg10, int jarg11, int jarg12, int jarg13, int jarg14);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_SegmentationTrainConfig__SWIG_5")]
  public static extern IntPtr new_SegmentationTrainConfig__SWIG_5(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, int jarg9, HandleRef jarg10, int jarg11, int jarg12, int jarg13);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_SegmentationTrainConfig__SWIG_6")]
  public static extern IntPtr new_SegmentationTrainConfig__SWIG_6(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, int jarg9, HandleRef jarg10, int jarg11, int jarg12);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_SegmentationTrainConfig__SWIG_7")]
  public static extern IntPtr new_SegmentationTrainConfig__SWIG_7(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, int jarg9, HandleRef jarg10, int jarg11);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_SegmentationTrainConfig__SWIG_8")]
  public static extern IntPtr new_SegmentationTrainConfig__SWIG_8(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, int jarg9, HandleRef jarg10);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_SegmentationTrainConfig__SWIG_9")]
  public static extern IntPtr new_SegmentationTrainConfig__SWIG_9(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, int jarg6, int jarg7, int jarg8, int jarg9);
  /// <summary>
  /// TalmeVo_Version holds four int fields, each with its own get and set export, so reading a full
  /// version takes four native calls on the same object.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_TalmeVo_Version_buildNumber_get")]
  public static extern int TalmeVo_Version_buildNumber_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TalmeVo_Version_buildNumber_set")]
  public static extern void TalmeVo_Version_buildNumber_set(HandleRef jarg1, int jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TalmeVo_Version_majorVersion_get")]
  public static extern int TalmeVo_Version_majorVersion_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TalmeVo_Version_majorVersion_set")]
  public static extern void TalmeVo_Version_majorVersion_set(HandleRef jarg1, int jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TalmeVo_Version_minorVersion_get")]
  public static extern int TalmeVo_Version_minorVersion_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TalmeVo_Version_minorVersion_set")]
  public static extern void TalmeVo_Version_minorVersion_set(HandleRef jarg1, int jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TalmeVo_Version_patchVersion_get")]
  public static extern int TalmeVo_Version_patchVersion_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TalmeVo_Version_patchVersion_set")]
  public static extern void TalmeVo_Version_patchVersion_set(HandleRef jarg1, int jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_TalmeVo_Version")]
  public static extern void delete_TalmeVo_Version(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_TalmeVo_Version")]
  public static extern IntPtr new_TalmeVo_Version();
  /// <summary>
  /// TrainedModelInfo_BUFF_SIZE_get takes no handle and returns a byte, so its value does not
  /// depend on any object and cannot exceed 255.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_BUFF_SIZE_get")]
  public static extern byte TrainedModelInfo_BUFF_SIZE_get();
  /// <summary>
  /// anchors, dataRatio, the two loss graph fields, trainImgCounts and validationImgCounts have
  /// only getters here, each returning a bare pointer.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_anchors_get")]
  public static extern IntPtr TrainedModelInfo_anchors_get(HandleRef jarg1);
  /// <summary>
  /// augmentationConfig has a pointer getter and a setter taking a HandleRef, so it is read and
  /// written as a whole object rather than field by field.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_augmentationConfig_get")]
  public static extern IntPtr TrainedModelInfo_augmentationConfig_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_augmentationConfig_set")]
  public static extern void TrainedModelInfo_augmentationConfig_set(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_dataRatio_get")]
  public static extern IntPtr TrainedModelInfo_dataRatio_get(HandleRef jarg1);
  /// <summary>
  /// endEpoch, minimumEpoch and savedModelEpoch are floats, while epochs is a ulong.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_endEpoch_get")]
  public static extern float TrainedModelInfo_endEpoch_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_endEpoch_set")]
  public static extern void TrainedModelInfo_endEpoch_set(HandleRef jarg1, float jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_epochForLossGraph_get")]
  public static extern IntPtr TrainedModelInfo_epochForLossGraph_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_epochs_get")]
  public static extern ulong TrainedModelInfo_epochs_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_epochs_set")]
  public static extern void TrainedModelInfo_epochs_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_imageDepth_get")]
  public static extern int TrainedModelInfo_imageDepth_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_imageDepth_set")]
  public static extern void TrainedModelInfo_imageDepth_set(HandleRef jarg1, int jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_inputDataType_get")]
  public static extern int TrainedModelInfo_inputDataType_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_inputDataType_set")]
  public static extern void TrainedModelInfo_inputDataType_set(HandleRef jarg1, int jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_lossForLossGraph_get")]
  public static extern IntPtr TrainedModelInfo_lossForLossGraph_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_minLoss_get")]
  public static extern float TrainedModelInfo_minLoss_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_minLoss_set")]
  public static extern void TrainedModelInfo_minLoss_set(HandleRef jarg1, float jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_minimumEpoch_get")]
  public static extern float TrainedModelInfo_minimumEpoch_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_minimumEpoch_set")]
  public static extern void TrainedModelInfo_minimumEpoch_set(HandleRef jarg1, float jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_modelCapacity_get")]
  public static extern ulong TrainedModelInfo_modelCapacity_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_modelCapacity_set")]
  public static extern void TrainedModelInfo_modelCapacity_set(HandleRef jarg1, ulong jarg2);
  /// <summary>
  /// modelSavedTime, modelVersion and trainElapsedTime use string in both directions. A returned
  /// string is read as a null-terminated ANSI char*, and the runtime then frees that native buffer
  /// (CoTaskMemFree on Windows). A string argument is copied into a temporary ANSI buffer that
  /// exists only for the call, with unmappable characters replaced rather than raising an error.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_modelSavedTime_get")]
  public static extern string TrainedModelInfo_modelSavedTime_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_modelSavedTime_set")]
  public static extern void TrainedModelInfo_modelSavedTime_set(HandleRef jarg1, string jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_modelType_get")]
  public static extern int TrainedModelInfo_modelType_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_modelType_set")]
  public static extern void TrainedModelInfo_modelType_set(HandleRef jarg1, int jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_modelVersion_get")]
  public static extern string TrainedModelInfo_modelVersion_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_modelVersion_set")]
  public static extern void TrainedModelInfo_modelVersion_set(HandleRef jarg1, string jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_multiImgCount_get")]
  public static extern ulong TrainedModelInfo_multiImgCount_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_multiImgCount_set")]
  public static extern void TrainedModelInfo_multiImgCount_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_networkChannel_get")]
  public static extern ulong TrainedModelInfo_networkChannel_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_networkChannel_set")]
  public static extern void TrainedModelInfo_networkChannel_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_networkHeight_get")]
  public static extern ulong TrainedModelInfo_networkHeight_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_networkHeight_set")]
  public static extern void TrainedModelInfo_networkHeight_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_networkWidth_get")]
  public static extern ulong TrainedModelInfo_networkWidth_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_networkWidth_set")]
  public static extern void TrainedModelInfo_networkWidth_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_numModelSelection_get")]
  public static extern ulong TrainedModelInfo_numModelSelection_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_numModelSelection_set")]
  public static extern void TrainedModelInfo_numModelSelection_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_numTrainImage_get")]
  public static extern ulong TrainedModelInfo_numTrainImage_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_numTrainImage_set")]
  public static extern void TrainedModelInfo_numTrainImage_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_numValidationImage_get")]
  public static extern ulong TrainedModelInfo_numValidationImage_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_numValidationImage_set")]
  public static extern void TrainedModelInfo_numValidationImage_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_numberOfClasses_get")]
  public static extern ulong TrainedModelInfo_numberOfClasses_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_numberOfClasses_set")]
  public static extern void TrainedModelInfo_numberOfClasses_set(HandleRef jarg1, ulong jarg2);
  /// <summary>
  /// patience is a signed long, unlike the ulong counts and ratios around it, so it alone can carry
  /// a negative value.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_patience_get")]
  public static extern long TrainedModelInfo_patience_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_patience_set")]
  public static extern void TrainedModelInfo_patience_set(HandleRef jarg1, long jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_savedModelEpoch_get")]
  public static extern float TrainedModelInfo_savedModelEpoch_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_savedModelEpoch_set")]
  public static extern void TrainedModelInfo_savedModelEpoch_set(HandleRef jarg1, float jarg2);
  /// <summary>
  /// strideRatio, unlabeledRatio and validationRatio are ulong and hold only whole numbers; a cast
  /// from C#, for example, turns 0.2 into 0.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_strideRatio_get")]
  public static extern ulong TrainedModelInfo_strideRatio_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_strideRatio_set")]
  public static extern void TrainedModelInfo_strideRatio_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_trainElapsedTime_get")]
  public static extern string TrainedModelInfo_trainElapsedTime_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_trainElapsedTime_set")]
  public static extern void TrainedModelInfo_trainElapsedTime_set(HandleRef jarg1, string jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_trainImgCounts_get")]
  public static extern IntPtr TrainedModelInfo_trainImgCounts_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_unlabeledRatio_get")]
  public static extern ulong TrainedModelInfo_unlabeledRatio_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_unlabeledRatio_set")]
  public static extern void TrainedModelInfo_unlabeledRatio_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_validationImgCounts_get")]
  public static extern IntPtr TrainedModelInfo_validationImgCounts_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_validationRatio_get")]
  public static extern ulong TrainedModelInfo_validationRatio_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_TrainedModelInfo_validationRatio_set")]
  public static extern void TrainedModelInfo_validationRatio_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_TrainedModelInfo")]
  public static extern void delete_TrainedModelInfo(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_TrainedModelInfo")]
  public static extern IntPtr new_TrainedModelInfo();
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_CropImage")]
  public static extern int UnitFunction_CropImage(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_GetAllClassNames")]
  public static extern IntPtr UnitFunction_GetAllClassNames(HandleRef jarg1);
  /// <summary>
  /// GetContourWithGuideLines takes the longest mixed list in this group, 10 parameters: a handle,
  /// two ints, a float, a handle, a bool and four handles.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_GetContourWithGuideLines")]
  public static extern int UnitFunction_GetContourWithGuideLines(HandleRef jarg1, int jarg2, int jarg3, float jarg4, HandleRef jarg5, bool jarg6, HandleRef jarg7, HandleRef jarg8, HandleRef jarg9, HandleRef jarg10);
  /// <summary>
  /// The custom property pair is asymmetric: the getter passes its float by ref so native code can
  /// write it, and the setter passes it by value.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_GetCustomPropertyFromModelFile_float")]
  public static extern int UnitFunction_GetCustomPropertyFromModelFile_float(HandleRef jarg1, HandleRef jarg2, ref float jarg3);
  /// <summary>
  /// GetErrorMessage takes no arguments, so the text it points to belongs to library state, not to
  /// an object passed from here.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_GetErrorMessage")]
  public static extern IntPtr UnitFunction_GetErrorMessage();
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_GetFrequencyDistribution")]
  public static extern int UnitFunction_GetFrequencyDistribution(HandleRef jarg1, ulong jarg2, float jarg3, float jarg4, ulong jarg5, HandleRef jarg6);
  /// <summary>
  /// The free memory size can be written through a ref ulong. A value such as 8589934592 is past
  /// int range, so it has to stay in a 64-bit type.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_GetGpuFreeMemorySize")]
  public static extern int UnitFunction_GetGpuFreeMemorySize(HandleRef jarg1, ref ulong jarg2);
  /// <summary>
  /// GetMaxNetworkSize takes a ulong, five ints and a float by value, then two ref long arguments,
  /// so two values can come back in one call alongside the int result.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_GetMaxNetworkSize")]
  public static extern int UnitFunction_GetMaxNetworkSize(ulong jarg1, int jarg2, int jarg3, int jarg4, int jarg5, int jarg6, float jarg7, ref long jarg8, ref long jarg9);
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_GetMaxScore")]
  public static extern int UnitFunction_GetMaxScore(HandleRef jarg1, ulong jarg2, ulong jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_GetTrainedModelInfo")]
  public static extern int UnitFunction_GetTrainedModelInfo(HandleRef jarg1, HandleRef jarg2);
  /// <summary>
  /// Lock returns void, so apart from the exception callback it has no way to report an outcome.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_Lock")]
  public static extern void UnitFunction_Lock(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  /// <summary>
  /// ResizeImage takes two handles, and SWIG_1 adds two ulongs.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_ResizeImage__SWIG_0")]
  public static extern int UnitFunction_ResizeImage__SWIG_0(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_ResizeImage__SWIG_1")]
  public static extern int UnitFunction_ResizeImage__SWIG_1(HandleRef jarg1, HandleRef jarg2, ulong jarg3, ulong jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_SetCustomPropertyToModelFile_float")]
  public static extern int UnitFunction_SetCustomPropertyToModelFile_float(HandleRef jarg1, HandleRef jarg2, float jarg3);
  /// <summary>
  /// These four setup entries take no arguments. Each returns an int, except GetVersion, which
  /// returns a bare pointer.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_TalmeVo_ExtraFacilitiesInit")]
  public static extern int UnitFunction_TalmeVo_ExtraFacilitiesInit();
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_TalmeVo_GetVersion")]
  public static extern IntPtr UnitFunction_TalmeVo_GetVersion();
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_TurnOnConsoleLogger")]
  public static extern int UnitFunction_TurnOnConsoleLogger();
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_TurnOnLogger")]
  public static extern int UnitFunction_TurnOnLogger();
  /// <summary>
  /// isContinueTrainableBaseModel and isImportableModel return int, not bool. Three ints and a
  /// handle go in.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_isContinueTrainableBaseModel")]
  public static extern int UnitFunction_isContinueTrainableBaseModel(int jarg1, int jarg2, int jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_UnitFunction_isImportableModel")]
  public static extern int UnitFunction_isImportableModel(int jarg1, int jarg2, int jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_UnitFunction")]
  public static extern void delete_UnitFunction(HandleRef jarg1);
  /// <summary>
  /// VisualLabeler.Evaluate takes one or two extra handles. GetContourJson takes an int and a
  /// double, the only double parameter outside AugmentationConfig.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_VisualLabeler_Evaluate__SWIG_0")]
  public static extern int VisualLabeler_Evaluate__SWIG_0(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_VisualLabeler_Evaluate__SWIG_1")]
  public static extern int VisualLabeler_Evaluate__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_VisualLabeler_GetContourJson")]
  public static extern IntPtr VisualLabeler_GetContourJson(HandleRef jarg1, int jarg2, double jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_VisualLabeler_GetDataType")]
  public static extern int VisualLabeler_GetDataType(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_VisualLabeler_GetStatus")]
  public static extern int VisualLabeler_GetStatus(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_VisualLabeler_GetTrainMessage")]
  public static extern IntPtr VisualLabeler_GetTrainMessage(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_VisualLabeler_MessageIsEmpty")]
  public static extern bool VisualLabeler_MessageIsEmpty(HandleRef jarg1);
  /// <summary>
  /// Training control follows the trainer pattern: two StartTrain forms, then StopTrain, WaitTrain
  /// and isTraining.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_VisualLabeler_StartTrain__SWIG_0")]
  public static extern int VisualLabeler_StartTrain__SWIG_0(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_VisualLabeler_StartTrain__SWIG_1")]
  public static extern int VisualLabeler_StartTrain__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_VisualLabeler_StopTrain")]
  public static extern int VisualLabeler_StopTrain(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_VisualLabeler_WaitTrain")]
  public static extern int VisualLabeler_WaitTrain(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_VisualLabeler_isTraining")]
  public static extern bool VisualLabeler_isTraining(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_VisualLabeler")]
  public static extern void delete_VisualLabeler(HandleRef jarg1);
  /// <summary>
  /// The constructors take four or three handles and no leading int, unlike the trainers above.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_VisualLabeler__SWIG_0")]
  public static extern IntPtr new_VisualLabeler__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_VisualLabeler__SWIG_1")]
  public static extern IntPtr new_VisualLabeler__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  /// <summary>
  /// WCharBuff has two separate size queries, GetByteSize and GetWCharSize, both returning signed
  /// long. GetData gives a bare pointer, and resetBuffer takes a handle and a long after the
  /// buffer's own handle.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_WCharBuff_GetByteSize")]
  public static extern long WCharBuff_GetByteSize(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_WCharBuff_GetData")]
  public static extern IntPtr WCharBuff_GetData(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_WCharBuff_GetWCharSize")]
  public static extern long WCharBuff_GetWCharSize(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_WCharBuff_resetBuffer")]
  public static extern void WCharBuff_resetBuffer(HandleRef jarg1, HandleRef jarg2, long jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_WCharBuff")]
  public static extern void delete_WCharBuff(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_WCharBuff__SWIG_0")]
  public static extern IntPtr new_WCharBuff__SWIG_0();
  /// <summary>
  /// SWIG_1 takes a handle and a long, the same pair resetBuffer takes after its own handle.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_WCharBuff__SWIG_1")]
  public static extern IntPtr new_WCharBuff__SWIG_1(HandleRef jarg1, long jarg2);
  /// <summary>
  /// Push2dItem sends two floats by value per call and returns nothing. GetItemLength returns a
  /// ulong, and CalcKmeans takes a ulong and a handle, with an int added in SWIG_0.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_kmeans2d")]
  public static extern void delete_kmeans2d(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_kmeans2d_CalcKmeans__SWIG_0")]
  public static extern int kmeans2d_CalcKmeans__SWIG_0(HandleRef jarg1, ulong jarg2, HandleRef jarg3, int jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_kmeans2d_CalcKmeans__SWIG_1")]
  public static extern int kmeans2d_CalcKmeans__SWIG_1(HandleRef jarg1, ulong jarg2, HandleRef jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_kmeans2d_GetItemLength")]
  public static extern ulong kmeans2d_GetItemLength(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_kmeans2d_Push2dItem")]
  public static extern void kmeans2d_Push2dItem(HandleRef jarg1, float jarg2, float jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_kmeans2d")]
  public static extern IntPtr new_kmeans2d();
  /// <summary>
  /// FloatArray entries are declared in a different order from the other arrays, which has no
  /// effect on binding, since each declaration names its own export.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_FloatArray__SWIG_0")]
  public static extern IntPtr new_FloatArray__SWIG_0();
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_FloatArray__SWIG_1")]
  public static extern IntPtr new_FloatArray__SWIG_1(ulong jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_FloatArray")]
  public static extern void delete_FloatArray(HandleRef jarg1);
  /// <summary>
  /// Elements cross as 32-bit floats, so a double from C# needs a cast before SetAt.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_FloatArray_GetAt")]
  public static extern float FloatArray_GetAt(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_FloatArray_GetValue")]
  public static extern float FloatArray_GetValue(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_FloatArray_GetLength")]
  public static extern ulong FloatArray_GetLength(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_FloatArray_SetAt")]
  public static extern int FloatArray_SetAt(HandleRef jarg1, ulong jarg2, float jarg3);
  /// <summary>
  /// Rect stores x, y, width and height as ulong, so no negative coordinate can be set. SWIG_2
  /// takes five ulongs, one more than the four fields.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_Rect_x_set")]
  public static extern void Rect_x_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Rect_x_get")]
  public static extern ulong Rect_x_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Rect_y_set")]
  public static extern void Rect_y_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Rect_y_get")]
  public static extern ulong Rect_y_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Rect_width_set")]
  public static extern void Rect_width_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Rect_width_get")]
  public static extern ulong Rect_width_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Rect_height_set")]
  public static extern void Rect_height_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Rect_height_get")]
  public static extern ulong Rect_height_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_Rect__SWIG_0")]
  public static extern IntPtr new_Rect__SWIG_0();
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_Rect__SWIG_1")]
  public static extern IntPtr new_Rect__SWIG_1(ulong jarg1, ulong jarg2, ulong jarg3, ulong jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_Rect__SWIG_2")]
  public static extern IntPtr new_Rect__SWIG_2(ulong jarg1, ulong jarg2, ulong jarg3, ulong jarg4, ulong jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_Rect")]
  public static extern void delete_Rect(HandleRef jarg1);
  /// <summary>
  /// Size has width and height as ulong and only a no-argument constructor, so both values have to
  /// be set through the setters after creation.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_Size_width_set")]
  public static extern void Size_width_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Size_width_get")]
  public static extern ulong Size_width_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Size_height_set")]
  public static extern void Size_height_set(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_Size_height_get")]
  public static extern ulong Size_height_get(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_Size")]
  public static extern IntPtr new_Size();
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_Size")]
  public static extern void delete_Size(HandleRef jarg1);
  /// <summary>
  /// new_DeviceDescriptor takes a ulong and an int, the same types that the evaluators' GetDeviceId
  /// and GetDeviceKind return.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DeviceDescriptor")]
  public static extern IntPtr new_DeviceDescriptor(ulong jarg1, int jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_DeviceDescriptor")]
  public static extern void delete_DeviceDescriptor(HandleRef jarg1);
  /// <summary>
  /// GetAvailableGPUDevices and GetAllGPUDevices each take one handle and return an int, so any
  /// device list has to come back through the object behind that handle.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_DeviceDescriptor_GetAvailableGPUDevices")]
  public static extern int DeviceDescriptor_GetAvailableGPUDevices(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DeviceDescriptor_GetAllGPUDevices")]
  public static extern int DeviceDescriptor_GetAllGPUDevices(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DeviceDescriptor_GetDeviceId")]
  public static extern ulong DeviceDescriptor_GetDeviceId(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DeviceDescriptor_GetDeviceKind")]
  public static extern int DeviceDescriptor_GetDeviceKind(HandleRef jarg1);
  /// <summary>
  /// The device name is a bare pointer, not a marshalled string, so the runtime does not free it.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_DeviceDescriptor_GetDeviceName")]
  public static extern IntPtr DeviceDescriptor_GetDeviceName(HandleRef jarg1);
  /// <summary>
  /// DeviceDescriptorArray elements come back from GetAt and GetValue as bare pointers, and SetAt
  /// takes the element as a HandleRef.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DeviceDescriptorArray__SWIG_0")]
  public static extern IntPtr new_DeviceDescriptorArray__SWIG_0();
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DeviceDescriptorArray__SWIG_1")]
  public static extern IntPtr new_DeviceDescriptorArray__SWIG_1(ulong jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_DeviceDescriptorArray")]
  public static extern void delete_DeviceDescriptorArray(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DeviceDescriptorArray_GetAt")]
  public static extern IntPtr DeviceDescriptorArray_GetAt(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DeviceDescriptorArray_GetValue")]
  public static extern IntPtr DeviceDescriptorArray_GetValue(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DeviceDescriptorArray_GetLength")]
  public static extern ulong DeviceDescriptorArray_GetLength(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DeviceDescriptorArray_SetAt")]
  public static extern int DeviceDescriptorArray_SetAt(HandleRef jarg1, ulong jarg2, HandleRef jarg3);
  /// <summary>
  /// Append takes three or four handles, AppendEx five, and _AppendForDet five or three, and all of
  /// them return int.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_EvalList")]
  public static extern IntPtr new_EvalList();
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_EvalList")]
  public static extern void delete_EvalList(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_EvalList_Append__SWIG_0")]
  public static extern int EvalList_Append__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_EvalList_Append__SWIG_1")]
  public static extern int EvalList_Append__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_EvalList_AppendEx")]
  public static extern int EvalList_AppendEx(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_EvalList__AppendForDet__SWIG_0")]
  public static extern int EvalList__AppendForDet__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_EvalList__AppendForDet__SWIG_1")]
  public static extern int EvalList__AppendForDet__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);
  /// <summary>
  /// ImageArray and SizeArray take a ulong at construction and use ulong indices for their
  /// elements.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_ImageArray")]
  public static extern IntPtr new_ImageArray(ulong jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_ImageArray")]
  public static extern void delete_ImageArray(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_ImageArray_GetAt")]
  public static extern IntPtr ImageArray_GetAt(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_SizeArray")]
  public static extern IntPtr new_SizeArray(ulong jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_SizeArray")]
  public static extern void delete_SizeArray(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SizeArray_SetAt")]
  public static extern int SizeArray_SetAt(HandleRef jarg1, ulong jarg2, HandleRef jarg3);
  /// <summary>
  /// RectArray takes nothing or a ulong at construction, and GetAt, GetLength and SetAt use ulong
  /// indices.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_RectArray__SWIG_0")]
  public static extern IntPtr new_RectArray__SWIG_0();
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_RectArray__SWIG_1")]
  public static extern IntPtr new_RectArray__SWIG_1(ulong jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_RectArray")]
  public static extern void delete_RectArray(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_RectArray_GetAt")]
  public static extern IntPtr RectArray_GetAt(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_RectArray_GetLength")]
  public static extern ulong RectArray_GetLength(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_RectArray_SetAt")]
  public static extern int RectArray_SetAt(HandleRef jarg1, ulong jarg2, HandleRef jarg3);
  /// <summary>
  /// GetLength and SetLength come with and without one extra ulong, and GetAt and SetAt take two
  /// ulongs, so elements are addressed by a pair of indices.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_DetRectArrayOfArray")]
  public static extern IntPtr new_DetRectArrayOfArray();
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_DetRectArrayOfArray")]
  public static extern void delete_DetRectArrayOfArray(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetRectArrayOfArray_GetLength__SWIG_0")]
  public static extern ulong DetRectArrayOfArray_GetLength__SWIG_0(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetRectArrayOfArray_GetLength__SWIG_1")]
  public static extern ulong DetRectArrayOfArray_GetLength__SWIG_1(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetRectArrayOfArray_SetLength__SWIG_0")]
  public static extern void DetRectArrayOfArray_SetLength__SWIG_0(HandleRef jarg1, ulong jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetRectArrayOfArray_SetLength__SWIG_1")]
  public static extern void DetRectArrayOfArray_SetLength__SWIG_1(HandleRef jarg1, ulong jarg2, ulong jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetRectArrayOfArray_GetAt")]
  public static extern IntPtr DetRectArrayOfArray_GetAt(HandleRef jarg1, ulong jarg2, ulong jarg3);
  [DllImport("TalmeVo234", EntryPoint="CSharp_DetRectArrayOfArray_SetAt")]
  public static extern int DetRectArrayOfArray_SetAt(HandleRef jarg1, ulong jarg2, ulong jarg3, HandleRef jarg4);
  /// <summary>
  /// SegmentationTrainData has exactly one export per push entry: 5 handles for single and multi
  /// data and 6 for comparison data.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_SegmentationTrainData")]
  public static extern IntPtr new_SegmentationTrainData(int jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_SegmentationTrainData")]
  public static extern void delete_SegmentationTrainData(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationTrainData_PushSingleDataInfoWithJson")]
  public static extern int SegmentationTrainData_PushSingleDataInfoWithJson(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationTrainData_PushComparisonDataInfoWithJson")]
  public static extern int SegmentationTrainData_PushComparisonDataInfoWithJson(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationTrainData_PushMultiDataInfoWithJson")]
  public static extern int SegmentationTrainData_PushMultiDataInfoWithJson(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);
  [DllImport("TalmeVo234", EntryPoint="CSharp_SegmentationTrainData_Destroy")]
  public static extern int SegmentationTrainData_Destroy(HandleRef jarg1);
  /// <summary>
  /// new_FeatureVisualizerConfig takes seven values by value: four ulongs, an int, a ulong and a
  /// float. The visualizer itself is built from four handles.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_FeatureVisualizerConfig")]
  public static extern IntPtr new_FeatureVisualizerConfig(ulong jarg1, ulong jarg2, ulong jarg3, ulong jarg4, int jarg5, ulong jarg6, float jarg7);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_FeatureVisualizerConfig")]
  public static extern void delete_FeatureVisualizerConfig(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_new_FeatureVisualizer")]
  public static extern IntPtr new_FeatureVisualizer(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);
  [DllImport("TalmeVo234", EntryPoint="CSharp_delete_FeatureVisualizer")]
  public static extern void delete_FeatureVisualizer(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_FeatureVisualizer_GetStatus")]
  public static extern int FeatureVisualizer_GetStatus(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_FeatureVisualizer_isTraining")]
  public static extern bool FeatureVisualizer_isTraining(HandleRef jarg1);
  /// <summary>
  /// FeatureVisualizer has a single StartTrain form and adds GetTrainResult, which takes the
  /// visualizer and one more handle.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_FeatureVisualizer_StartTrain")]
  public static extern int FeatureVisualizer_StartTrain(HandleRef jarg1, HandleRef jarg2);
  [DllImport("TalmeVo234", EntryPoint="CSharp_FeatureVisualizer_WaitTrain")]
  public static extern int FeatureVisualizer_WaitTrain(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_FeatureVisualizer_GetTrainMessage")]
  public static extern IntPtr FeatureVisualizer_GetTrainMessage(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_FeatureVisualizer_MessageIsEmpty")]
  public static extern bool FeatureVisualizer_MessageIsEmpty(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_FeatureVisualizer_StopTrain")]
  public static extern int FeatureVisualizer_StopTrain(HandleRef jarg1);
  [DllImport("TalmeVo234", EntryPoint="CSharp_FeatureVisualizer_GetTrainResult")]
  public static extern int FeatureVisualizer_GetTrainResult(HandleRef jarg1, HandleRef jarg2);
  /// <summary>
  /// Destroy returns an int, while delete_FeatureVisualizer returns nothing. The two are separate
  /// exports.
  /// </summary>
  [DllImport("TalmeVo234", EntryPoint="CSharp_FeatureVisualizer_Destroy")]
  public static extern int FeatureVisualizer_Destroy(HandleRef jarg1);
}

}
