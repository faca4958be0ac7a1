/*
 * Drives the native audio manager and its hash tables from unsafe tests. The tests allocate zeroed
 * blocks with Module1.@new and read and write fields by byte offset. They cover manager initialize
 * and shutdown, jukebox id allocation and its reset, music fade-in through JukeboxUpdate, iterator
 * end slots across buckets, and bucket growth and shrink. They also check that EraseAt moves
 * records down. Tables must be emptied by shutdown or HashFree before their memory is deleted.
 */
using System;
using System.Collections.Generic;
using Xunit;

public unsafe class AudioTests
{
    static byte* Zeroed(int size)
    {
        var p = (byte*)Module1.@new((uint)size);
        for (int i = 0; i < size; i++) p[i] = 0;
        return p;
    }

    static int* At(void* p, int offset) => (int*)((byte*)p + offset);

    /// <summary>
    /// 672 bytes is the MSFMLAudioManager size, and InitializeAudioManager returns 0 on success.
    /// </summary>
    static MSFMLAudioManager* NewManager()
    {
        var manager = (MSFMLAudioManager*)Zeroed(672);
        Assert.Equal(0, Module1.InitializeAudioManager(manager));
        return manager;
    }

    [Fact]
    public void InitializeCreateFindAndShutDown()
    {
        var m = NewManager();
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // The ±5 seconds allow for the clock ticking between the call and this check.
        Assert.InRange(*(uint*)m, (uint)now - 5, (uint)now + 5);
        Assert.Equal(1f, *(float*)((byte*)m + 604));

        Assert.Equal(0u, Module1.CreateJukebox(m));
        Assert.Equal(1u, Module1.CreateJukebox(m));
        var table = (JukeboxTable*)((byte*)m + 640);
        var found = new List<uint>();
        JukeboxTable.Iterator it = default;
        // GetJukebox moves the iterator across buckets itself, so the loop only bumps entry. It
        // stops at the end slot 20 bytes into the table.
        for (MSFMLAudioManagerJukebox** box; (box = Module1.GetJukebox(table, &it)) != (MSFMLAudioManagerJukebox**)((byte*)table + 20); it.at.entry++)
        {
            // New jukeboxes start with −1 at +36 and volume 1 at +68.
            Assert.Equal(-1, *(int*)((byte*)*box + 36));
            Assert.Equal(1f, *(float*)((byte*)*box + 68));
            found.Add(*(uint*)*box);
        }
        Assert.Equal(new uint[] { 0, 1 }, found);

        Assert.Equal(0, Module1.ShutdownAudioManager(m));
        Assert.Equal(0, *At(table, 8));
        Module1.delete(m);
    }

    [Fact]
    public void SelectedTrackFadesInToJukeboxVolume()
    {
        var jukebox = Client.Module1.JukeboxCreate();
        // The jukebox's id at +4 finds its record in the manager's table at +640. Setting +68 to
        // 0.5 halves the target volume.
        var box = *(byte**)Module1.FindOrAddJukebox((JukeboxTable*)(*(byte**)jukebox + 640), (uint*)((byte*)jukebox + 4));
        *(float*)(box + 68) = 0.5f;
        uint track = Module1.JukeboxCreateMainMenu(jukebox);
        Module1.JukeboxSelectThing(jukebox, track, 1000000);
        MusicTable.Iterator it = default;
        var music = (byte*)*Module1.GetMusic((MusicTable*)(*(byte**)jukebox + 608), &it);
        // The music volume is read at +8 of the first music record.
        float Volume() => *(float*)(music + 8);
        Assert.Equal(0f, Volume());
        Module1.JukeboxUpdate(jukebox, 100000);
        Module1.JukeboxUpdate(jukebox, 150000);
        // 12.5 is a quarter of the target 0.5 × 100 = 50, so the fade is under way.
        Assert.Equal(12.5f, Volume());
        Module1.JukeboxUpdate(jukebox, 800000);
        // From here the volume holds at 50, so the fade stops at the jukebox volume.
        Assert.Equal(50f, Volume());
        Module1.JukeboxUpdate(jukebox, 1000000);
        Assert.Equal(50f, Volume());
        Module1.JukeboxShutdown(jukebox);
        Module1.JukeboxSFXDestroyInterfaceManager(jukebox);
        Module1.delete(jukebox);
    }

    [Fact]
    public void IdsRestartAfterNewInitialize()
    {
        var m = NewManager();
        Module1.CreateJukebox(m);
        Assert.Equal(1u, Module1.CreateJukebox(m));
        Module1.ShutdownAudioManager(m);
        Module1.InitializeAudioManager(m);
        // Initializing again restarts the ids at 0.
        Assert.Equal(0u, Module1.CreateJukebox(m));
        Module1.ShutdownAudioManager(m);
        Module1.delete(m);
    }

    [Fact]
    public void WalkPastLastEntryGivesEndSlot()
    {
        var m = NewManager();
        Module1.CreateJukebox(m);
        var jt = (JukeboxTable*)((byte*)m + 640);
        JukeboxTable.Iterator j = default;
        Assert.Equal(0u, *(uint*)*Module1.GetJukebox(jt, &j));
        // IteratorElement gives the key, 0, for the same position.
        Assert.Equal(0u, *Module1.IteratorElement(jt, &j));
        j.at.entry++;
        Assert.True(Module1.GetJukebox(jt, &j) == (MSFMLAudioManagerJukebox**)((byte*)jt + 20));
        Assert.True(Module1.IteratorElement(jt, &j) == (uint*)((byte*)jt + 24));

        // Musics 0 and 1 sit in buckets 0 and 1, so the walk crosses a bucket.
        var game = stackalloc int[2] { (int)m, 0 };
        Module1.JukeboxCreateMainMenu((Jukebox*)game);
        Module1.JukeboxCreateMainMenu((Jukebox*)game);
        var mt = (MusicTable*)((byte*)m + 608);
        MusicTable.Iterator k = default;
        Assert.Equal(0u, *Module1.GetMusicKey(mt, &k));
        k.at.entry++;
        Assert.Equal(1u, *Module1.GetMusicKey(mt, &k));
        k.at.entry++;
        Assert.True(Module1.GetMusic(mt, &k) == (MSFMLAudioManagerMusic**)((byte*)mt + 20));
        Assert.True(Module1.GetMusicKey(mt, &k) == (uint*)((byte*)mt + 24));

        var st = (SoundTable*)((byte*)m + 52);
        var sound = Zeroed(32);
        *(int*)Module1.HashFindOrAdd(st, 4, 5, 4, 8, (delegate*<void*, void>)(delegate*<SoundBucket*, void>)&Module1.OnElementAdded) = (int)sound;
        SoundTable.Iterator s = default;
        Assert.True(*Module1.GetSound(st, &s) == (MSFMLAudioManagerSound*)sound);
        Assert.Equal(5u, *Module1.GetSoundKey(st, &s));
        s.at.entry++;
        Assert.True(Module1.GetSound(st, &s) == (MSFMLAudioManagerSound**)((byte*)st + 20));
        Assert.True(Module1.GetSoundKey(st, &s) == (uint*)((byte*)st + 24));

        var bt = (SoundBufferTable*)((byte*)m + 24);
        SoundBufferTable.Iterator b = default;
        // The sound buffer table is empty, so a fresh iterator already lands on both end slots.
        Assert.True(Module1.GetSoundBuffer(bt, &b) == (MSFMLAudioManagerSoundBuffer**)((byte*)bt + 20));
        Assert.True(Module1.GetSoundBufferKey(bt, &b) == (StringKey*)((byte*)bt + 24));

        Module1.ShutdownAudioManager(m);
        Assert.Equal(0, *At(st, 8));
        Assert.Equal(0, *At(mt, 8));
        Module1.delete(m);
    }

    [Fact]
    public void TablesGrowWhenFullAndShrinkAfterRunBelowHalf()
    {
        // Keys 0, 8, ... share bucket 0 of 8; its 4 slots double to 8 on the fifth key.
        var table = (JukeboxTable*)Zeroed(28);
        for (uint key = 0; key < 40; key += 8)
            *Module1.FindOrAddJukebox(table, &key) = (int)key + 1;
        // The bucket array is read from +4, and bucket 0 is its first 24-byte bucket.
        var bucket = *(byte**)((byte*)table + 4);
        Assert.Equal(5, *(int*)(bucket + 8));
        Assert.Equal(8, *(int*)(bucket + 12));
        // The second pass finds the existing slots and their values instead of adding duplicates.
        for (uint key = 0; key < 40; key += 8)
            Assert.Equal((int)key + 1, *Module1.FindOrAddJukebox(table, &key));
        Module1.HashFree(table, 4);

        // Capacity 16, count 3, limit 2: two adds below half, then the third halves it.
        var a = (JukeboxBucket*)Zeroed(24);
        var data = (int*)Zeroed(16 * 8);
        // Records are 8 bytes, two ints each, so data[0], data[2] and data[4] are the first ints
        // of records 0, 1 and 2.
        data[0] = 7; data[2] = 8; data[4] = 9;
        *(int**)((byte*)a + 4) = data;
        *At(a, 8) = 3;
        *At(a, 12) = 16;
        *At(a, 20) = 2;
        for (int i = 0; i < 3; i++) Module1.OnElementAdded(a);
        // The shrink reallocates the buffer, so the pointer is read again.
        data = *(int**)((byte*)a + 4);
        // Each OnElementAdded raised the count, from 3 to 6, and capacity 16 was halved to 8 with
        // the records kept in order.
        Assert.Equal(6, *At(a, 8));
        Assert.Equal(8, *At(a, 12));
        Assert.Equal(new[] { 7, 8, 9 }, new[] { data[0], data[2], data[4] });
        Module1.delete(data);
        Module1.delete(a);
    }

    [Fact]
    public void EraseAtMovesLaterRecordsDown()
    {
        var a = (SoundBufferBucket*)Zeroed(24);
        var data = Zeroed(4 * 524);
        for (int i = 0; i < 4; i++)
        {
            *(char*)(data + i * 524 + 8) = (char)('a' + i);
            *(int*)(data + i * 524 + 520) = 100 + i;
        }
        *(byte**)((byte*)a + 4) = data;
        *At(a, 8) = 4;
        *At(a, 12) = 4;
        *At(a, 20) = 8;

        // Erasing index 1 moves records 2 and 3 into slots 1 and 2 and drops the count from 4 to
        // 3. The same buffer stays in place.
        Module1.EraseAt(a, 1);
        Assert.Equal(3, *At(a, 8));
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal("acd"[i], *(char*)(data + i * 524 + 8));
            Assert.Equal(new[] { 100, 102, 103 }[i], *(int*)(data + i * 524 + 520));
        }

        // The last record just drops off.
        Module1.EraseAt(a, 2);
        Assert.Equal(2, *At(a, 8));
        // After the second erase, slot 1 still holds 102.
        Assert.Equal(102, *(int*)(data + 524 + 520));
        Module1.delete(*(void**)((byte*)a + 4));
        Module1.delete(a);
    }
}
