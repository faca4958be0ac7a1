/*
 * Drives the visual manager, window-region and window-procedure code against zeroed unmanaged
 * blocks whose fields are set and read at fixed byte offsets. Manager builds a shown window and
 * four zeroed sub-blocks for a test to use. Tests also set global Module1 statics, so they rely on
 * parallelization being off for the assembly.
 */
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

public unsafe class VisualTests
{
    /// <summary>
    /// Clearing every byte means each pointer and flag the code reads starts as zero or null.
    /// </summary>
    static byte* Zeroed(int size)
    {
        byte* p = (byte*)Marshal.AllocHGlobal(size);
        for (int i = 0; i < size; i++) p[i] = 0;
        return p;
    }

    static HWND__* Window(string title)
    {
        fixed (char* t = title) return Module1.CreateWindowExW(0, null, t, 0, 0, 0, 10, 10, null, null, null, null);
    }

    // A manager on a shown window, with both cameras, an Ogre root and an Ogre camera.
    static MVisManager* Manager()
    {
        byte* m = Zeroed(764);
        HWND__* hwnd = Window("visual");
        Module1.ShowWindow(hwnd, 5);
        *(HWND__**)(m + 12) = hwnd;
        *(byte**)(m + 56) = Zeroed(56);
        *(byte**)(m + 60) = Zeroed(56);
        *(byte**)(m + 64) = Zeroed(4);
        *(byte**)(m + 68) = Zeroed(32);
        return (MVisManager*)m;
    }

    static int Frames(MVisManager* m) => **(int**)((byte*)m + 64);

    [Fact]
    public void FrameRendersOnceOnTheDirectPath()
    {
        MVisManager* m = Manager();
        float* camera = (float*)Client.Module1.VisManagerGetCamera(m);
        camera[2] = 1; camera[3] = 2; camera[4] = 3; camera[5] = 1;
        Module1.UpdateFrame(m, 77);
        Assert.Equal(1, Frames(m));
        float* ogre = *(float**)((byte*)m + 68);
        // Camera indices 2 to 5 must reappear at Ogre camera indices 1 to 4, and the frame value
        // 77 is kept as a ulong at +48.
        Assert.Equal(new[] { 1f, 2f, 3f, 1f }, new[] { ogre[1], ogre[2], ogre[3], ogre[4] });
        Assert.Equal(77ul, *(ulong*)((byte*)m + 48));
    }

    [Fact]
    public void WireframeToggleSetsTheCameraModeAndBack()
    {
        MVisManager* m = Manager();
        int* mode = *(int**)((byte*)m + 68);
        Module1.VisManagerToggleWireframe(m);
        // Each toggle flips the polygon mode int at the start of the +68 block, and the byte at
        // +760 is back to zero after two toggles.
        Assert.Equal((int)Ogre.PolygonMode.PM_WIREFRAME, *mode);
        Module1.VisManagerToggleWireframe(m);
        Assert.Equal((int)Ogre.PolygonMode.PM_SOLID, *mode);
        Assert.Equal(0, *((byte*)m + 760));
    }

    [Fact]
    public void PlacedVisualReadsBackItsPositionUntilReleased()
    {
        MVisManager* m = Manager();
        byte* region = Zeroed(160);
        *(MVisManager**)(region + 152) = m;
        byte* box = Zeroed(104);
        *(long*)(box + 96) = 13;
        *(float*)(box + 20) = 4; *(float*)(box + 24) = 5; *(float*)(box + 28) = 6;
        VisObjectTable* table = (VisObjectTable*)((byte*)m + 72);
        // The global region carries the manager at +152 to place and release, and it is reset
        // afterwards so later tests see no region.
        Module1.windowregionwalkover = (WindowRegionWalkover*)region;
        try
        {
            Client.Module1.CUZBoxPlaceVisual((CUZBox*)box);
            VisObjectTable.Iterator at = default;
            // Placing stores the box's value at +96 as the key, and a visual that copies the three
            // position floats at +20 to +28.
            Assert.Equal(13ul, *Module1.IteratorFirst(table, &at));
            float* place = (float*)*Module1.IteratorSecond(table, &at);
            Assert.Equal(new[] { 4f, 5f, 6f }, new[] { place[0], place[1], place[2] });
            Client.Module1.CUZBoxReleaseVisual((CUZBox*)box);
            at = default;
            // After release, a fresh iterator's second points into the table itself at +24, not at
            // a stored visual.
            Assert.True(Module1.IteratorSecond(table, &at) == (MVisObject**)((byte*)table + 24));
        }
        finally { Module1.windowregionwalkover = null; }
    }

    [Fact]
    public void ShowThenHideSetsVisibilityAndMainLoopSleep()
    {
        byte* region = Zeroed(160);
        *(HWND__**)(region + 84) = Window("region");
        var window = (WindowRegionWalkover*)region;
        Module1.mainloopsleep = true;
        Module1.WindowRegionWalkoverShow(window);
        Assert.True(Module1.WindowRegionWalkoverIsVisible(window));
        Assert.False(Module1.mainloopsleep);
        Module1.WindowRegionWalkoverHide(window);
        Assert.False(Module1.WindowRegionWalkoverIsVisible(window));
        Assert.True(Module1.mainloopsleep);
    }

    [Fact]
    public void HiddenWindowRendersNothingAndThreadedPathHandsOffOnce()
    {
        MVisManager* m = Manager();
        byte* b = (byte*)m;
        Module1.ShowWindow(*(HWND__**)(b + 12), 0);
        // 0 is SW_HIDE, and with the window hidden UpdateFrame leaves the frame count at zero.
        Module1.UpdateFrame(m, 1);
        Assert.Equal(0, Frames(m));

        Module1.ShowWindow(*(HWND__**)(b + 12), 5);
        // A nonzero byte at +32 switches UpdateFrame to handing frames off through the semaphore
        // at +40, which starts with count 0 and maximum 1.
        b[32] = 1;
        var sem = (MSemaphore*)Zeroed(16);
        Module1.SemaphoreConstruct(sem, 0, 1);
        *(MSemaphore**)(b + 40) = sem;
        // The render thread: takes the hand-off, then clears the pending flag when told.
        var go = new ManualResetEventSlim();
        var render = new Thread(() => { if (Module1.SemaphoreWait(sem, 5000) == 0 && go.Wait(5000)) b[34] = 0; });
        render.Start();
        Module1.UpdateFrame(m, 2);
        Module1.UpdateFrame(m, 3);
        // Both frames arrive while the first hand-off is pending, so the flag at +34 stays 1 until
        // the render thread clears it.
        Assert.Equal(1, b[34]);
        go.Set();
        Module1.WaitForPendingRender(m);
        Assert.Equal(0, b[34]);
        render.Join();
        // 258 is the Win32 wait-timeout code, so the semaphore had no count left and the second
        // frame released nothing.
        Assert.Equal(258u, Module1.SemaphoreWait(sem, 0));
        Module1.UpdateFrame(m, 4);
        // Once the flag is clear the next frame releases again, and the threaded path never counts
        // a direct frame.
        Assert.Equal(0u, Module1.SemaphoreWait(sem, 0));
        Assert.Equal(0, Frames(m));

        // Lock holds the critical section at +4 of the holder at +36 against other threads.
        byte* holder = Zeroed(28);
        Module1.InitializeCriticalSection((_RTL_CRITICAL_SECTION*)(holder + 4));
        *(byte**)(b + 36) = holder;
        // Free probes from a new thread because the thread that already owns a critical section
        // can enter it again.
        bool Free() { int got = 0; var t = new Thread(() => { got = Module1.TryEnterCriticalSection((_RTL_CRITICAL_SECTION*)(holder + 4)); if (got != 0) Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)(holder + 4)); }); t.Start(); t.Join(); return got != 0; }
        Module1.VisManagerLock(m);
        Assert.False(Free());
        Module1.VisManagerUnlock(m);
        Assert.True(Free());
    }

    [Fact]
    public void WndProcPassesOtherMessagesOn()
    {
        HWND__* hwnd = Window("wndproc");
        // 16 is WM_CLOSE: WndProc returns 0, and afterwards the window can no longer be found by
        // its title.
        Assert.Equal(0, Module1.WndProc(hwnd, 16, 0, 0));
        fixed (char* t = "wndproc") Assert.True(Module1.FindWindowW(null, t) == null);
    }
}
