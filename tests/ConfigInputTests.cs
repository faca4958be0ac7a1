/*
 * Tests config reading and input processing by calling into Module1 and Client.Module1 through raw
 * pointers. The config tests write an INI file to the working folder, build the config with
 * ConfigCreate inside WithConfig, read values through Read, and tear everything down in a fixed
 * order. The input tests zero an MInput block in unmanaged memory, push entries into its queue
 * with Queue, run UpdateInput, and then inspect the event list and the per-code counters at fixed
 * byte offsets.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class ConfigInputTests
{
    /// <summary>
    /// Pins the three strings so ReadConfigString receives char pointers. The returned
    /// null-terminated text is copied into a managed string while the pins still hold.
    /// </summary>
    static string Read(MConfigFile* config, string section, string key, string def)
    {
        fixed (char* s = section, k = key, d = def)
            return new string(Module1.ReadConfigString(config, s, k, d));
    }

    // Makes the config the program's way (ConfigCreate) over an INI file in the working folder.
    static void WithConfig(string ini, Action<IntPtr> use)
    {
        var name = "configinputtests.ini";
        // ConfigCreate gets only the bare name, so the file has to exist under the current
        // directory before it is called.
        File.WriteAllText(Path.Combine(Environment.CurrentDirectory, name), ini);
        var config = Client.Module1.ConfigCreate(name);
        try { use((IntPtr)config); }
        finally
        {
            // DestroyConfigFile runs before delete, so the config's contents go before its own
            // memory, and the file is removed last. All of this runs even when an assertion inside
            // use throws.
            Module1.DestroyConfigFile(config);
            Module1.delete(config);
            File.Delete(Path.Combine(Environment.CurrentDirectory, name));
        }
    }

    [Fact]
    public void ReadsAValueFromTheIniFile()
    {
        // The spaces around '=' in the Width line are trimmed, since the read returns exactly
        // "1024".
        WithConfig("[Video]\nWidth = 1024\n[Audio]\nVolume=7\n", p =>
        {
            var config = (MConfigFile*)p;
            Assert.Equal("1024", Read(config, "Video", "Width", "0"));
            // Byte offset 2048 of the config holds the last value read, and the next read
            // overwrites it with "7". Read therefore copies each result at once.
            var shared = (char*)((byte*)config + 2048);
            Assert.Equal("1024", new string(shared));
            Read(config, "Audio", "Volume", "0");
            Assert.Equal("7", new string(shared));
        });
    }

    [Fact]
    public void MissingKeyGivesDefaultAndLongValueIsCut()
    {
        WithConfig("[Video]\nWidth=1024\nLong=" + new string('x', 20000) + "\n", p =>
        {
            var config = (MConfigFile*)p;
            // A missing key and a missing section both fall back to the default.
            Assert.Equal("def", Read(config, "Video", "Height", "def"));
            Assert.Equal("def", Read(config, "Absent", "Width", "def"));
            // A 20000-character value comes back cut to 16383 characters.
            Assert.Equal(new string('x', 16383), Read(config, "Video", "Long", ""));
        });
    }

    static MInput* NewInput()
    {
        var input = (MInput*)Marshal.AllocHGlobal(sizeof(MInput));
        // Zeroing the whole block makes the queue count and every event counter start at zero.
        for (var i = 0; i < sizeof(MInput); i++) ((byte*)input)[i] = 0;
        return input;
    }

    // A queue entry: type, then the entry index, then the key code or mouse button mask.
    static void Queue(MInput* input, int type, int index, int code)
    {
        // The entry count is at offset 34496, and entries are 28 bytes apart from offset 5828.
        // With two entries already queued, the third lands at 5828 + 2 * 28 = 5884. Only its first
        // three ints are written.
        var count = (int*)((byte*)input + 34496);
        var entry = (int*)((byte*)input + 5828 + *count * 28);
        entry[0] = type; entry[1] = index; entry[2] = code;
        (*count)++;
    }

    /// <summary>
    /// Event count at 42700; event i is two ints starting at 34508 + i * 8. Press and release
    /// counters are adjacent ints, 8 bytes per code, from 42704.
    /// </summary>
    static int Events(MInput* input) => *(int*)((byte*)input + 42700);
    static int Event(MInput* input, int i, int field) => *(int*)((byte*)input + 34508 + i * 8 + field * 4);
    static int Presses(MInput* input, int code) => *(int*)((byte*)input + 42704 + code * 8);
    static int Releases(MInput* input, int code) => *(int*)((byte*)input + 42708 + code * 8);

    [Fact]
    public void UpdateInputTurnsTheQueueIntoEventsAndCounts()
    {
        var input = NewInput();
        Queue(input, 256, 0, 30);
        Queue(input, 257, 0, 31);
        Queue(input, 0, 1, 1);
        Assert.Equal(0, Module1.UpdateInput(input));

        // Three queued entries give four events. The key entries keep codes 30 and 31, with second
        // field 0 for the press and 1 for the release. The mouse entry with index 1 and mask 1
        // becomes two events, 264 and 280, each counted as a press.
        Assert.Equal(4, Events(input));
        Assert.Equal(new[] { 30, 0, 31, 1, 264, 0, 280, 0 }, new[] {
            Event(input, 0, 0), Event(input, 0, 1), Event(input, 1, 0), Event(input, 1, 1),
            Event(input, 2, 0), Event(input, 2, 1), Event(input, 3, 0), Event(input, 3, 1) });
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { Presses(input, 30), Releases(input, 31), Presses(input, 264), Presses(input, 280) });
        // UpdateInput empties the queue by setting its count back to zero.
        Assert.Equal(0, *(int*)((byte*)input + 34496));

        // Key 30 was pressed and key 31 released during this update, so neither stays in its
        // state. Key 99 saw no events, so it stays up and not down.
        Assert.False(Client.Module1.KeyStaysDown(input, 30));
        Assert.False(Client.Module1.KeyStaysUp(input, 31));
        Assert.True(Client.Module1.KeyStaysUp(input, 99));
        Assert.False(Client.Module1.KeyStaysDown(input, 99));
        Marshal.FreeHGlobal((IntPtr)input);
    }

    [Fact]
    public void EventListStopsAt1024AndEachCallStartsFromZero()
    {
        var input = NewInput();
        // Ten mouse entries give events 0 to 19. Presses of 40 fill events 20 to 1023, which takes
        // 1004 of the 1010 presses, and everything after that is dropped from the list. Mouse
        // entries with index 0 yield codes 264 and 272.
        for (var i = 0; i < 10; i++) Queue(input, 0, 0, 1);
        for (var i = 0; i < 1010; i++) Queue(input, 256, 0, 40);
        for (var i = 0; i < 4; i++) Queue(input, 0, 0, 1);
        Module1.UpdateInput(input);
        Assert.Equal(1024, Events(input));
        Assert.Equal(40, Event(input, 1023, 0));
        // The counters keep counting past the cap: all 1010 presses and all 14 mouse entries are
        // counted.
        Assert.Equal(new[] { 1010, 14, 14 }, new[] { Presses(input, 40), Presses(input, 264), Presses(input, 272) });

        // A second call with an empty queue clears both the list and the counters. Key 40 was
        // pressed before and never released, so it now stays down.
        Module1.UpdateInput(input);
        Assert.Equal(0, Events(input));
        Assert.Equal(new[] { 0, 0, 0 }, new[] { Presses(input, 40), Presses(input, 264), Presses(input, 272) });
        Assert.True(Client.Module1.KeyStaysDown(input, 40));
        Marshal.FreeHGlobal((IntPtr)input);
    }
}
