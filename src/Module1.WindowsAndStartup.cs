/*
 * Gathers the low-level helpers a mixed-mode game module reaches through raw pointers and fixed
 * byte offsets. They cover iterator accessors for three bucketed maps, grow-and-shrink bookkeeping
 * for tables, setup of a Newton physics world and its collision callbacks, and the show, hide and
 * pause logic of a Win32 region window that hosts WPF overlays. Other helpers are GCHandle
 * wrappers that tie each WPF window object to a native root slot, and the C++ runtime's module
 * startup and teardown path. Each iterator accessor reads the current position and, if it is out
 * of range, advances once with IteratorNext before falling back to a fixed address inside the map.
 * Startup runs through LanguageSupportInitialize, which counts the domain in domainCount before
 * InitializeModule, while OnDomainUnload and Cleanup decrement it so that only the last user runs
 * UninitializeModule.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows;
using WalkoverMan;

internal unsafe partial class Module1 {
    /// <summary>
    /// Returns a pointer to the key of the entry the iterator points at. The iterator holds a
    /// bucket index at +0 and an entry index at +4. The map keeps its bucket array pointer at +8
    /// and its bucket count at +12. Each bucket is 24 bytes, with its entry array pointer at +4 and
    /// its entry count at +8, and each entry is 16 bytes with the key first. For bucket 2, entry 3,
    /// the bucket is at base + 48 and the key is at entries + 48.
    /// </summary>
    internal static ulong* JobMapIteratorKey(JobMap* map, JobMap.Iterator* iterator) {
        uint bucketIndex = (uint)(*(int*)iterator);
        uint retryEntryIndex;
        JobBucket* retryBucket;
        JobBucket* bucket;
        uint entryIndex;
        // Both indices are compared as unsigned, so a negative stored value counts as out of range
        // and is never used to index backwards.
        if (bucketIndex < (uint)(*(int*)((nint)map + 12))) {
            // Pointers are rebuilt from 32-bit ints, so the bucket array pointer at map+8 and the
            // entry array pointer at bucket+4 each occupy 4 bytes.
            bucket = (JobBucket*)((int)(bucketIndex * 24u) + *(int*)((nint)map + 8));
            entryIndex = (uint)(*(int*)((nint)iterator + 4));
            if (entryIndex < (uint)(*(int*)((nint)bucket + 8))) {
                return (ulong*)((int)(entryIndex * 16u) + *(int*)((nint)bucket + 4));
            }
        }
        // When the position is out of range, IteratorNext is called with the iterator, and the
        // position is read and checked once more.
        IteratorNext(map, iterator);
        bucketIndex = (uint)(*(int*)iterator);
        if (bucketIndex < (uint)(*(int*)((nint)map + 12))) {
            retryBucket = (JobBucket*)((int)(bucketIndex * 24u) + *(int*)((nint)map + 8));
            retryEntryIndex = (uint)(*(int*)((nint)iterator + 4));
            if (retryEntryIndex < (uint)(*(int*)((nint)retryBucket + 8))) {
                return (ulong*)((int)(retryEntryIndex * 16u) + *(int*)((nint)retryBucket + 4));
            }
        }
        // If the position is still out of range after advancing, the address map+32 is returned in
        // place of an entry, so callers get a fixed location inside the map instead of null.
        return (ulong*)((nint)map + 32);
    }

    /// <summary>
    /// Performs the same walk as JobMapIteratorKey but returns the address of the value half of the
    /// 16-byte entry, 8 bytes past the key. Entry 3 of a bucket yields entries + 48 + 8 = entries +
    /// 56.
    /// </summary>
    internal static MAsyncJob** JobMapIteratorValue(JobMap* map, JobMap.Iterator* iterator) {
        uint bucketIndex = (uint)(*(int*)iterator);
        uint retryEntryIndex;
        JobBucket* retryBucket;
        JobBucket* bucket;
        uint entryIndex;
        if (bucketIndex < (uint)(*(int*)((nint)map + 12))) {
            bucket = (JobBucket*)((int)(bucketIndex * 24u) + *(int*)((nint)map + 8));
            entryIndex = (uint)(*(int*)((nint)iterator + 4));
            if (entryIndex < (uint)(*(int*)((nint)bucket + 8))) {
                return (MAsyncJob**)(*(int*)((nint)bucket + 4) + (int)(entryIndex * 16u) + 8);
            }
        }
        IteratorNext(map, iterator);
        bucketIndex = (uint)(*(int*)iterator);
        if (bucketIndex < (uint)(*(int*)((nint)map + 12))) {
            retryBucket = (JobBucket*)((int)(bucketIndex * 24u) + *(int*)((nint)map + 8));
            retryEntryIndex = (uint)(*(int*)((nint)iterator + 4));
            if (retryEntryIndex < (uint)(*(int*)((nint)retryBucket + 8))) {
                return (MAsyncJob**)(*(int*)((nint)retryBucket + 4) + (int)(retryEntryIndex * 16u) + 8);
            }
        }
        // The fallback for values is map+24, eight bytes below the key fallback at map+32.
        return (MAsyncJob**)((nint)map + 24);
    }

    /// <summary>
    /// Reads the single byte at +64 of the time structure, and any nonzero value counts as set.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TimeLocalUtcIsSet(MTimeLocalUTC* time) {
        return *(byte*)((nint)time + 64) != 0;
    }

    /// <summary>
    /// Returns the node pointer unchanged and does not read the node.
    /// </summary>
    internal static JobMap.MHashNode* JobMapNodeSelf(JobMap.MHashNode* node) {
        return node;
    }

    /// <summary>
    /// This is the window procedure for the region window. Only message 6 is handled here, and
    /// every other message goes to DefWindowProcW, whose result is returned. Message 6 returns 0
    /// whether or not the pause window was activated.
    /// </summary>
    internal static int WndProc(HWND__* hwnd, uint msg, uint wParam, int lParam) {
        if (msg != 6u) {
            return DefWindowProcW(hwnd, msg, wParam, lParam);
        }
        // The byte at +92 is the one WindowRegionWalkoverShowPause sets to 1. Until that has
        // happened, message 6 does nothing but return 0.
        if (*(byte*)((nint)windowregionwalkover + 92) != 0) {
            ActivatePause(windowregionwalkover);
        }
        return 0;
    }

    /// <summary>
    /// Kept apart from WndProc, so that WndProc compiles where WPF is absent.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static void ActivatePause(WindowRegionWalkover* window) {
        ((System.Windows.Window)PauseRootMember((PauseRoot*)((nint)window + 88))).Activate();
    }

    /// <summary>
    /// This is the contact callback for the terrain–units pair, and it forwards every argument
    /// unchanged. The four contact callbacks below do the same, so all five pairs share
    /// NewtonContactProcessCallbackSetUnitJumpAllowed.
    /// </summary>
    internal static void NewtonContactsProcessCallbackTerrainUnits(NewtonJoint* contact, float timestep, int threadIndex) {
        NewtonContactProcessCallbackSetUnitJumpAllowed(contact, timestep, threadIndex);
    }

    internal static void NewtonContactsProcessCallbackTreesUnits(NewtonJoint* contact, float timestep, int threadIndex) {
        NewtonContactProcessCallbackSetUnitJumpAllowed(contact, timestep, threadIndex);
    }

    internal static void NewtonContactsProcessCallbackUnitsUnits(NewtonJoint* contact, float timestep, int threadIndex) {
        NewtonContactProcessCallbackSetUnitJumpAllowed(contact, timestep, threadIndex);
    }

    internal static void NewtonContactsProcessCallbackUnitsBuildings(NewtonJoint* contact, float timestep, int threadIndex) {
        NewtonContactProcessCallbackSetUnitJumpAllowed(contact, timestep, threadIndex);
    }

    internal static void NewtonContactsProcessCallbackUnitsHeros(NewtonJoint* contact, float timestep, int threadIndex) {
        NewtonContactProcessCallbackSetUnitJumpAllowed(contact, timestep, threadIndex);
    }

    /// <summary>
    /// Returns 1 for every overlap without reading the material, the bodies or the thread index, so
    /// no terrain–units pair is filtered out at this stage.
    /// </summary>
    internal static int NewtonOnAABBOverlapCallbackTerrainUnits(NewtonMaterial* material, NewtonBody* body0, NewtonBody* body1, int threadIndex) {
        return 1;
    }

    /// <summary>
    /// The HWND is at +84 of the window structure. The window is shown with ShowWindow command 5
    /// first, and only then is mainloopsleep cleared.
    /// </summary>
    internal static void WindowRegionWalkoverShow(WindowRegionWalkover* window) {
        ShowWindow(*(HWND__**)((nint)window + 84), 5);
        mainloopsleep = false;
    }

    /// <summary>
    /// The order is the reverse of WindowRegionWalkoverShow: mainloopsleep is set before the window
    /// is hidden with command 0.
    /// </summary>
    internal static void WindowRegionWalkoverHide(WindowRegionWalkover* window) {
        mainloopsleep = true;
        ShowWindow(*(HWND__**)((nint)window + 84), 0);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool WindowRegionWalkoverIsVisible(WindowRegionWalkover* window) {
        // IsWindowVisible returns an int, and any nonzero result becomes true.
        return IsWindowVisible(*(HWND__**)((nint)window + 84)) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool WindowRegionWalkoverCanShow(WindowRegionWalkover* window) {
        // Always returns true, and the window argument is not read.
        return true;
    }

    /// <summary>
    /// Shows the WPF pause window whose handle sits at +88, makes the cursor visible with
    /// ShowCursor(1) and lifts any cursor clip by passing null to ClipCursor. The byte at +92 is
    /// then set to 1, which WndProc checks before reactivating the pause window.
    /// </summary>
    internal static void WindowRegionWalkoverShowPause(WindowRegionWalkover* window) {
        ((System.Windows.Window)PauseRootMember((PauseRoot*)((nint)window + 88))).Show();
        ShowCursor(1);
        ClipCursor(null);
        *(sbyte*)((nint)window + 92) = 1;
    }

    /// <summary>
    /// The quick-items window's handle is at +96 of the region window. QuickItemsRootMember is
    /// called again for each slot, so each of the ten assignments resolves the window through that
    /// handle.
    /// </summary>
    internal static void WindowRegionWalkoverLoadQuickItemImages(WindowRegionWalkover* window) {
        QuickItemsRoot* quickItems = (QuickItemsRoot*)((nint)window + 96);
        // Each of Image0 through Image9 gets its own BitmapImage, although all ten load the same
        // shoot.png.
        QuickItemsRootMember(quickItems).Image0.Source = LoadShootImage();
        QuickItemsRootMember(quickItems).Image1.Source = LoadShootImage();
        QuickItemsRootMember(quickItems).Image2.Source = LoadShootImage();
        QuickItemsRootMember(quickItems).Image3.Source = LoadShootImage();
        QuickItemsRootMember(quickItems).Image4.Source = LoadShootImage();
        QuickItemsRootMember(quickItems).Image5.Source = LoadShootImage();
        QuickItemsRootMember(quickItems).Image6.Source = LoadShootImage();
        QuickItemsRootMember(quickItems).Image7.Source = LoadShootImage();
        QuickItemsRootMember(quickItems).Image8.Source = LoadShootImage();
        QuickItemsRootMember(quickItems).Image9.Source = LoadShootImage();
    }

    /// <summary>
    /// Builds one BitmapImage from a relative URI. The UriSource and CacheOption setters must fall
    /// between BeginInit and EndInit, because the image is fixed at EndInit.
    /// </summary>
    private static System.Windows.Media.Imaging.BitmapImage LoadShootImage() {
        System.Windows.Media.Imaging.BitmapImage image = new System.Windows.Media.Imaging.BitmapImage();
        image.BeginInit();
        image.UriSource = new System.Uri("../art/items/shoot.png", System.UriKind.Relative);
        // With OnLoad, the whole image is read into memory when EndInit runs, so the finished
        // image does not depend on the file afterwards.
        image.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
        image.EndInit();
        return image;
    }

    /// <summary>
    /// Reads the first int of root as a GCHandle value and replaces that handle's target with
    /// value, leaving the handle itself in place. The slot must already hold an allocated handle,
    /// such as one MessageRootConstruct stores, because casting an IntPtr of 0 to GCHandle throws.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static PauseRoot* PauseRootSet(PauseRoot* root, WalkoverMan.WindowPause value) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        gcHandle.Target = value;
        return root;
    }

    /// <summary>
    /// PauseRootValue and PauseRootMember do the same thing: each returns the handle's current
    /// target cast to WindowPause. A null target comes back as null, and a target of another type
    /// makes the cast throw InvalidCastException.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static WalkoverMan.WindowPause PauseRootValue(PauseRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (WalkoverMan.WindowPause)gcHandle.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static WalkoverMan.WindowPause PauseRootMember(PauseRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (WalkoverMan.WindowPause)gcHandle.Target;
    }

    /// <summary>
    /// This is the same Set, Value and Member trio for WindowQuickItems, the window whose handle
    /// WindowRegionWalkoverLoadQuickItemImages finds at +96 of the region window.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static QuickItemsRoot* QuickItemsRootSet(QuickItemsRoot* root, WalkoverMan.WindowQuickItems value) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        gcHandle.Target = value;
        return root;
    }

    [System.Security.SecuritySafeCritical]
    internal static WalkoverMan.WindowQuickItems QuickItemsRootValue(QuickItemsRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (WalkoverMan.WindowQuickItems)gcHandle.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static WalkoverMan.WindowQuickItems QuickItemsRootMember(QuickItemsRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (WalkoverMan.WindowQuickItems)gcHandle.Target;
    }

    /// <summary>
    /// This is the same handle trio for WindowScore, where Set swaps the target and Value and
    /// Member both read it back.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static ScoreRoot* ScoreRootSet(ScoreRoot* root, WalkoverMan.WindowScore value) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        gcHandle.Target = value;
        return root;
    }

    [System.Security.SecuritySafeCritical]
    internal static WalkoverMan.WindowScore ScoreRootValue(ScoreRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (WalkoverMan.WindowScore)gcHandle.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static WalkoverMan.WindowScore ScoreRootMember(ScoreRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (WalkoverMan.WindowScore)gcHandle.Target;
    }

    /// <summary>
    /// This is the same handle trio for WindowArrowLeft.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static ArrowLeftRoot* ArrowLeftRootSet(ArrowLeftRoot* root, WalkoverMan.WindowArrowLeft value) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        gcHandle.Target = value;
        return root;
    }

    [System.Security.SecuritySafeCritical]
    internal static WalkoverMan.WindowArrowLeft ArrowLeftRootValue(ArrowLeftRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (WalkoverMan.WindowArrowLeft)gcHandle.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static WalkoverMan.WindowArrowLeft ArrowLeftRootMember(ArrowLeftRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (WalkoverMan.WindowArrowLeft)gcHandle.Target;
    }

    /// <summary>
    /// This is the same handle trio for WindowArrowRight.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static ArrowRightRoot* ArrowRightRootSet(ArrowRightRoot* root, WalkoverMan.WindowArrowRight value) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        gcHandle.Target = value;
        return root;
    }

    [System.Security.SecuritySafeCritical]
    internal static WalkoverMan.WindowArrowRight ArrowRightRootValue(ArrowRightRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (WalkoverMan.WindowArrowRight)gcHandle.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static WalkoverMan.WindowArrowRight ArrowRightRootMember(ArrowRightRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (WalkoverMan.WindowArrowRight)gcHandle.Target;
    }

    /// <summary>
    /// This is the same handle trio for WindowBallNearby.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static BallNearbyRoot* BallNearbyRootSet(BallNearbyRoot* root, WalkoverMan.WindowBallNearby value) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        gcHandle.Target = value;
        return root;
    }

    [System.Security.SecuritySafeCritical]
    internal static WalkoverMan.WindowBallNearby BallNearbyRootValue(BallNearbyRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (WalkoverMan.WindowBallNearby)gcHandle.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static WalkoverMan.WindowBallNearby BallNearbyRootMember(BallNearbyRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (WalkoverMan.WindowBallNearby)gcHandle.Target;
    }

    /// <summary>
    /// This is the same handle trio for WindowGameOver, and it has the same requirement that the
    /// root's first int already hold an allocated handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static GameOverRoot* GameOverRootSet(GameOverRoot* root, WalkoverMan.WindowGameOver value) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        gcHandle.Target = value;
        return root;
    }

    [System.Security.SecuritySafeCritical]
    internal static WalkoverMan.WindowGameOver GameOverRootValue(GameOverRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (WalkoverMan.WindowGameOver)gcHandle.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static WalkoverMan.WindowGameOver GameOverRootMember(GameOverRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (WalkoverMan.WindowGameOver)gcHandle.Target;
    }

    /// <summary>
    /// Copies six floats from worldbb into the first 24 bytes of physics. PhysicsWorldCreate later
    /// passes +0 and +12 to NewtonSetWorldSize as the minimum and maximum corners, so worldbb is
    /// read as min x, y, z followed by max x, y, z. The method returns 0 on every path.
    /// </summary>
    internal static int PhysicsWorldInitialize(PhysicsWorld* physics, float* worldbb) {
        *(float*)physics = *worldbb;
        *(float*)((nint)physics + 4) = *(float*)((nint)worldbb + 4);
        *(float*)((nint)physics + 8) = *(float*)((nint)worldbb + 8);
        *(float*)((nint)physics + 12) = *(float*)((nint)worldbb + 12);
        *(float*)((nint)physics + 16) = *(float*)((nint)worldbb + 16);
        *(float*)((nint)physics + 20) = *(float*)((nint)worldbb + 20);
        // The bounds must be copied before this call, because PhysicsWorldCreate reads them from
        // the start of physics.
        PhysicsWorldCreate(physics);
        return 0;
    }

    /// <summary>
    /// Bookkeeping for one insert. The count is at +8, the capacity at +12, a counter at +16 and
    /// its limit at +20. When the count has reached the capacity, Resize receives double the
    /// capacity and the counter restarts, so count 8 with capacity 8 passes 16. A capacity of 0
    /// passes 0.
    /// </summary>
    internal static void TableNoteInsert(JobBucket* table) {
        uint halfCapacity;
        uint capacity = (uint)(*(int*)((nint)table + 12));
        if ((uint)(*(int*)((nint)table + 8)) >= capacity) {
            Resize(table, capacity << 1);
            *(int*)((nint)table + 16) = 0;
        }
        *(int*)((nint)table + 8) = *(int*)((nint)table + 8) + 1;
        // The capacity is read again because Resize may have changed it, and the half is taken from
        // the current value.
        halfCapacity = (uint)(*(int*)((nint)table + 12) >>> 1);
        if (halfCapacity > 0u) {
            // Once the counter equals its limit, Resize receives half the capacity and the counter
            // restarts. With capacity 16 it is passed 8.
            if (*(int*)((nint)table + 16) == *(int*)((nint)table + 20)) {
                Resize(table, halfCapacity);
                *(int*)((nint)table + 16) = 0;
            }
            // The counter advances only while the count stays below half the current capacity, so
            // it counts inserts since the last Resize that left the table under half full. With
            // capacity 16 and count 5, 5 < 8 and the counter rises by one. The limit check comes
            // before this increment, so the shrink happens on the insert after the counter reaches
            // its limit.
            if ((uint)(*(int*)((nint)table + 8)) < (uint)(*(int*)((nint)table + 12) >>> 1)) {
                *(int*)((nint)table + 16) = *(int*)((nint)table + 16) + 1;
            }
        }
    }

    /// <summary>
    /// This walk uses the ObjectArray layout: the bucket array pointer is at +4, the bucket count
    /// is at +8, buckets are 24 bytes, and entries are 8 bytes with the 4-byte key first. Entry 3
    /// of a bucket starts at entries + 24.
    /// </summary>
    internal static uint* IdMapIteratorKey(ObjectArray* map, ObjectArray.Iterator* iterator) {
        uint bucketIndex = (uint)(*(int*)iterator);
        uint retryEntryIndex;
        ObjectBucket* retryBucket;
        ObjectBucket* bucket;
        uint entryIndex;
        if (bucketIndex < (uint)(*(int*)((nint)map + 8))) {
            bucket = (ObjectBucket*)((int)(bucketIndex * 24u) + *(int*)((nint)map + 4));
            entryIndex = (uint)(*(int*)((nint)iterator + 4));
            if (entryIndex < (uint)(*(int*)((nint)bucket + 8))) {
                return (uint*)((int)(entryIndex * 8u) + *(int*)((nint)bucket + 4));
            }
        }
        IteratorNext(map, iterator);
        bucketIndex = (uint)(*(int*)iterator);
        if (bucketIndex < (uint)(*(int*)((nint)map + 8))) {
            retryBucket = (ObjectBucket*)((int)(bucketIndex * 24u) + *(int*)((nint)map + 4));
            retryEntryIndex = (uint)(*(int*)((nint)iterator + 4));
            if (retryEntryIndex < (uint)(*(int*)((nint)retryBucket + 8))) {
                return (uint*)((int)(retryEntryIndex * 8u) + *(int*)((nint)retryBucket + 4));
            }
        }
        // When the position is still out of range after IteratorNext, the fixed address map+24 is
        // returned.
        return (uint*)((nint)map + 24);
    }

    internal static void PhysicsWorldCreate(PhysicsWorld* physics) {
        // The world is stored at +24 before any setting is applied, and every later call reads it
        // back from there.
        NewtonWorld* world = NewtonCreate();
        *(NewtonWorld**)((nint)physics + 24) = world;
        // The world is configured with one thread, platform architecture 0, no multithreaded
        // solver on a single island, and solver and friction model 1.
        NewtonSetThreadsCount(world, 1);
        NewtonSetPlatformArchitecture(*(NewtonWorld**)((nint)physics + 24), 0);
        NewtonSetMultiThreadSolverOnSingleIsland(*(NewtonWorld**)((nint)physics + 24), 0);
        NewtonSetSolverModel(*(NewtonWorld**)((nint)physics + 24), 1);
        NewtonSetFrictionModel(*(NewtonWorld**)((nint)physics + 24), 1);
        // The world size comes from the bounds that PhysicsWorldInitialize copied to +0 and +12.
        NewtonSetWorldSize(*(NewtonWorld**)((nint)physics + 24), (float*)physics, (float*)((nint)physics + 12));
        // The physics structure is attached as the world's user data, so code that holds only the
        // NewtonWorld can reach it.
        NewtonWorldSetUserData(*(NewtonWorld**)((nint)physics + 24), physics);
        *(int*)((nint)physics + 28) = NewtonMaterialCreateGroupID(*(NewtonWorld**)((nint)physics + 24));
        *(int*)((nint)physics + 32) = NewtonMaterialCreateGroupID(*(NewtonWorld**)((nint)physics + 24));
        // Two material groups are created and stored at +28 and +32. The pair gets the
        // terrain–units callbacks below.
        int firstGroup = *(int*)((nint)physics + 28);
        // Each group is made non-collidable with itself (0) while the two groups collide with each
        // other (1), so contacts arise only between a body of one group and a body of the other.
        NewtonMaterialSetDefaultCollidable(*(NewtonWorld**)((nint)physics + 24), firstGroup, firstGroup, 0);
        int secondGroup = *(int*)((nint)physics + 32);
        NewtonMaterialSetDefaultCollidable(*(NewtonWorld**)((nint)physics + 24), secondGroup, secondGroup, 0);
        NewtonMaterialSetDefaultCollidable(*(NewtonWorld**)((nint)physics + 24), *(int*)((nint)physics + 28), *(int*)((nint)physics + 32), 1);
        // The callbacks are registered for both orderings, (+28, +32) and (+32, +28), each time
        // with the physics structure as user data, so the same handlers are set for either order
        // of the two groups.
        NewtonMaterialSetCollisionCallback(*(NewtonWorld**)((nint)physics + 24), *(int*)((nint)physics + 28), *(int*)((nint)physics + 32), physics, aabbOverlapTerrainUnitsCallback, contactsProcessTerrainUnitsCallback);
        NewtonMaterialSetCollisionCallback(*(NewtonWorld**)((nint)physics + 24), *(int*)((nint)physics + 32), *(int*)((nint)physics + 28), physics, aabbOverlapTerrainUnitsCallback, contactsProcessTerrainUnitsCallback);
    }

    /// <summary>
    /// Like the terrain–units overlap callback, this one accepts every pair by returning 1.
    /// </summary>
    internal static int NewtonOnAABBOverlapCallbackDefault(NewtonMaterial* material, NewtonBody* body0, NewtonBody* body1, int threadIndex) {
        return 1;
    }

    /// <summary>
    /// This takes a HashArray rather than the ObjectArray of IdMapIteratorKey but reads the same
    /// offsets. The value is the second 4 bytes of each 8-byte entry, so entry 3 is at entries + 24
    /// + 4 = entries + 28. The fallback is map+20.
    /// </summary>
    internal static int* IdMapIteratorValue(HashArray* map, HashArray.Iterator* iterator) {
        uint bucketIndex = (uint)(*(int*)iterator);
        uint retryEntryIndex;
        HashBucket* retryBucket;
        HashBucket* bucket;
        uint entryIndex;
        if (bucketIndex < (uint)(*(int*)((nint)map + 8))) {
            bucket = (HashBucket*)((int)(bucketIndex * 24u) + *(int*)((nint)map + 4));
            entryIndex = (uint)(*(int*)((nint)iterator + 4));
            if (entryIndex < (uint)(*(int*)((nint)bucket + 8))) {
                return (int*)((int)(entryIndex * 8u) + *(int*)((nint)bucket + 4) + 4);
            }
        }
        IteratorNext(map, iterator);
        bucketIndex = (uint)(*(int*)iterator);
        if (bucketIndex < (uint)(*(int*)((nint)map + 8))) {
            retryBucket = (HashBucket*)((int)(bucketIndex * 24u) + *(int*)((nint)map + 4));
            retryEntryIndex = (uint)(*(int*)((nint)iterator + 4));
            if (retryEntryIndex < (uint)(*(int*)((nint)retryBucket + 8))) {
                return (int*)((int)(retryEntryIndex * 8u) + *(int*)((nint)retryBucket + 4) + 4);
            }
        }
        return (int*)((nint)map + 20);
    }

    /// <summary>
    /// Same bookkeeping as TableNoteInsert, applied to a hash bucket.
    /// </summary>
    internal static void BucketNoteInsert(HashBucket* bucket) {
        uint halfCapacity;
        uint capacity = (uint)(*(int*)((nint)bucket + 12));
        if ((uint)(*(int*)((nint)bucket + 8)) >= capacity) {
            Resize(bucket, capacity << 1);
            *(int*)((nint)bucket + 16) = 0;
        }
        *(int*)((nint)bucket + 8) = *(int*)((nint)bucket + 8) + 1;
        halfCapacity = (uint)(*(int*)((nint)bucket + 12) >>> 1);
        if (halfCapacity > 0u) {
            if (*(int*)((nint)bucket + 16) == *(int*)((nint)bucket + 20)) {
                Resize(bucket, halfCapacity);
                *(int*)((nint)bucket + 16) = 0;
            }
            if ((uint)(*(int*)((nint)bucket + 8)) < (uint)(*(int*)((nint)bucket + 12) >>> 1)) {
                *(int*)((nint)bucket + 16) = *(int*)((nint)bucket + 16) + 1;
            }
        }
    }

    /// <summary>
    /// Flips the flag at +760 and passes the matching Ogre polygon mode to CameraSetPolygonMode
    /// along with the value at +68.
    /// </summary>
    internal static void VisManagerToggleWireframe(MVisManager* manager) {
        // The new flag is 1 when the old byte was 0 and 0 for any nonzero old value, so a stored 2
        // also toggles to 0.
        byte wireframe = (byte)(*(byte*)((nint)manager + 760) == 0 ? 1 : 0);
        *(byte*)((nint)manager + 760) = wireframe;
        if (wireframe != 0) {
            CameraSetPolygonMode((Ogre.Camera*)(*(int*)((nint)manager + 68)), Ogre.PolygonMode.PM_WIREFRAME);
        }
        else {
            CameraSetPolygonMode((Ogre.Camera*)(*(int*)((nint)manager + 68)), Ogre.PolygonMode.PM_SOLID);
        }
    }

    /// <summary>
    /// Enters the critical section only when the byte at +32 is nonzero, and the section sits 4
    /// bytes into the object whose address is stored at +36. Both paths return 0, so the result
    /// does not say whether locking happened.
    /// </summary>
    internal static uint VisManagerLock(MVisManager* manager) {
        if (*(byte*)((nint)manager + 32) != 0) {
            EnterCriticalSection((_RTL_CRITICAL_SECTION*)(*(int*)((nint)manager + 36) + 4));
            return 0u;
        }
        return 0u;
    }

    /// <summary>
    /// Checks the same byte at +32 as VisManagerLock, so that byte must not change between a lock
    /// and its unlock. Otherwise a section is left entered, or left without having been entered.
    /// </summary>
    internal static uint VisManagerUnlock(MVisManager* manager) {
        if (*(byte*)((nint)manager + 32) != 0) {
            LeaveCriticalSection((_RTL_CRITICAL_SECTION*)(*(int*)((nint)manager + 36) + 4));
            return 0u;
        }
        return 0u;
    }

    /// <summary>
    /// Returns true when __native_dllmain_reason is uint.MaxValue, or when __native_vcclrit_reason
    /// is anything but uint.MaxValue. Otherwise it returns false only while __native_dllmain_reason
    /// is 0 or 1, the DllMain reason codes for process detach and attach.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSafeForManagedCode() {
        if (__native_dllmain_reason == uint.MaxValue) {
            return true;
        }
        if (__native_vcclrit_reason != uint.MaxValue) {
            return true;
        }
        return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }

    /// <summary>
    /// Keeps both the exception that stopped loading and the one raised while cleaning up. Cleanup
    /// passes null as the nested exception when the caught object is not a System.Exception.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException) {
        throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    /// <summary>
    /// Both overloads throw every time, so a call to either never returns normally.
    /// </summary>
    internal static void ThrowModuleLoadException(string errorMessage) {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, System.Exception innerException) {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Adds handler to the list that _ModuleUninitializer runs, which is how
    /// InitializeUninitializer registers OnDomainUnload.
    /// </summary>
    internal static void RegisterModuleUninitializer(System.EventHandler handler) {
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Builds a System.Guid from the native layout: a 4-byte field at +0, two 2-byte fields at +4
    /// and +6, then eight single bytes at +8 through +15, in that order.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static System.Guid FromGuid(_GUID* guid) {
        System.Guid result = new System.Guid((uint)(*(int*)guid), *(ushort*)((nint)guid + 4), *(ushort*)((nint)guid + 6), *(byte*)((nint)guid + 8), *(byte*)((nint)guid + 9), *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11), *(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13), *(byte*)((nint)guid + 14), *(byte*)((nint)guid + 15));
        return result;
    }

    /// <summary>
    /// Ignores cookie and returns 0 every time.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static int DoNothing(void* cookie) {
        System.GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True when InDefaultDomain() holds and defaultDomainInitialized is false, or when
    /// InOtherDomain() holds, nativeInitialized is false and native startup is still uninitialized.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization() {
        // The first branch covers the default domain. The second applies elsewhere and needs all
        // three of its conditions, so a domain that has already started native startup is not
        // initialized again.
        return (InDefaultDomain() && !defaultDomainInitialized) || (InOtherDomain() && !nativeInitialized && __native_startup_state == __enative_startup_state.__uninitialized);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsUninitialization() {
        // Returns defaultDomainNeedsUninitialize without change.
        return defaultDomainNeedsUninitialize;
    }

    /// <summary>
    /// With moduleInitialized at 0, OnDomainUnload skips its whole body.
    /// </summary>
    internal static void ResetInitializedFlag() {
        moduleInitialized = 0;
    }

    internal static void ResetUninitializedFlag() {
        moduleUninitialized = 0;
    }

    internal static void ResetDefaultDomainFlag() {
        isDefaultDomain = false;
    }

    /// <summary>
    /// Each of the four progress states has its own reset, and each sets only its own field to
    /// Uninitialized.
    /// </summary>
    internal static void ResetFirstProgressState() {
        firstProgressState = CrtImplementationDetails.Progress.State.Uninitialized;
    }

    internal static void ResetSecondProgressState() {
        secondProgressState = CrtImplementationDetails.Progress.State.Uninitialized;
    }

    internal static void ResetThirdProgressState() {
        thirdProgressState = CrtImplementationDetails.Progress.State.Uninitialized;
    }

    internal static void ResetFourthProgressState() {
        fourthProgressState = CrtImplementationDetails.Progress.State.Uninitialized;
    }

    [System.Security.SecurityCritical]
    internal static void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* support) {
        // The failure message is stored before the work starts. If InitializeDefaultDomain throws,
        // a handler that reads MessageRootValue on support, as LanguageSupportInitialize does,
        // gets this text instead of the generic one.
        MessageRootSet((MessageRoot*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeDefaultDomain();
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static void InitializeUninitializer(CrtImplementationDetails.LanguageSupport* support) {
        // The same pattern applies here: the message is stored first, then OnDomainUnload is
        // registered as an unload handler.
        MessageRootSet((MessageRoot*)support, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new System.EventHandler(OnDomainUnload));
    }

    [System.Security.SecurityCritical]
    internal static void RunAppExitCallback() {
        // Cleanup and OnDomainUnload both call this before checking whether they were the last
        // user, so it runs on each counted exit.
        _app_exit_callback();
    }

    /// <summary>
    /// Runs _exit_callback first, then _cexit only when cRuntimeStarted is set. Resetting the
    /// startup state to uninitialized and clearing nativeInitialized restores two of the conditions
    /// NeedsInitialization checks. Always returns 0.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static int UninitializeDefaultDomain(void* cookie) {
        _exit_callback();
        defaultDomainInitialized = false;
        // Clearing cRuntimeStarted after _cexit means a second call does not reach _cexit again.
        if (cRuntimeStarted) {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            cRuntimeStarted = false;
        }
        nativeInitialized = false;
        return 0;
    }

    /// <summary>
    /// Interlocked.Exchange on moduleUninitialized lets this body run at most once, even if several
    /// unload events arrive, and never while moduleInitialized is 0. ResetUninitializedFlag clears
    /// moduleUninitialized so it can run again.
    /// </summary>
    [System.Runtime.ConstrainedExecution.PrePrepareMethod]
    [System.Security.SecurityCritical]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static void OnDomainUnload(object source, System.EventArgs arguments) {
        if (moduleInitialized != 0 && System.Threading.Interlocked.Exchange(ref moduleUninitialized, 1) == 0) {
            // With one domain, the count goes from 1 to 0 and lastUser is true. With two, the
            // first unload brings the count to 1 and runs only the exit callback.
            bool lastUser = System.Threading.Interlocked.Decrement(ref domainCount) == 0;
            RunAppExitCallback();
            if (lastUser) {
                UninitializeModule();
            }
        }
    }

    /// <summary>
    /// Undoes the increment made in LanguageSupportInitialize. Only the caller that brings
    /// domainCount to 0 runs UninitializeModule, while RunAppExitCallback runs for every caller.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static void Cleanup(CrtImplementationDetails.LanguageSupport* support, System.Exception innerException) {
        try {
            bool lastUser = System.Threading.Interlocked.Decrement(ref domainCount) == 0;
            RunAppExitCallback();
            if (lastUser) {
                UninitializeModule();
            }
        }
        catch (System.Exception nestedException) {
            ThrowNestedModuleLoadException(innerException, nestedException);
        }
        catch {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [System.Security.SecurityCritical]
    internal static CrtImplementationDetails.LanguageSupport* LanguageSupportConstruct(CrtImplementationDetails.LanguageSupport* support) {
        // Only the MessageRoot at the start of support is constructed here, which gives it the
        // handle that MessageRootSet and MessageRootValue use. LanguageSupportDestruct tears it
        // down.
        MessageRootConstruct((MessageRoot*)support);
        return support;
    }

    [System.Security.SecurityCritical]
    internal static void LanguageSupportDestruct(CrtImplementationDetails.LanguageSupport* support) {
        MessageRootDestruct((MessageRoot*)support);
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static void LanguageSupportInitialize(CrtImplementationDetails.LanguageSupport* support) {
        // counted stays false if MessageRootSet throws, so a failure before the increment goes
        // straight to ThrowModuleLoadException without decrementing domainCount.
        bool counted = false;
        // The constrained region is prepared before the try, so its handlers and finally blocks
        // are prepared ahead of time.
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try {
            MessageRootSet((MessageRoot*)support, "The C++ module failed to load.\n");
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            // The increment sits in the finally of an empty try so that, inside this constrained
            // region, a thread abort cannot land between raising domainCount and setting counted.
            // counted then tells the handlers whether Cleanup has an increment to undo.
            try { } finally {
                    System.Threading.Interlocked.Increment(ref domainCount);
                    counted = true;
                }
            // InitializeModule runs only after the increment, so any exception it throws reaches a
            // handler with counted true, and Cleanup undoes the count.
            InitializeModule(support);
        }
        catch (System.Exception exception) {
            if (counted) {
                Cleanup(support, exception);
            }
            // Every failure path rethrows as a ModuleLoadException whose message comes from
            // MessageRootValue on the same support object, with the caught exception kept as the
            // inner one.
            ThrowModuleLoadException(MessageRootValue((MessageRoot*)support), exception);
        }
        catch {
            if (counted) {
                Cleanup(support, null);
            }
            ThrowModuleLoadException(MessageRootValue((MessageRoot*)support), null);
        }
    }

    /// <summary>
    /// Allocates a GCHandle with a null target and stores its value as an int in the first 4 bytes
    /// of root. This is the slot that the Set, Value and Member helpers later cast back to a
    /// GCHandle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static MessageRoot* MessageRootConstruct(MessageRoot* root) {
        System.IntPtr handle = (nint)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)root = (int)handle.ToPointer();
        return root;
    }
}
