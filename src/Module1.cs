/*
 * Declares the native functions the program calls through platform invoke, each bound to the DLL
 * named in its attribute: Win32 kernel, user and GDI functions, the C runtime and its C++
 * exception helpers, newton.dll physics, OgreMain.dll rendering and sfml-audio-2.dll sound. A few
 * externs carry no DllImport and bind to native code inside this same image instead. Pointer
 * parameters cross the boundary as raw addresses, so nothing is copied or converted on the way,
 * and the caller owns every buffer, native string object and handle it passes or gets back.
 * ThisCall functions take the object they act on as their first argument, so construct and
 * destruct calls must be paired on the same storage. The static fields at the top keep fixed
 * addresses so native code can hold pointers to them.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Runtime.CompilerServices;

internal static partial class Module1
{
    /// <summary>
    /// FixedAddressValueType keeps this static at one address for its whole lifetime, so a pointer
    /// taken with &amp; stays valid across garbage collections without pinning. Every field below
    /// carries it for the same reason. Each field starts at its type's zero value: this int at 0,
    /// the bool false and the pointers null.
    /// </summary>
    [FixedAddressValueType]
    internal static int moduleInitialized;

    /// <summary>
    /// The four State fields are separate slots that all start at the enum's zero value, so writing
    /// one leaves the other three as they were.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State firstProgressState;

    /// <summary>
    /// Starts false and stays false until some code assigns it.
    /// </summary>
    [FixedAddressValueType]
    internal static bool isDefaultDomain;

    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State secondProgressState;

    [FixedAddressValueType]
    internal static int moduleUninitialized;

    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State thirdProgressState;

    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State fourthProgressState;

    /// <summary>
    /// Unsigned, so subtracting past zero wraps around to uint.MaxValue instead of going negative.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Both void** fields start null. Because their addresses never move, native code can be handed
    /// &amp;__onexitbegin_app_domain and update the field in place.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void** __onexitbegin_app_domain;

    [FixedAddressValueType]
    internal static unsafe void** __onexitend_app_domain;

    /// <summary>
    /// An untyped pointer that starts null. Nothing in its declaration records what it points to,
    /// so any reader must already know the real type before casting it.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* nativeContext;

    [FixedAddressValueType]
    internal static int nativeCounter;

    /// <summary>
    /// Reverses EncodePointer within the same process, so DecodePointer(EncodePointer(p)) gives
    /// back p. A raw pointer that was never encoded, or a value encoded in another process, decodes
    /// to an unrelated address. CharSet has no effect on raw pointer parameters like these.
    /// ExactSpelling makes the runtime look up the entry point exactly as written, without trying
    /// an A or W suffix.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    public static extern unsafe void* DecodePointer([In] void* Ptr);

    /// <summary>
    /// Returns the encoded form of null for this process, and that value need not be zero.
    /// Comparing a stored encoded pointer with this result tells whether it holds null without
    /// decoding it. A plain null check cannot tell that.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "_encoded_null", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    public static extern unsafe void* _encoded_null();

    /// <summary>
    /// Scrambles a pointer with a per-process value. The ReliabilityContract on these three tells
    /// the runtime they can run inside a constrained execution region without corrupting state.
    /// SecurityCritical keeps security-transparent code from calling them.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    public static extern unsafe void* EncodePointer([In] void* Ptr);

    /// <summary>
    /// There is no DllImport here. MethodImplOptions.Unmanaged marks a body of native code held in
    /// this same image, and PreserveSig keeps the signature exactly as declared. STAThread only
    /// matters on the program's entry point, where it puts the main thread in a single-threaded COM
    /// apartment.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [STAThread]
    internal static extern uint _wmainCRTStartup();

    /// <summary>
    /// nSize is the buffer size in characters, not bytes. The result counts the characters copied,
    /// without the terminator. A buffer that is too small truncates the value and returns size
    /// minus one. Example: size 8 and a 20-character value give 7 characters and a result of 7.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "GetPrivateProfileStringW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe uint GetPrivateProfileStringW([In] char* lpAppName, [In] char* lpKeyName, [In] char* lpDefault, [Out] char* lpReturnedString, uint nSize, [In] char* lpFileName);

    /// <summary>
    /// Deletes the named file and returns 0, or -1 with errno set, for example when the file is
    /// missing or read-only. SetLastError = true saves the Win32 last-error slot, which the C
    /// runtime does not use for errno. So for the CRT functions here, trust the return value rather
    /// than Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "_wunlink", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int _wunlink([In] char* filename);

    /// <summary>
    /// Returns 0 on success and EOF (-1) on failure. The stream is released either way, so the
    /// pointer must not reach fclose or any other stream call again. The [In] and [Out] marks on
    /// raw pointers like this one change nothing at the boundary; the address passes as is.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "fclose", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int fclose([In] _iobuf* stream);

    /// <summary>
    /// Returns 0 on success, otherwise an errno value. The stream written through pFile is only
    /// usable when the result is 0.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "_wfopen_s", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int _wfopen_s([Out] _iobuf** pFile, [In] char* filename, [In] char* mode);

    /// <summary>
    /// maxlen is the buffer length in characters, including the terminator. A null result means the
    /// path did not fit or the call failed.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "_wgetcwd", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe char* _wgetcwd([Out] char* buffer, int maxlen);

    /// <summary>
    /// destSize counts characters, including the terminator. If the source does not fit, the
    /// destination becomes empty and the invalid-parameter handler runs, rather than the text being
    /// truncated.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "wcscpy_s", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int wcscpy_s([Out] char* dest, uint destSize, [In] char* src);

    [DllImport("MSVCR100.dll", EntryPoint = "free", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void free([In] void* memblock);

    /// <summary>
    /// Returns null when no block of that size can be found, so check the result before use. The
    /// memory is not zeroed. size is in bytes: 260 wide characters need 520.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "malloc", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* malloc(uint size);

    /// <summary>
    /// Takes the same pStorage block that __CxxRegisterExceptionObject filled. bRethrow is an int
    /// flag, 0 for false and nonzero for true.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "__CxxUnregisterExceptionObject", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void __CxxUnregisterExceptionObject([In] void* pStorage, int bRethrow);

    /// <summary>
    /// Returns a byte count: the pStorage block passed to the register and unregister calls needs
    /// at least this many bytes.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "__CxxQueryExceptionSize", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern int __CxxQueryExceptionSize();

    [DllImport("MSVCR100.dll", EntryPoint = "__CxxDetectRethrow", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int __CxxDetectRethrow([In] void* ppExcept);

    [DllImport("MSVCR100.dll", EntryPoint = "__CxxRegisterExceptionObject", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int __CxxRegisterExceptionObject([In] void* ppExcept, [Out] void* pStorage);

    [DllImport("MSVCR100.dll", EntryPoint = "__CxxExceptionFilter", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int __CxxExceptionFilter([In] void* ppExcept, [In] void* pType, int adjectives, [In] void* pBuildObj);

    /// <summary>
    /// ThisCall passes the first argument as the object pointer, the way a C++ member call does.
    /// Call it once for each constructed object, before its storage is released, and never on
    /// storage that was not constructed.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "ExceptionDestruct", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void ExceptionDestruct([In] std.exception* exception);

    /// <summary>
    /// Copies right into the storage at exception. The caller must supply storage of the object's
    /// full size, and it must stay at that address until ExceptionDestruct.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "ExceptionConstruct", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe std.exception* ExceptionConstruct([Out] std.exception* exception, [In] std.exception* right);

    /// <summary>
    /// Call first with pData null to get the needed size in *pcbSize, then again with a buffer at
    /// least that big. cbSizeHeader is the size of RAWINPUTHEADER: 16 bytes in a 32-bit process, 24
    /// in a 64-bit one. A result of uint.MaxValue means failure.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "GetRawInputData", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe uint GetRawInputData(HRAWINPUT__* hRawInput, uint uiCommand, [Out] void* pData, [In, Out] uint* pcbSize, uint cbSizeHeader);

    /// <summary>
    /// cbSize is the size of RAWINPUTDEVICE: 12 bytes in a 32-bit process, 16 in a 64-bit one.
    /// Returns 0 on failure. Registering the same usage page and usage again replaces the earlier
    /// registration.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "RegisterRawInputDevices", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int RegisterRawInputDevices([In] tagRAWINPUTDEVICE* pRawInputDevices, uint uiNumDevices, uint cbSize);

    /// <summary>
    /// An idThread of 0 asks for the calling thread's layout. The low word of the result is the
    /// input language identifier, which is the part usually compared when checking for a particular
    /// language.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "GetKeyboardLayout", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe HKL__* GetKeyboardLayout(uint idThread);

    /// <summary>
    /// Returns an HRESULT; any negative value is failure and leaves *ppvOut unusable. On success
    /// the interface holds one reference, which must be released.
    /// </summary>
    [DllImport("DINPUT8.dll", EntryPoint = "DirectInput8Create", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int DirectInput8Create(HINSTANCE__* hinst, uint dwVersion, [In] _GUID* riidltf, [Out] void** ppvOut, [In] IUnknown* punkOuter);

    /// <summary>
    /// Also returns 0 when the stored value really is 0, so a 0 result alone does not prove
    /// failure. SetLastError = true saves the error code the call leaves behind, for
    /// Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "GetWindowLongW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int GetWindowLongW(HWND__* hWnd, int nIndex);

    /// <summary>
    /// Fails while any window of the class still exists, so every such window must go through
    /// DestroyWindow first. hInstance must be the instance the class was registered with, or the
    /// class is not found.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "UnregisterClassW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int UnregisterClassW([In] char* lpClassName, [In] HINSTANCE__* hInstance);

    /// <summary>
    /// Works only on the thread that created the window. The window procedure receives destroy
    /// messages before this returns, so it can run again during the call.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "DestroyWindow", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int DestroyWindow([In] HWND__* hWnd);

    /// <summary>
    /// Returns null on failure. The class named by lpClassName must already be registered.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "CreateWindowExW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe HWND__* CreateWindowExW(uint dwExStyle, [In] char* lpClassName, [In] char* lpWindowName, uint dwStyle, int x, int y, int nWidth, int nHeight, [In] HWND__* hWndParent, [In] HMENU__* hMenu, [In] HINSTANCE__* hInstance, [In] void* lpParam);

    /// <summary>
    /// Returns a nonzero class atom, or 0 on failure, which includes a class of the same name
    /// already registered for this instance. The structure's size field must hold its own byte
    /// size, or the call fails.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "RegisterClassExW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe ushort RegisterClassExW([In] tagWNDCLASSEXW* lpwcx);

    /// <summary>
    /// With a null instance, lpCursorName is a system cursor ID carried in the pointer value, not a
    /// string.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "LoadCursorW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe HICON__* LoadCursorW([In] HINSTANCE__* hInstance, [In] char* lpCursorName);

    /// <summary>
    /// As with LoadCursorW, a null instance means lpIconName is a system icon ID carried in the
    /// pointer value. Icons loaded that way are shared by the system and need no destroy call.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "LoadIconW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe HICON__* LoadIconW([In] HINSTANCE__* hInstance, [In] char* lpIconName);

    /// <summary>
    /// A null name returns the handle of the process's own executable. The module's load count does
    /// not rise, so the handle needs no release, but it is valid only while the module stays
    /// loaded.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "GetModuleHandleW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe HINSTANCE__* GetModuleHandleW([In] char* lpModuleName);

    /// <summary>
    /// Gives default handling for any message the window procedure does not handle itself. Passing
    /// the four values through unchanged keeps standard behaviour such as moving, sizing and
    /// closing.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "DefWindowProcW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int DefWindowProcW([In] HWND__* hWnd, uint msg, uint wParam, int lParam);

    [DllImport("MSVCR100.dll", EntryPoint = "DeleteArray", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void DeleteArray([In] void* ptr);

    [DllImport("MSVCR100.dll", EntryPoint = "delete", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void delete([In] void* ptr);

    /// <summary>
    /// Returns the number of whole items read. The result is below count at end of file or on
    /// error, and a partial last item is not counted.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "fread", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe uint fread([In] void* buffer, uint size, uint count, [In] _iobuf* stream);

    /// <summary>
    /// Drops one reference to the shape. A body created from the shape with NewtonCreateBody holds
    /// its own reference. Releasing the shape right after creating the body therefore leaves it
    /// alive as long as the body exists.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonReleaseCollision", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonReleaseCollision([In] NewtonWorld* world, [In] NewtonCollision* collision);

    /// <summary>
    /// The three floats are radii along x, y and z. shapeID is a shape ID, and offsetMatrix is an
    /// optional 16-float offset matrix where null means no offset.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonCreateSphere", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe NewtonCollision* NewtonCreateSphere([In] NewtonWorld* world, float radiusX, float radiusY, float radiusZ, int shapeID, [In] float* offsetMatrix);

    /// <summary>
    /// dx, dy and dz are full edge lengths, not half-extents. 2, 1, 4 gives a box reaching 1, 0.5
    /// and 2 from its centre, and offsetMatrix null means no offset.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonCreateBox", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe NewtonCollision* NewtonCreateBox([In] NewtonWorld* world, float dx, float dy, float dz, int shapeID, [In] float* offsetMatrix);

    /// <summary>
    /// Needs no world. It returns the library version as a single integer, so a mismatched
    /// newton.dll can be spotted before any world is made.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonWorldGetVersion", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern int NewtonWorldGetVersion();

    /// <summary>
    /// On failure this returns INVALID_HANDLE_VALUE, a pointer with all bits set, not null, so a
    /// null check misses the failure. Read the cause from Marshal.GetLastWin32Error. A valid handle
    /// must be closed with CloseHandle exactly once.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "CreateFileW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* CreateFileW([In] char* lpFileName, uint dwDesiredAccess, uint dwShareMode, [In] _SECURITY_ATTRIBUTES* lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, [In] void* hTemplateFile);

    /// <summary>
    /// Returns nonzero on success and writes the full 64-bit size, so a 5 GB file reports
    /// 5,368,709,120 bytes instead of wrapping at 4 GB. The handle needs read-attributes access
    /// from CreateFileW.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "GetFileSizeEx", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int GetFileSizeEx([In] void* hFile, [Out] _LARGE_INTEGER* lpFileSize);

    /// <summary>
    /// Returns 0 on failure. Once closed, the same handle value may be reused for a new object, so
    /// clear stored copies to stop a second close from hitting something else.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "CloseHandle", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int CloseHandle([In] void* hObject);

    /// <summary>
    /// filespec may contain wildcards such as *.cfg. The result is a search handle, or -1 with
    /// errno set when nothing matches or the spec is invalid. Any result other than -1 must later
    /// go to _findclose.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "_wfindfirst64", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int _wfindfirst64([In] char* filespec, [In] [Out] _wfinddata64_t* fileinfo);

    /// <summary>
    /// Returns 0 on success and -1 on failure. Never pass it the -1 from a failed _wfindfirst64.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "_findclose", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern int _findclose(int handle);

    /// <summary>
    /// 0 gives up the rest of the time slice to a ready thread and returns at once if none is
    /// waiting. Waits follow the system timer's resolution, so Sleep(1) often lasts longer than 1
    /// ms.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "Sleep", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern void Sleep(uint dwMilliseconds);

    /// <summary>
    /// Like _wmainCRTStartup, this has no DllImport, so its native body sits in this image rather
    /// than in a named DLL.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern unsafe void* NewArray(uint size);

    /// <summary>
    /// Also writes the result through destTime when destTime is not null.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "_time64", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe long _time64([Out] long* destTime);

    /// <summary>
    /// count is the destination size in bytes. Returns uint.MaxValue when a character cannot be
    /// converted in the current locale, and writes no terminator when the output fills the buffer
    /// exactly.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "wcstombs", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe uint wcstombs([Out] sbyte* mbstr, [In] char* wcstr, uint count);

    /// <summary>
    /// A dwExceptionFlags of 1 makes the exception non-continuable. nNumberOfArguments allows at
    /// most 15 arguments.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "RaiseException", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void RaiseException(uint dwExceptionCode, uint dwExceptionFlags, uint nNumberOfArguments, [In] uint* lpArguments);

    /// <summary>
    /// ThisCall makes semaphore the object the call acts on. PreserveSig passes the uint result
    /// back unchanged.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "SemaphoreWait", CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern unsafe uint SemaphoreWait([In] MSemaphore* semaphore, uint timeout);

    [DllImport("KERNEL32.dll", EntryPoint = "SemaphoreRelease", CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern unsafe uint SemaphoreRelease([In] MSemaphore* semaphore);

    /// <summary>
    /// The tick count only has meaning together with QueryPerformanceFrequency: seconds = (later −
    /// earlier) / frequency. With a frequency of 10,000,000 and a difference of 166,667 ticks, the
    /// gap is about 0.0167 s, one frame at 60 Hz. Returns nonzero on success.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "QueryPerformanceCounter", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int QueryPerformanceCounter([Out] _LARGE_INTEGER* lpPerformanceCount);

    /// <summary>
    /// The @ lets the C# keyword new serve as a method name. Memory from it goes back through
    /// delete, never through free.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "new", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* @new(uint size);

    [DllImport("KERNEL32.dll", EntryPoint = "SemaphoreConstruct", CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern unsafe MSemaphore* SemaphoreConstruct([In] MSemaphore* semaphore, uint initialCount, uint maximumCount);

    /// <summary>
    /// ThisCall passes soundStream as the object. The status comes back as the enum's underlying
    /// integer, so the managed enum's member values must match the native ones.
    /// </summary>
    [DllImport("sfml-audio-2.dll", EntryPoint = "SoundStreamGetStatus", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe sf.SoundSource.Status SoundStreamGetStatus([In] sf.SoundStream* soundStream);

    [DllImport("sfml-audio-2.dll", EntryPoint = "SoundStreamStop", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void SoundStreamStop([In] sf.SoundStream* soundStream);

    /// <summary>
    /// Pair each call with MusicConstruct on the same storage. Destroying the same storage twice,
    /// or storage that was never constructed, is undefined.
    /// </summary>
    [DllImport("sfml-audio-2.dll", EntryPoint = "MusicDestruct", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void MusicDestruct([In] sf.Music* music);

    /// <summary>
    /// Builds the object in caller-supplied storage. That storage must stay at one address until
    /// MusicDestruct, so managed memory used for it has to stay pinned the whole time.
    /// </summary>
    [DllImport("sfml-audio-2.dll", EntryPoint = "MusicConstruct", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe sf.Music* MusicConstruct([Out] sf.Music* music);

    [DllImport("sfml-audio-2.dll", EntryPoint = "SoundStreamPlay", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void SoundStreamPlay([In] sf.SoundStream* soundStream);

    /// <summary>
    /// U1 marshals the bool as one byte, matching a C++ bool. The default would pass a four-byte
    /// Win32 BOOL and the callee would misread the argument. Every bool parameter or return in this
    /// class marked U1 depends on this.
    /// </summary>
    [DllImport("sfml-audio-2.dll", EntryPoint = "SoundStreamSetLoop", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void SoundStreamSetLoop([In] sf.SoundStream* soundStream, [MarshalAs(UnmanagedType.U1)] bool loop);

    /// <summary>
    /// filename points to a native string object that must already exist in native memory; a
    /// managed string cannot be passed here. The one-byte result is read with the same U1
    /// marshalling as the bool arguments.
    /// </summary>
    [DllImport("sfml-audio-2.dll", EntryPoint = "MusicOpenFromFile", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool MusicOpenFromFile([In] sf.Music* music, [In] std.basic_string* filename);

    [DllImport("sfml-audio-2.dll", EntryPoint = "SoundPlay", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void SoundPlay([In] sf.Sound* sound);

    [DllImport("sfml-audio-2.dll", EntryPoint = "SoundGetStatus", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe sf.SoundSource.Status SoundGetStatus([In] sf.Sound* sound);

    [DllImport("sfml-audio-2.dll", EntryPoint = "SoundStop", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void SoundStop([In] sf.Sound* sound);

    [DllImport("sfml-audio-2.dll", EntryPoint = "SoundConstruct", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe sf.Sound* SoundConstruct([Out] sf.Sound* sound);

    [DllImport("sfml-audio-2.dll", EntryPoint = "SoundDestruct", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void SoundDestruct([In] sf.Sound* sound);

    [DllImport("sfml-audio-2.dll", EntryPoint = "SoundSourceSetVolume", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void SoundSourceSetVolume([In] sf.SoundSource* soundSource, float volume);

    [DllImport("sfml-audio-2.dll", EntryPoint = "SoundSetBuffer", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void SoundSetBuffer([In] sf.Sound* sound, [In] sf.SoundBuffer* buffer);

    [DllImport("sfml-audio-2.dll", EntryPoint = "SoundBufferDestruct", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void SoundBufferDestruct([In] sf.SoundBuffer* soundBuffer);

    [DllImport("sfml-audio-2.dll", EntryPoint = "SoundBufferConstruct", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe sf.SoundBuffer* SoundBufferConstruct([Out] sf.SoundBuffer* soundBuffer);

    /// <summary>
    /// message points to a null-terminated string of 8-bit characters in native memory, not to a
    /// .NET string.
    /// </summary>
    [DllImport("MSVCP100.dll", EntryPoint = "ThrowLengthError", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void ThrowLengthError([In] sbyte* message);

    /// <summary>
    /// Unlike memcpy, this handles overlapping source and destination. count is in bytes.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "memmove", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* memmove([In] void* dest, [In] void* src, uint count);

    [DllImport("MSVCP100.dll", EntryPoint = "ThrowOutOfRange", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void ThrowOutOfRange([In] sbyte* message);

    /// <summary>
    /// what is a pointer to a pointer: the address of a variable that holds the narrow message, not
    /// the message itself.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "ExceptionConstruct", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe std.exception* ExceptionConstruct([Out] std.exception* exception, [In] sbyte** what);

    /// <summary>
    /// Raises a native C++ exception of the type pThrowInfo describes, with pExceptionObject as the
    /// thrown object. It does not return to the caller.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "_CxxThrowException", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void _CxxThrowException([In] [Out] void* pExceptionObject, _s__ThrowInfo* pThrowInfo);

    [DllImport("sfml-audio-2.dll", EntryPoint = "SoundBufferLoadFromFile", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool SoundBufferLoadFromFile([In] sf.SoundBuffer* soundBuffer, [In] std.basic_string* filename);

    /// <summary>
    /// This overload takes only the storage. The other overload with the same entry point name also
    /// takes x, y and z.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "Vector3Construct", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.Vector3* Vector3Construct([Out] Ogre.Vector3* vector);

    /// <summary>
    /// The Euclidean length, sqrt(x² + y² + z²): for 3, 4, 0 it is 5. Comparing squared lengths
    /// avoids the square root when only an ordering is needed.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "Vector3Length", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe float Vector3Length([In] Ogre.Vector3* vector);

    /// <summary>
    /// Writes x, y and z into the storage at vector, so 0, 1, 0 gives a unit vector along y, for
    /// example as a fixed yaw axis.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "Vector3Construct", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.Vector3* Vector3Construct([Out] Ogre.Vector3* vector, float x, float y, float z);

    /// <summary>
    /// screenX and screenY are normalised screen coordinates from 0 to 1, with 0, 0 at the
    /// top-left. For example, 0.5, 0.5 gives the ray through the centre of the view.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "CameraGetViewportRay", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.Ray* CameraGetViewportRay([In] Ogre.Camera* camera, [Out] Ogre.Ray* ray, float screenX, float screenY);

    [DllImport("MSVCP100.dll", EntryPoint = "ContainerOrphanAll", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void ContainerOrphanAll([In] [Out] std._Container_base0* container);

    /// <summary>
    /// Returns null when no Root exists, so check the result before calling anything on it.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "RootGetSingletonPtr", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.Root* RootGetSingletonPtr();

    [DllImport("OgreMain.dll", EntryPoint = "DeallocateBytes", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void DeallocateBytes([In] void* ptr);

    /// <summary>
    /// count is compared against GetMaxAllocationSize; a request above that limit cannot succeed.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "AllocateBytes", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* AllocateBytes(uint count);

    [DllImport("OgreMain.dll", EntryPoint = "GetMaxAllocationSize", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern uint GetMaxAllocationSize();

    /// <summary>
    /// Scans count bytes for the first byte equal to c converted to unsigned char and returns its
    /// address, or null if there is none. With c = 0 and count 8 over the bytes of "abc" and its
    /// terminator, the result is buffer + 3.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "memchr", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* memchr([In] void* buffer, int c, uint count);

    /// <summary>
    /// file and func are null-terminated narrow strings and line is an int. Together they record
    /// where the allocation came from, for tracking.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "AllocateBytesTracked", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* AllocateBytesTracked(uint count, [In] sbyte* file, int line, [In] sbyte* func);

    /// <summary>
    /// rotation points to a Radian, so an angle in degrees needs converting first: 90 degrees is
    /// about 1.5708.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "BillboardSetRotation", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void BillboardSetRotation([In] Ogre.Billboard* billboard, [In] Ogre.Radian* rotation);

    [DllImport("OgreMain.dll", EntryPoint = "BillboardSetColour", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void BillboardSetColour([In] Ogre.Billboard* billboard, [In] Ogre.ColourValue* colour);

    [DllImport("OgreMain.dll", EntryPoint = "BillboardSetCreateBillboard", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.Billboard* BillboardSetCreateBillboard([In] Ogre.BillboardSet* billboardSet, [In] Ogre.Vector3* position, [In] Ogre.ColourValue* colour);

    /// <summary>
    /// direction must point to an already built Vector3, for example one made with
    /// Vector3Construct.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "LightSetDirection", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void LightSetDirection([In] Ogre.Light* light, [In] Ogre.Vector3* direction);

    /// <summary>
    /// Each channel is a float where 0 is none and 1 is full strength, so 1, 1, 1 is white.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "LightSetDiffuseColour", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void LightSetDiffuseColour([In] Ogre.Light* light, float red, float green, float blue);

    [DllImport("OgreMain.dll", EntryPoint = "LightSetSpecularColour", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void LightSetSpecularColour([In] Ogre.Light* light, float red, float green, float blue);

    [DllImport("OgreMain.dll", EntryPoint = "MovableObjectSetVisible", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void MovableObjectSetVisible([In] Ogre.MovableObject* movableObject, [MarshalAs(UnmanagedType.U1)] bool visible);

    /// <summary>
    /// Light falls off as 1 / (constant + linear·d + quadratic·d²) out to range.
    /// Example: with 1, 0.045 and 0.0075 at d = 10, the result is 1 / (1 + 0.45 + 0.75) ≈ 0.45.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "LightSetAttenuation", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void LightSetAttenuation([In] Ogre.Light* light, float range, float constant, float linear, float quadratic);

    /// <summary>
    /// The inner angle must not exceed the outer one. falloff shapes the falloff between them, and
    /// 1.0 gives a linear falloff.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "LightSetSpotlightRange", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void LightSetSpotlightRange([In] Ogre.Light* light, [In] Ogre.Radian* innerAngle, [In] Ogre.Radian* outerAngle, float falloff);

    [DllImport("OgreMain.dll", EntryPoint = "LightSetType", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void LightSetType([In] Ogre.Light* light, Ogre.Light.LightTypes type);

    /// <summary>
    /// w comes first, then x, y and z. A rotation by angle θ about the unit axis a is w = cos(θ/2)
    /// and x, y, z = sin(θ/2)·a. So 90 degrees about y gives w ≈ 0.7071, y ≈ 0.7071 and x = z = 0,
    /// while 1, 0, 0, 0 is no rotation.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "QuaternionConstruct", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.Quaternion* QuaternionConstruct([Out] Ogre.Quaternion* quaternion, float w, float x, float y, float z);

    /// <summary>
    /// Renders one frame per call, so a loop calls it again between message pumps. A false result
    /// signals that the loop should stop.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "RootRenderOneFrame", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool RootRenderOneFrame([In] Ogre.Root* root);

    /// <summary>
    /// Nonzero when the window and all its parents have the visible style, even if other windows
    /// cover it or it lies off screen.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "IsWindowVisible", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int IsWindowVisible([In] HWND__* hWnd);

    /// <summary>
    /// Tears down the object in the storage at root. Objects obtained through it, such as scene
    /// managers and render windows, are invalid afterwards.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "RootDestruct", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void RootDestruct([In] [Out] Ogre.Root* root);

    /// <summary>
    /// Call this only when no thread owns or waits on the section. Afterwards the structure needs
    /// InitializeCriticalSection again before any Enter.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "DeleteCriticalSection", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void DeleteCriticalSection([In] _RTL_CRITICAL_SECTION* lpCriticalSection);

    /// <summary>
    /// Must run before EnterCriticalSection, TryEnterCriticalSection or LeaveCriticalSection touch
    /// the same structure. The structure must not move while in use, so managed storage for it
    /// needs a fixed address.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "InitializeCriticalSection", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void InitializeCriticalSection([Out] _RTL_CRITICAL_SECTION* lpCriticalSection);

    /// <summary>
    /// An overlay starts hidden, so none of its elements draw until this is called.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "OverlayShow", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void OverlayShow([In] [Out] Ogre.Overlay* overlay);

    /// <summary>
    /// container becomes a top-level element of the overlay and is drawn with it.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "OverlayAdd2D", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void OverlayAdd2D([In] [Out] Ogre.Overlay* overlay, [In] Ogre.OverlayContainer* container);

    /// <summary>
    /// isTemplate true creates a template. A duplicate instance name throws.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "OverlayManagerCreateOverlayElement", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.OverlayElement* OverlayManagerCreateOverlayElement([In] [Out] Ogre.OverlayManager* overlayManager, [In] std.basic_string* typeName, [In] std.basic_string* instanceName, [MarshalAs(UnmanagedType.U1)] bool isTemplate);

    /// <summary>
    /// Returns null when no overlay manager exists, so check before use.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "OverlayManagerGetSingletonPtr", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.OverlayManager* OverlayManagerGetSingletonPtr();

    /// <summary>
    /// A second overlay with a name already in use raises a native exception.
    /// OverlayManagerGetByName finds an existing one instead.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "OverlayManagerCreate", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.Overlay* OverlayManagerCreate([In] [Out] Ogre.OverlayManager* overlayManager, [In] std.basic_string* name);

    /// <summary>
    /// Components run from 0 to 1, and an alpha of 1 is opaque. 0.2, 0.2, 0.2, 1 gives a dim grey.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "ColourValueConstruct", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.ColourValue* ColourValueConstruct([Out] Ogre.ColourValue* colourValue, float red, float green, float blue, float alpha);

    [DllImport("OgreMain.dll", EntryPoint = "SceneManagerSetAmbientLight", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void SceneManagerSetAmbientLight([In] [Out] Ogre.SceneManager* sceneManager, [In] Ogre.ColourValue* colour);

    /// <summary>
    /// Scans the locations added through ResourceGroupManagerAddResourceLocation. Run it after
    /// every location is added and after a render window exists, because loading textures needs a
    /// working render system.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "ResourceGroupManagerInitialiseAllResourceGroups", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void ResourceGroupManagerInitialiseAllResourceGroups([In] [Out] Ogre.ResourceGroupManager* resourceGroupManager);

    [DllImport("OgreMain.dll", EntryPoint = "TextureManagerGetSingletonPtr", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.TextureManager* TextureManagerGetSingletonPtr();

    /// <summary>
    /// fovY is the vertical field of view, and the horizontal one follows from the aspect ratio. 45
    /// degrees is about 0.785 radians.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "CameraSetFovY", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void CameraSetFovY([In] [Out] Ogre.Camera* camera, [In] Ogre.Radian* fovY);

    /// <summary>
    /// Converts from the angle unit currently set. With degrees, 90 gives about 1.5708; with
    /// radians the value comes back unchanged.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "AngleUnitsToRadians", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe float AngleUnitsToRadians(float units);

    /// <summary>
    /// A per-frame turn is usually rate times frame time: 1.5 rad/s over 0.016 s gives a Radian of
    /// about 0.024. The sign chooses the direction.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "CameraYaw", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void CameraYaw([In] [Out] Ogre.Camera* camera, [In] Ogre.Radian* angle);

    /// <summary>
    /// With useFixed true the camera yaws around fixedAxis instead of its own up axis, so yawing
    /// and pitching never roll it.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "CameraSetFixedYawAxis", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void CameraSetFixedYawAxis([In] [Out] Ogre.Camera* camera, [MarshalAs(UnmanagedType.U1)] bool useFixed, [In] Ogre.Vector3* fixedAxis);

    /// <summary>
    /// Replaces the whole orientation with the quaternion, so earlier yaws and pitches are
    /// discarded.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "CameraSetOrientation", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void CameraSetOrientation([In] [Out] Ogre.Camera* camera, [In] Ogre.Quaternion* orientation);

    [DllImport("OgreMain.dll", EntryPoint = "CameraSetPosition", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void CameraSetPosition([In] [Out] Ogre.Camera* camera, [In] Ogre.Vector3* position);

    /// <summary>
    /// The viewport's rendered width in pixels. Width divided by height gives the aspect ratio, for
    /// example 1280 / 720 ≈ 1.778.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "ViewportGetActualWidth", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int ViewportGetActualWidth([In] Ogre.Viewport* viewport);

    /// <summary>
    /// Divide these as floats: integer division of 1280 by 720 gives 1, not 1.778.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "ViewportGetActualHeight", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int ViewportGetActualHeight([In] Ogre.Viewport* viewport);

    /// <summary>
    /// typeMask limits which kinds of scene manager are considered. instanceName must not already
    /// be used by another scene manager.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "RootCreateSceneManager", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.SceneManager* RootCreateSceneManager([In] [Out] Ogre.Root* root, ushort typeMask, [In] std.basic_string* instanceName);

    /// <summary>
    /// Only valid after RootInitialise. fullScreen true requests fullscreen.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "RootCreateRenderWindow", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.RenderWindow* RootCreateRenderWindow([In] [Out] Ogre.Root* root, [In] std.basic_string* name, uint width, uint height, [MarshalAs(UnmanagedType.U1)] bool fullScreen, [In] std.map* miscParams);

    /// <summary>
    /// With yesNo true the text is yes or no; otherwise it is true or false. The string is built in
    /// the storage at result, and the caller must destroy it later.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "StringConverterToString", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe std.basic_string* StringConverterToString([Out] std.basic_string* result, [MarshalAs(UnmanagedType.U1)] bool val, [MarshalAs(UnmanagedType.U1)] bool yesNo);

    /// <summary>
    /// Pads the number to width characters with fill, so 7 with width 3 and fill '0' gives 007.
    /// flags are stream formatting flags such as alignment.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "StringConverterToString", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe std.basic_string* StringConverterToString([Out] std.basic_string* result, uint val, ushort width, sbyte fill, int flags);

    /// <summary>
    /// Needs a render system set first through RootSetRenderSystem. autoCreateWindow true creates a
    /// window immediately from the stored configuration.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "RootInitialise", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.RenderWindow* RootInitialise([In] [Out] Ogre.Root* root, [MarshalAs(UnmanagedType.U1)] bool autoCreateWindow, [In] std.basic_string* windowTitle, [In] std.basic_string* customCapabilitiesConfig);

    /// <summary>
    /// Returns null until RootSetRenderSystem has run.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "RootGetRenderSystem", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.RenderSystem* RootGetRenderSystem([In] Ogre.Root* root);

    /// <summary>
    /// system should be one of the entries returned by RootGetAvailableRenderers.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "RootSetRenderSystem", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void RootSetRenderSystem([In] [Out] Ogre.Root* root, [In] Ogre.RenderSystem* system);

    /// <summary>
    /// Returns a pointer to the root's own list, so the caller must not free it. The list is empty
    /// when no render system plugin loaded.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "RootGetAvailableRenderers", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe std.vector* RootGetAvailableRenderers([In] Ogre.Root* root);

    [DllImport("OgreMain.dll", EntryPoint = "ResourceGroupManagerGetSingletonPtr", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.ResourceGroupManager* ResourceGroupManagerGetSingletonPtr();

    /// <summary>
    /// Locations are only scanned when their group is initialised. recursive true also searches
    /// subdirectories.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "ResourceGroupManagerAddResourceLocation", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void ResourceGroupManagerAddResourceLocation([In] [Out] Ogre.ResourceGroupManager* resourceGroupManager, [In] std.basic_string* name, [In] std.basic_string* locType, [In] std.basic_string* resGroup, [MarshalAs(UnmanagedType.U1)] bool recursive);

    /// <summary>
    /// Fills result with an iterator over the loaded sections. Call it after ConfigFileLoad; before
    /// that there is nothing to walk.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "ConfigFileGetSectionIterator", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.SectionIterator* ConfigFileGetSectionIterator([In] [Out] Ogre.ConfigFile* configFile, [Out] Ogre.SectionIterator* result);

    /// <summary>
    /// separators lists the characters that split a key from its value, so with "=" the line a=b
    /// reads as key a and value b. trimWhitespace strips spaces around both parts.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "ConfigFileLoad", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void ConfigFileLoad([In] [Out] Ogre.ConfigFile* configFile, [In] std.basic_string* filename, [In] std.basic_string* separators, [MarshalAs(UnmanagedType.U1)] bool trimWhitespace);

    [DllImport("OgreMain.dll", EntryPoint = "ConfigFileDestruct", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void ConfigFileDestruct([In] Ogre.ConfigFile* configFile);

    /// <summary>
    /// The usual order on one storage block is construct, load, iterate, then ConfigFileDestruct.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "ConfigFileConstruct", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.ConfigFile* ConfigFileConstruct([Out] Ogre.ConfigFile* configFile);

    /// <summary>
    /// The three names are native string objects for the plugin list, the configuration file and
    /// the log file. Only one Root may exist, so construct it once, before any other Root call.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "RootConstruct", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.Root* RootConstruct([Out] Ogre.Root* root, [In] std.basic_string* pluginFileName, [In] std.basic_string* configFileName, [In] std.basic_string* logFileName);

    [DllImport("OgreMain.dll", EntryPoint = "DeallocateNative", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void DeallocateNative([In] void* ptr);

    /// <summary>
    /// Every Enter, and every TryEnter that succeeds, needs exactly one Leave from the same thread.
    /// A thread that entered twice must leave twice before another thread can get in.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "LeaveCriticalSection", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void LeaveCriticalSection([In, Out] _RTL_CRITICAL_SECTION* lpCriticalSection);

    /// <summary>
    /// Blocks until the section is free. Entering again from the owning thread does not block but
    /// raises the ownership count.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "EnterCriticalSection", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void EnterCriticalSection([In, Out] _RTL_CRITICAL_SECTION* lpCriticalSection);

    /// <summary>
    /// destSize counts bytes including the terminator, so copying hello needs 6. A source that does
    /// not fit leaves the destination empty and returns an errno value.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "strcpy_s", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int strcpy_s([Out] sbyte* dest, uint destSize, [In] sbyte* src);

    /// <summary>
    /// Returns this CRT's table of standard streams: the first entry is stdin, the second stdout
    /// and the third stderr. Hand them only to stream functions of this same CRT.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "__iob_func", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe _iobuf* __iob_func();

    /// <summary>
    /// Returns null on failure. Each successful call raises the module's load count, and a module
    /// that is already loaded returns the same handle.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "LoadLibraryW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe HINSTANCE__* LoadLibraryW([In] char* lpLibFileName);

    /// <summary>
    /// Runs exit handlers and flushes streams, then ends the process with status. It never returns,
    /// so code after the call does not run.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "exit", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern void exit(int status);

    /// <summary>
    /// Converts *sourceTime using the local time zone. Returns 0 on success or an errno value on
    /// failure, and tmDest must not be used after a failure.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "_localtime64_s", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int _localtime64_s([Out] tm* tmDest, [In] long* sourceTime);

    /// <summary>
    /// Index 0 gives the primary screen width and 1 its height, both in pixels. An unknown index
    /// returns 0.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "GetSystemMetrics", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern int GetSystemMetrics(int nIndex);

    /// <summary>
    /// omega receives three floats: the angular velocity about x, y and z in radians per second.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonBodyGetOmega", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonBodyGetOmega([In] NewtonBody* body, [Out] float* omega);

    /// <summary>
    /// velocity receives three floats: the linear velocity along x, y and z in world units per
    /// second.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonBodyGetVelocity", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonBodyGetVelocity([In] NewtonBody* body, [Out] float* velocity);

    /// <summary>
    /// matrix receives 16 floats, a 4×4 matrix whose elements 12, 13 and 14 hold the position. A
    /// smaller buffer is overrun.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonBodyGetMatrix", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonBodyGetMatrix([In] NewtonBody* body, [Out] float* matrix);

    [DllImport("newton.dll", EntryPoint = "NewtonBodySetOmega", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonBodySetOmega([In] NewtonBody* body, [In] float* omega);

    /// <summary>
    /// Overrides the velocity the solver would otherwise use for the next step; velocity is three
    /// floats.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonBodySetVelocity", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonBodySetVelocity([In] NewtonBody* body, [In] float* velocity);

    /// <summary>
    /// Moves the body there at once, without resolving collisions along the way.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonBodySetMatrix", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonBodySetMatrix([In] NewtonBody* body, [In] float* matrix);

    /// <summary>
    /// The body pointer is invalid afterwards, together with any joint attached to it.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonDestroyBody", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonDestroyBody([In] NewtonWorld* world, [In] NewtonBody* body);

    [DllImport("newton.dll", EntryPoint = "NewtonBodySetLinearDamping", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonBodySetLinearDamping([In] NewtonBody* body, float linearDamp);

    /// <summary>
    /// id usually comes from NewtonMaterialCreateGroupID. Elasticity, friction and collidable
    /// defaults then apply to each pair of group IDs.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonBodySetMaterialGroupID", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonBodySetMaterialGroupID([In] NewtonBody* body, int id);

    /// <summary>
    /// The pointer is stored as is and handed back by NewtonBodyGetUserData. Newton neither owns
    /// nor frees it, so the data must outlive the body. Managed data needs a pinned address or a
    /// GCHandle turned into a pointer.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonBodySetUserData", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonBodySetUserData([In] NewtonBody* body, [In] void* userData);

    /// <summary>
    /// A mass of 0 makes the body static. The i values are moments of inertia. For a 1×1×1 box,
    /// NewtonConvexCollisionCalculateInertialMatrix gives about 0.167 per unit of mass, so a mass
    /// of 2 gives ixx = 2 × 0.167 ≈ 0.333.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonBodySetMassMatrix", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonBodySetMassMatrix([In] NewtonBody* body, float mass, float ixx, float iyy, float izz);

    /// <summary>
    /// matrix is the starting 16-float matrix.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonCreateBody", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe NewtonBody* NewtonCreateBody([In] NewtonWorld* world, [In] NewtonCollision* collision, [In] float* matrix);

    /// <summary>
    /// Takes effect only inside the body's force-and-torque callback during NewtonUpdate. force is
    /// three world-space floats.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonBodyAddForce", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonBodyAddForce([In] NewtonBody* body, [In] float* force);

    [DllImport("newton.dll", EntryPoint = "NewtonBodyGetUserData", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* NewtonBodyGetUserData([In] NewtonBody* body);

    [DllImport("newton.dll", EntryPoint = "NewtonDestroyJoint", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonDestroyJoint([In] NewtonWorld* world, [In] NewtonJoint* joint);

    /// <summary>
    /// Runs collision detection without advancing the simulation, so contact data is refreshed
    /// while bodies stay where they are.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonCollisionUpdate", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonCollisionUpdate([In] NewtonWorld* world);

    /// <summary>
    /// A nonzero trigger makes the shape report contacts without pushing bodies apart; 0 makes it
    /// solid again.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonCollisionSetAsTriggerVolume", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonCollisionSetAsTriggerVolume([In] NewtonCollision* convexCollision, int trigger);

    /// <summary>
    /// No DllImport: the native body of this and the other CustomPlayerController externs sits in
    /// this image.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern unsafe void CustomPlayerControllerSetMaxSlope([In] NewtonUserJoint* playerController, float maxSlopeAngle);

    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern unsafe NewtonUserJoint* CreateCustomPlayerController([In] float* pins, [In] NewtonBody* player, float maxStairStepFactor, float cushion);

    /// <summary>
    /// A state of 0 keeps the body awake every step; nonzero lets it sleep while at rest, which
    /// saves solver work.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonBodySetAutoSleep", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonBodySetAutoSleep([In] NewtonBody* body, int state);

    /// <summary>
    /// Three floats in the body's local frame. The origin output of
    /// NewtonConvexCollisionCalculateInertialMatrix can be passed here directly.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonBodySetCentreOfMass", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonBodySetCentreOfMass([In] NewtonBody* body, [In] float* centreOfMass);

    /// <summary>
    /// inertia receives the diagonal moments for unit mass and origin the centre of mass, three
    /// floats each. Multiply the inertia by the mass before passing it to NewtonBodySetMassMatrix.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonConvexCollisionCalculateInertialMatrix", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonConvexCollisionCalculateInertialMatrix([In] NewtonCollision* convexCollision, [Out] float* inertia, [Out] float* origin);

    /// <summary>
    /// Returns a new shape holding one reference for the caller. Release it with
    /// NewtonReleaseCollision once the bodies are made, and offsetMatrix null means no offset.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonCreateCylinder", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe NewtonCollision* NewtonCreateCylinder([In] NewtonWorld* world, float radius, float height, int shapeID, [In] float* offsetMatrix);

    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern unsafe void CustomPlayerControllerSetVelocity([In] NewtonUserJoint* playerController, float forwardSpeed, float sideSpeed, float heading);

    [DllImport("OgreMain.dll", EntryPoint = "RayGetDirection", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.Vector3* RayGetDirection([Out] Ogre.Ray* ray);

    /// <summary>
    /// Returns null when no window attached to the calling thread's message queue has focus, even
    /// if another application's window does.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "GetFocus", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe HWND__* GetFocus();

    /// <summary>
    /// The quotient truncates toward zero and the remainder takes the numerator's sign: ldiv(-7, 2)
    /// gives -3 and -1, while ldiv(7, 2) gives 3 and 1. A denom of 0 is undefined.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "ldiv", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern _ldiv_t ldiv(int numer, int denom);

    /// <summary>
    /// uFlags chooses which of position, size and z-order to leave alone, so one call can move a
    /// window without resizing it. Returns 0 on failure.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "SetWindowPos", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int SetWindowPos([In] HWND__* hWnd, [In] HWND__* hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);

    /// <summary>
    /// A null class or title matches anything. Only top-level windows are searched, and the result
    /// is null when nothing matches.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "FindWindowW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe HWND__* FindWindowW([In] char* lpClassName, [In] char* lpWindowName);

    /// <summary>
    /// Frees the world along with its bodies, joints and shapes, so every pointer taken from it is
    /// dead afterwards. Call it after all other work on the world.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonDestroy", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonDestroy([In] NewtonWorld* world);

    /// <summary>
    /// No DllImport: the native body sits in this image.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern void MLogDestroyDo();

    /// <summary>
    /// A null stream flushes every open output stream. Returns 0 on success or EOF on error.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "fflush", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int fflush([In] _iobuf* stream);

    /// <summary>
    /// Hands the message to its window procedure and returns that procedure's result.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "DispatchMessageW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int DispatchMessageW([In] tagMSG* lpMsg);

    /// <summary>
    /// Turns key-down messages into character messages posted to the queue. Call it on each message
    /// before DispatchMessageW.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "TranslateMessage", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int TranslateMessage([In] tagMSG* lpMsg);

    /// <summary>
    /// A wRemoveMsg of 1 removes the message from the queue; 0 leaves it there, and the same
    /// message comes back next time. A null window takes messages for every window of the thread. A
    /// nonzero result means a message was returned.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "PeekMessageW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int PeekMessageW([Out] tagMSG* lpMsg, [In] HWND__* hWnd, uint wMsgFilterMin, uint wMsgFilterMax, uint wRemoveMsg);

    /// <summary>
    /// The frequency is fixed at boot, so one call at start-up is enough. A result of 0 means no
    /// high-resolution counter is available.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "QueryPerformanceFrequency", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int QueryPerformanceFrequency([Out] _LARGE_INTEGER* lpFrequency);

    /// <summary>
    /// No DllImport: the native body sits in this image. Both flags use one-byte bool marshalling,
    /// and name is a null-terminated wide string.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern unsafe void MLogInitDo([MarshalAs(UnmanagedType.U1)] bool flag1, [MarshalAs(UnmanagedType.U1)] bool flag2, [In] char* name);

    /// <summary>
    /// Returns the world that most Newton calls here take as their first argument. The world must
    /// outlive every body and shape made in it.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonCreate", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe NewtonWorld* NewtonCreate();

    /// <summary>
    /// threads sets the number of worker threads NewtonUpdate uses, and 1 runs it single-threaded.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonSetThreadsCount", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonSetThreadsCount([In] [Out] NewtonWorld* world, int threads);

    [DllImport("newton.dll", EntryPoint = "NewtonSetPlatformArchitecture", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonSetPlatformArchitecture([In] [Out] NewtonWorld* world, int mode);

    [DllImport("newton.dll", EntryPoint = "NewtonSetMultiThreadSolverOnSingleIsland", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonSetMultiThreadSolverOnSingleIsland([In] [Out] NewtonWorld* world, int mode);

    /// <summary>
    /// A model of 0 selects the exact solver; larger values trade accuracy for speed.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonSetSolverModel", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonSetSolverModel([In] [Out] NewtonWorld* world, int model);

    [DllImport("newton.dll", EntryPoint = "NewtonSetFrictionModel", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonSetFrictionModel([In] [Out] NewtonWorld* world, int model);

    /// <summary>
    /// nSize is the buffer size in characters. On success this returns the length without the
    /// terminator. If the buffer is too small it returns the needed size including the terminator,
    /// so a result of nSize or more means retry with a bigger buffer. A result of 0 means the
    /// variable is absent.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "GetEnvironmentVariableW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe uint GetEnvironmentVariableW([In] char* lpName, [Out] char* lpBuffer, uint nSize);

    /// <summary>
    /// A null value deletes the variable. Changes affect only this process and the processes it
    /// starts afterwards. Returns 0 on failure.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "SetEnvironmentVariableW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int SetEnvironmentVariableW([In] char* lpName, [In] char* lpValue);

    [DllImport("newton.dll", EntryPoint = "NewtonBodyGetMaterialGroupID", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int NewtonBodyGetMaterialGroupID([In] NewtonBody* body);

    /// <summary>
    /// Returns the world that owns the body, so a callback that only has a body can reach
    /// world-level user data.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonBodyGetWorld", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe NewtonWorld* NewtonBodyGetWorld([In] NewtonBody* body);

    [DllImport("newton.dll", EntryPoint = "NewtonWorldGetUserData", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* NewtonWorldGetUserData([In] NewtonWorld* world);

    /// <summary>
    /// The pointer is stored and returned unchanged; Newton never frees it.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonWorldSetUserData", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonWorldSetUserData([In] NewtonWorld* world, [In] void* userData);

    /// <summary>
    /// Clears cached contact and solver data so the next update starts fresh, which keeps results
    /// repeatable after bodies are moved directly.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonInvalidateCache", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonInvalidateCache([In] NewtonWorld* world);

    /// <summary>
    /// Returns the window that had focus before, or null. The window must belong to the calling
    /// thread's queue.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "SetFocus", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe HWND__* SetFocus([In] HWND__* hWnd);

    /// <summary>
    /// Fills lpRect with the outer frame in screen coordinates, borders and title bar included.
    /// That rectangle can be passed to ClipCursor to keep the cursor over the window.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "GetWindowRect", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int GetWindowRect([In] HWND__* hWnd, [Out] tagRECT* lpRect);

    /// <summary>
    /// null removes the restriction. The clip applies to the whole system, so clear it when the
    /// window loses focus or closes.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "ClipCursor", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int ClipCursor([In] tagRECT* lpRect);

    /// <summary>
    /// Adjusts a display counter and returns its new value; the cursor shows while the counter is 0
    /// or more. Starting from 0, two calls with 0 take it to -2, and one call with nonzero then
    /// gives -1, so the cursor stays hidden.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "ShowCursor", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern int ShowCursor(int bShow);

    /// <summary>
    /// timestep is the step in seconds; 1/60 is about 0.0167.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonUpdate", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonUpdate([In] NewtonWorld* world, float timestep);

    [DllImport("OgreMain.dll", EntryPoint = "CameraSetPolygonMode", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void CameraSetPolygonMode([In] [Out] Ogre.Camera* camera, Ogre.PolygonMode mode);

    /// <summary>
    /// Returns nonzero when it took ownership, without ever blocking. A nonzero result needs a
    /// matching LeaveCriticalSection.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "TryEnterCriticalSection", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int TryEnterCriticalSection([In, Out] _RTL_CRITICAL_SECTION* lpCriticalSection);

    /// <summary>
    /// Material defaults apply to a pair of group IDs. elasticCoef is elasticity, usually from
    /// 0 to 1.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonMaterialSetDefaultElasticity", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonMaterialSetDefaultElasticity([In] [Out] NewtonWorld* world, int id0, int id1, float elasticCoef);

    /// <summary>
    /// staticFriction is the static friction coefficient and kineticFriction the kinetic one.
    /// Static is normally at least as large as kinetic.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonMaterialSetDefaultFriction", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonMaterialSetDefaultFriction([In] [Out] NewtonWorld* world, int id0, int id1, float staticFriction, float kineticFriction);

    /// <summary>
    /// A state of 0 lets bodies in the two groups pass through each other.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonMaterialSetDefaultCollidable", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonMaterialSetDefaultCollidable([In] [Out] NewtonWorld* world, int id0, int id1, int state);

    /// <summary>
    /// Each call returns a new group ID for this world.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonMaterialCreateGroupID", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int NewtonMaterialCreateGroupID([In] [Out] NewtonWorld* world);

    /// <summary>
    /// minPoint and maxPoint are three floats each, the opposite corners of the simulated box. Each
    /// component of minPoint should be below the matching one in maxPoint.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonSetWorldSize", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonSetWorldSize([In] NewtonWorld* world, [In] float* minPoint, [In] float* maxPoint);

    [DllImport("OgreMain.dll", EntryPoint = "LightSetPosition", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void LightSetPosition([In] Ogre.Light* light, float x, float y, float z);

    /// <summary>
    /// The colour fills every part of the viewport that nothing is drawn over in a frame.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "ViewportSetBackgroundColour", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void ViewportSetBackgroundColour([In] Ogre.Viewport* viewport, [In] Ogre.ColourValue* colour);

    /// <summary>
    /// expDensity applies to the exponential modes, and linearStart and linearEnd to the linear
    /// mode. For linear fog, visibility at distance d is (end − d) / (end − start), so start 50,
    /// end 150 and d 100 give 0.5.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "SceneManagerSetFog", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void SceneManagerSetFog([In] [Out] Ogre.SceneManager* sceneManager, Ogre.FogMode mode, [In] Ogre.ColourValue* colour, float expDensity, float linearStart, float linearEnd);

    /// <summary>
    /// Returns null when no overlay has that name.
    /// </summary>
    [DllImport("OgreMain.dll", EntryPoint = "OverlayManagerGetByName", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe Ogre.Overlay* OverlayManagerGetByName([In] Ogre.OverlayManager* overlayManager, [In] std.basic_string* name);

    /// <summary>
    /// The result tells whether the window was visible before the call, not whether the call
    /// succeeded, so 0 does not mean failure.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "ShowWindow", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int ShowWindow([In] HWND__* hWnd, int nCmdShow);

    /// <summary>
    /// Writes the contact point and its normal through the two pointers, and both buffers need room
    /// for the floats written.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonMaterialGetContactPositionAndNormal", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void NewtonMaterialGetContactPositionAndNormal([In] NewtonMaterial* material, [In] float* position, [In] float* normal);

    /// <summary>
    /// contact comes from the first-contact or next-contact calls. The material returned is what
    /// the position-and-normal query reads.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonContactGetMaterial", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe NewtonMaterial* NewtonContactGetMaterial([In] void* contact);

    /// <summary>
    /// Returns null after the last contact. That ends a loop started with
    /// NewtonContactJointGetFirstContact.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonContactJointGetNextContact", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* NewtonContactJointGetNextContact([In] NewtonJoint* contactJoint, [In] void* contact);

    /// <summary>
    /// Returns null when the joint holds no contacts, so the loop body never runs.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonContactJointGetFirstContact", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* NewtonContactJointGetFirstContact([In] NewtonJoint* contactJoint);

    [DllImport("newton.dll", EntryPoint = "NewtonJointGetBody1", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe NewtonBody* NewtonJointGetBody1([In] NewtonJoint* joint);

    /// <summary>
    /// A joint links two bodies, and NewtonJointGetBody0 and NewtonJointGetBody1 return one each.
    /// </summary>
    [DllImport("newton.dll", EntryPoint = "NewtonJointGetBody0", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe NewtonBody* NewtonJointGetBody0([In] NewtonJoint* joint);

    /// <summary>
    /// Blocks until closed and returns the ID of the button pressed, or 0 on failure. uType selects
    /// the buttons and icon, and a null owner leaves the box unowned.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "MessageBoxW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int MessageBoxW([In] HWND__* hWnd, [In] char* lpText, [In] char* lpCaption, uint uType);

    /// <summary>
    /// Stock objects are shared by the system and need no delete call, which makes them usable as a
    /// window class background brush.
    /// </summary>
    [DllImport("GDI32.dll", EntryPoint = "GetStockObject", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* GetStockObject(int i);

    /// <summary>
    /// No DllImport: the native body sits in this image.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern unsafe void* _getFiberPtrId();

    /// <summary>
    /// Reports a runtime error by its number and ends the process. It does not return.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "_amsg_exit", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern void _amsg_exit(int rterrnum);

    /// <summary>
    /// Sets the per-process value that stack buffer checks compare against. It must run before any
    /// function protected by those checks returns.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern void __security_init_cookie();

    /// <summary>
    /// Runs the same clean-up as exit, handlers and stream flushing, but returns to the caller
    /// instead of ending the process.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "_cexit", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern void _cexit();

    [DllImport("MSVCR100.dll", EntryPoint = "__FrameUnwindFilter", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int __FrameUnwindFilter([In] _EXCEPTION_POINTERS* pExPtrs);

    /// <summary>
    /// Calls the current terminate handler, which aborts by default. It does not return.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "terminate", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    internal static extern void terminate();
}
