/*
 * Declares the native structs, enums and nested iterator types that the program's unsafe code
 * handles only through pointers and byte offsets. Most are opaque blocks whose only contract is
 * their size. A few name the fields their callers read. The audio tables and buckets have layouts
 * that the audio tests confirm by offset, so a size change here moves every caller's arithmetic.
 */
using System;
using System.Runtime.InteropServices;

// The native types the program's code reaches through pointers. Most are read and written by byte
// offset from their callers, so each is given the size its callers read (32-bit layout, see
// DESIGN.md); named fields are only those that the code names.

// Win32 and C runtime
internal struct HWND__ { }
/// <summary>
/// Empty structs like these have a size of 1 in C#. Pointer arithmetic on them steps one byte, so
/// they act only as typed pointer targets and carry no layout.
/// </summary>
internal struct HINSTANCE__ { }
internal struct HICON__ { }
internal struct HMENU__ { }
internal struct HKL__ { }
internal struct HRAWINPUT__ { }
internal struct IUnknown { }
internal struct _EXCEPTION_POINTERS { }
internal struct _s__ThrowInfo { }
/// <summary>
/// Each Size equals the well-known 32-bit Win32 size of the structure. For example, a RECT holds
/// four 32-bit edges, which gives 16 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _GUID { }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct _SECURITY_ATTRIBUTES { }
/// <summary>
/// A 32-bit MSG is the window handle, message, two parameters and the time (5 × 4 = 20 bytes) plus
/// an 8-byte point, which gives 28.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct tagMSG { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct tagRECT { }
/// <summary>
/// On 32-bit, the extended window class is twelve 4-byte fields: 12 × 4 = 48.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 48)] internal struct tagWNDCLASSEXW { }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct tagRAWINPUTDEVICE { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _LARGE_INTEGER { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct _RTL_CRITICAL_SECTION { }
/// <summary>
/// The C runtime tm is nine ints, 9 × 4 = 36 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 36)] internal struct tm { }
[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct _iobuf { }
[StructLayout(LayoutKind.Sequential, Size = 560)] internal struct _wfinddata64_t { }
/// <summary>
/// This matches the C ldiv result. On Windows a long is 32 bits, so two ints give the quotient and
/// remainder.
/// </summary>
internal struct _ldiv_t { internal int quot; internal int rem; }
/// <summary>
/// The values are 0, 1 and 2 in declaration order, so code that compares them as integers relies on
/// this order.
/// </summary>
internal enum __enative_startup_state { __uninitialized, __initializing, __initialized }

// Newton
internal struct NewtonWorld { }
/// <summary>
/// The Newton handles are opaque and are never dereferenced from managed code.
/// </summary>
internal struct NewtonBody { }
internal struct NewtonCollision { }
internal struct NewtonJoint { }
internal struct NewtonMaterial { }
internal struct NewtonUserJoint { }
/// <summary>
/// dMatrix is 64 bytes, four rows of the 16-byte dVector.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct dVector { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal struct dMatrix { }

// Math
internal struct Vector3 { internal float x, y, z; }
/// <summary>
/// Vector3 and Vector2 use default sequential layout, so their float fields follow each other: 12
/// and 8 bytes.
/// </summary>
internal struct Vector2 { internal float x, y; }
/// <summary>
/// Explicit layout puts scalar and vector[0] on the same four bytes, so writing one changes the
/// other. The whole struct is the 16-byte, four-float buffer.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 16)]
internal unsafe struct MQuaternion { [FieldOffset(0)] internal float scalar; [FieldOffset(0)] internal fixed float vector[4]; }
/// <summary>
/// Sixteen fixed floats give 64 bytes, the same size as dMatrix.
/// </summary>
internal unsafe struct MMatrix { internal fixed float matrix[16]; }
internal struct MRand { internal uint seed; }

// Growable record arrays: data +4, count +8, capacity +12, shrink counter +16, its limit +20.
internal struct Message { internal int unused; internal int data; internal int count; internal int sizex; internal int last; internal int syncx; }
/// <summary>
/// Message, Tree, Queue, BitArray and ObjectBucket are six ints, 24 bytes each, in the order the
/// comment above gives. The field at +16 is always named last. The names at +8, +12 and +20 differ
/// per type, but the offsets carry the meaning. In the tests, +8 is the count, +12 the capacity and
/// +20 the shrink limit.
/// </summary>
internal struct Tree { internal int unused; internal int data; internal int size; internal int cap; internal int last; internal int growStep; }
internal struct Queue { internal int unused; internal int data; internal int size; internal int cap; internal int last; internal int growStep; }
internal struct BitArray { internal int unused; internal int data; internal int count; internal int capacity; internal int last; internal int syncunit; }
internal struct ObjectBucket { internal int unused; internal int data; internal int count; internal int capacity; internal int last; internal int syncunit; }
/// <summary>
/// These buckets are opaque 24-byte blocks. In the tests they are read with the same +4/+8/+12/+20
/// offsets as the six-int records above, so they share that layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct HashBucket { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct ResourceIdList { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct ResourceBucket { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct SoundBufferBucket { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct SoundBucket { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct MusicBucket { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct JukeboxBucket { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct SceneNodeBucket { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct he { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LightBucket { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct ParticleSystemBucket { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct BillboardSetBucket { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct VisTypeBucket { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct KeyIdBucket { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct VisObjectBucket { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct JobBucket { }

// Hash arrays: an array of 24-byte buckets; an iterator is (bucket index, entry index).
internal struct HashIterator { internal uint bucket; internal uint entry; }
/// <summary>
/// ResourceTable is larger than the 28-byte tables below (112 bytes), and its records are 80 bytes.
/// Each Iterator wraps a HashIterator, so the bucket and entry indexes sit at +0 and +4 of every
/// table's iterator.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 112)] internal struct ResourceTable { internal struct Iterator { internal HashIterator at; } [StructLayout(LayoutKind.Sequential, Size = 80)] internal struct MHashNode { } }
/// <summary>
/// In the tests, the 28-byte tables hold the bucket array pointer at +4 and a count at +8; shutdown
/// sets that count to 0. They also hold end slots for a value at +20 and a key at +24, which the
/// getters return once an iterator walks past the last entry. Sound buffer records are 524 bytes,
/// the stride EraseAt moves them by.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct SoundBufferTable { internal struct Iterator { internal HashIterator at; } [StructLayout(LayoutKind.Sequential, Size = 524)] internal struct MHashNode { } }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct SoundTable { internal struct Iterator { internal HashIterator at; } [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct MHashNode { } }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct MusicTable { internal struct Iterator { internal HashIterator at; } [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct MHashNode { } }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct JukeboxTable { internal struct Iterator { internal HashIterator at; } [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct MHashNode { } }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct ObjectArray { internal struct Iterator { internal HashIterator at; } [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct MHashNode { } }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct HashArray { internal struct Iterator { internal HashIterator at; } [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct MHashNode { } }
/// <summary>
/// ObjectMap declares no Iterator, so it is looked up but not walked with the shared iterator type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct ObjectMap { [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct MHashNode { } }
/// <summary>
/// JobMap is one of the 40-byte tables and has 16-byte records. The 40-byte tables that follow
/// declare only an Iterator.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct JobMap { internal struct Iterator { internal HashIterator at; } [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct MHashNode { } }
[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct SceneNodeTable { internal struct Iterator { internal HashIterator at; } }
[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct gj { internal struct Iterator { internal HashIterator at; } }
[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct LightTable { internal struct Iterator { internal HashIterator at; } }
[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct ParticleSystemTable { internal struct Iterator { internal HashIterator at; } }
[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct BillboardSetTable { internal struct Iterator { internal HashIterator at; } }
[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct VisTypeTable { internal struct Iterator { internal HashIterator at; } }
[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct KeyIdTable { internal struct Iterator { internal HashIterator at; } }
[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct VisObjectTable { internal struct Iterator { internal HashIterator at; } }

// Keys, resources, serialization
[StructLayout(LayoutKind.Sequential, Size = 520)] internal struct StringKey { }
[StructLayout(LayoutKind.Sequential, Size = 72)] internal struct MResID { }
internal struct MResLoadedRes { }
internal struct MAsyncJob { }
[StructLayout(LayoutKind.Sequential, Size = 68)] internal struct MTimeLocalUTC { }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct ByteVector { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct MSerializeBuffer { }
/// <summary>
/// With no layout attribute this is sequential: on 32-bit, a 4-byte pointer and two uints make 12
/// bytes.
/// </summary>
internal unsafe struct MUnserializeBuffer { internal byte* data; internal uint size; internal uint position; }
internal struct Model2 { internal int iCmdCnt; internal int iCmdCnt2; internal int iCmdCnt3; }

// Settings and input
[StructLayout(LayoutKind.Sequential, Size = 2048 + 32768)] internal struct MConfigFile { }
[StructLayout(LayoutKind.Sequential, Size = 2048 + 32768)] internal struct ClientGameCentralConfig { }
[StructLayout(LayoutKind.Sequential, Size = 2048 + 32768)] internal struct ClientUserConfig { }
/// <summary>
/// key covers bytes 2652 to 3179, one byte for each of 528 slots. keycount starts at 42704 and
/// holds 528 longs (4224 bytes), so it ends exactly at 46928. Growing either array needs a larger
/// Size.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 46928)]
internal unsafe struct MInput { [FieldOffset(2652)] internal fixed byte key[528]; [FieldOffset(42704)] internal fixed long keycount[528]; }

// Game central, physics and game objects
[StructLayout(LayoutKind.Sequential, Size = 80)] internal struct MGameCentral { }
[StructLayout(LayoutKind.Sequential, Size = 88)] internal struct ClientGameCentral { }
[StructLayout(LayoutKind.Sequential, Size = 36)] internal struct PhysicsWorld { }
[StructLayout(LayoutKind.Sequential, Size = 136)] internal struct MNewtonCollision { }
[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct CUZObject { }
[StructLayout(LayoutKind.Sequential, Size = 152)] internal struct CUZBall { }
[StructLayout(LayoutKind.Sequential, Size = 104)] internal struct CUZBox { }
[StructLayout(LayoutKind.Sequential, Size = 120)] internal struct CUZShot { }
[StructLayout(LayoutKind.Sequential, Size = 288)] internal struct CUZUnit { }
[StructLayout(LayoutKind.Sequential, Size = 160)] internal struct WindowRegionWalkover { }

// Visuals
[StructLayout(LayoutKind.Sequential, Size = 764)] internal struct MVisManager { }
[StructLayout(LayoutKind.Sequential, Size = 56)] internal struct MVisCamera { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct MVisObject { }
internal struct MVisType { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct MSemaphore { }

// Audio
[StructLayout(LayoutKind.Sequential, Size = 672)] internal struct MSFMLAudioManager { }
/// <summary>
/// A jukebox record starts with its uint id. Creation sets the int at +36 to -1 and the float at
/// +68 to 1.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 80)] internal struct MSFMLAudioManagerJukebox { }
/// <summary>
/// A music record holds its float volume at +8. It is 64 bytes, the same size as sf.Music, and the
/// sound record is 32 bytes, the same size as sf.Sound.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 64)] internal struct MSFMLAudioManagerMusic { }
[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct MSFMLAudioManagerSound { }
[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct MSFMLAudioManagerSoundBuffer { }
// The game's jukebox: its audio manager at +0 and its jukebox id in that manager at +4.
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct Jukebox { }

// GCHandle roots, 4 bytes each
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct MainMenuRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct WindowsLogoRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct LogoRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct LevelNumberRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct MenuRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct TitleLogoRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct StartLogoRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct SystemLogoRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct LevelListMenuRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct PauseRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct QuickItemsRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ScoreRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ArrowLeftRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ArrowRightRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct BallNearbyRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct GameOverRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct MessageRoot { }

namespace std
{
    /// <summary>
    /// The std types are only sizes for containers that native code owns. Managed code does not
    /// walk them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct basic_string { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct exception { }
    internal struct _Container_base0 { }
    internal struct _Nonscalar_ptr_iterator_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct gb { }
    internal struct map { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct tree { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct tree_iterator { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct vector { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct vector_iterator { }
    internal struct tree_value { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct gu { }
    internal struct set { internal struct _Node { } }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct pvector { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct Entry { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ListQueue { }
    internal struct PointerAllocator { }
    internal struct ValueNode { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct ValueStack { }
}

namespace sf
{
    /// <summary>
    /// Stopped, Paused and Playing take the values 0, 1 and 2, and the Music and Sound sizes here
    /// match the audio manager's records.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct SoundSource { internal enum Status { Stopped, Paused, Playing } }
    [StructLayout(LayoutKind.Sequential, Size = 64)] internal struct SoundStream { }
    [StructLayout(LayoutKind.Sequential, Size = 64)] internal struct Music { }
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct Sound { }
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct SoundBuffer { }
}

namespace Ogre
{
    /// <summary>
    /// PolygonMode starts at 1, so a zero value is not a valid mode.
    /// </summary>
    internal enum PolygonMode { PM_POINTS = 1, PM_WIREFRAME = 2, PM_SOLID = 3 }
    internal enum FogMode { FOG_NONE, FOG_EXP, FOG_EXP2, FOG_LINEAR }
    internal struct Light { internal enum LightTypes { LT_POINT, LT_DIRECTIONAL, LT_SPOTLIGHT } }
    /// <summary>
    /// Ogre.Vector3 is a separate type from the global Vector3 with the same 12-byte layout.
    /// Passing one as the other needs a field copy or a pointer cast.
    /// </summary>
    internal struct Vector3 { internal float x, y, z; }
    /// <summary>
    /// w comes first in the quaternion, so it occupies the same position as MQuaternion's scalar.
    /// </summary>
    internal struct Quaternion { internal float w, x, y, z; }
    internal struct ColourValue { internal float r, g, b, a; }
    internal struct Radian { internal float value; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct Ray { }
    internal struct Root { }
    internal struct Camera { }
    internal struct Billboard { }
    internal struct BillboardSet { }
    internal struct ConfigFile { }
    internal struct MovableObject { }
    internal struct Overlay { }
    internal struct OverlayContainer { }
    internal struct OverlayElement { }
    internal struct OverlayManager { }
    internal struct ParticleSystem { }
    internal struct RenderSystem { }
    internal struct RenderWindow { }
    internal struct ResourceGroupManager { }
    internal struct SceneManager { }
    internal struct SceneNode { }
    internal struct TextureManager { }
    internal struct Viewport { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct gs { }
    internal struct SectionIterator { }
}

namespace CrtImplementationDetails
{
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct LanguageSupport { }
    /// <summary>
    /// The states run 0, 1 and 2 in this order.
    /// </summary>
    internal static class Progress { internal enum State { Uninitialized, Started, Initialized } }
}
