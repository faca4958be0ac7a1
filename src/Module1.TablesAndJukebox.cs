using System;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
    #region statics
    internal static WindowRegionWalkover* windowregionwalkover;
    internal static NewtonWorld* mnewtonpermanentworld;
    /// <summary>
    /// The loaded-resource table that the resource sync keeps; MResRSyncDestroy frees it.
    /// </summary>
    internal static ResourceTable* mresrsync;
    internal static bool mainloopsleep;
    internal static CUZObject* rayhit;
    internal static float rayhitmindist;

    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;
    /// <summary>
    /// nativeInitialized: native startup ran from this module; cRuntimeStarted: this module started
    /// the C runtime, so it runs _cexit; domainCount: the domains that use the module.
    /// </summary>
    internal static bool defaultDomainInitialized, nativeInitialized, defaultDomainNeedsUninitialize, cRuntimeStarted;
    internal static int domainCount;

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void NewtonContactsProcess(NewtonJoint* contact, float timestep, int threadIndex);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate int NewtonOnAABBOverlap(NewtonMaterial* material, NewtonBody* body0, NewtonBody* body1, int threadIndex);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void NewtonApplyForceAndTorque(NewtonBody* body, float timestep, int threadIndex);

    // The delegates stay referenced here for the whole run, so the native pointers handed to Newton
    // stay valid.
    static readonly NewtonContactsProcess contactsProcessTerrainUnits = NewtonContactsProcessCallbackTerrainUnits;
    static readonly NewtonOnAABBOverlap aabbOverlapTerrainUnits = NewtonOnAABBOverlapCallbackTerrainUnits;
    internal static readonly NewtonApplyForceAndTorque forceAndTorqueZBox = Client.Module1.PhysicsApplyForceAndTorque_ZBox;
    internal static readonly NewtonApplyForceAndTorque forceAndTorqueZBall = Client.Module1.PhysicsApplyForceAndTorque_ZBall;
    internal static readonly NewtonApplyForceAndTorque forceAndTorqueZUnit = Client.Module1.PhysicsApplyForceAndTorque_ZUnit;
    internal static int contactsProcessTerrainUnitsCallback = (int)Marshal.GetFunctionPointerForDelegate(contactsProcessTerrainUnits);
    internal static int aabbOverlapTerrainUnitsCallback = (int)Marshal.GetFunctionPointerForDelegate(aabbOverlapTerrainUnits);
    #endregion

    #region native entry points
    [DllImport("newton.dll", EntryPoint = "NewtonMaterialSetCollisionCallback", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void NewtonMaterialSetCollisionCallback(NewtonWorld* world, int id0, int id1, void* userData, int aabbOverlap, int contactsProcess);

    [DllImport("newton.dll", EntryPoint = "NewtonBodySetForceAndTorqueCallback", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void NewtonBodySetForceAndTorqueCallback(NewtonBody* body, int callback);
    #endregion

    #region record arrays and hash arrays
    /// <summary>
    /// Reallocates a record array (data +4, count +8, capacity +12) to capacity records of
    /// recordSize bytes, keeping its records.
    /// </summary>
    internal static void ResizeRecords(void* array, uint capacity, uint recordSize)
    {
        byte* data = (byte*)@new(capacity * recordSize);
        byte* old = *(byte**)((byte*)array + 4);
        if (old != null)
        {
            memmove(data, old, *(uint*)((byte*)array + 8) * recordSize);
            delete(old);
        }
        *(byte**)((byte*)array + 4) = data;
        *(uint*)((byte*)array + 12) = capacity;
    }

    internal static void Resize(ResourceIdList* array, uint capacity) { ResizeRecords(array, capacity, 72); }
    internal static void Resize(ResourceBucket* array, uint capacity) { ResizeRecords(array, capacity, 80); }
    internal static void Resize(Message* array, uint capacity) { ResizeRecords(array, capacity, 8); }
    internal static void Resize(Tree* array, uint capacity) { ResizeRecords(array, capacity, 8); }
    internal static void Resize(BitArray* array, uint capacity) { ResizeRecords(array, capacity, 4); }
    internal static void Resize(ObjectBucket* array, uint capacity) { ResizeRecords(array, capacity, 8); }
    internal static void Resize(SoundBufferBucket* array, uint capacity) { ResizeRecords(array, capacity, 524); }
    internal static void Resize(SoundBucket* array, uint capacity) { ResizeRecords(array, capacity, 8); }
    internal static void Resize(MusicBucket* array, uint capacity) { ResizeRecords(array, capacity, 8); }
    internal static void Resize(JukeboxBucket* array, uint capacity) { ResizeRecords(array, capacity, 8); }
    internal static void Resize(SceneNodeBucket* array, uint capacity) { ResizeRecords(array, capacity, 16); }
    internal static void Resize(he* array, uint capacity) { ResizeRecords(array, capacity, 16); }
    internal static void Resize(Queue* array, uint capacity) { ResizeRecords(array, capacity, 4); }
    internal static void Resize(JobBucket* array, uint capacity) { ResizeRecords(array, capacity, 16); }
    internal static void Resize(HashBucket* array, uint capacity) { ResizeRecords(array, capacity, 8); }

    /// <summary>
    /// Moves an iterator (bucket index +0, entry index +4) on to the next entry that exists, or to
    /// the end, where the bucket index equals the bucket count. The bucket array sits at
    /// table + bucketsAt and the bucket count 4 bytes later.
    /// </summary>
    internal static void IteratorNext(void* table, void* iterator, int bucketsAt)
    {
        uint* at = (uint*)iterator;
        byte* buckets = *(byte**)((byte*)table + bucketsAt);
        uint count = *(uint*)((byte*)table + bucketsAt + 4);
        at[1]++;
        while (at[0] < count && at[1] >= *(uint*)(buckets + at[0] * 24 + 8))
        {
            at[0]++;
            at[1] = 0;
        }
    }

    internal static void IteratorNext(ResourceTable* table, ResourceTable.Iterator* iterator) { IteratorNext(table, iterator, 8); }
    internal static void IteratorNext(SoundBufferTable* table, SoundBufferTable.Iterator* iterator) { IteratorNext(table, iterator, 4); }
    internal static void IteratorNext(SoundTable* table, SoundTable.Iterator* iterator) { IteratorNext(table, iterator, 4); }
    internal static void IteratorNext(MusicTable* table, MusicTable.Iterator* iterator) { IteratorNext(table, iterator, 4); }
    internal static void IteratorNext(JukeboxTable* table, JukeboxTable.Iterator* iterator) { IteratorNext(table, iterator, 4); }
    internal static void IteratorNext(VisTypeTable* table, VisTypeTable.Iterator* iterator) { IteratorNext(table, iterator, 8); }
    internal static void IteratorNext(SceneNodeTable* table, SceneNodeTable.Iterator* iterator) { IteratorNext(table, iterator, 8); }
    internal static void IteratorNext(LightTable* table, LightTable.Iterator* iterator) { IteratorNext(table, iterator, 8); }
    internal static void IteratorNext(ParticleSystemTable* table, ParticleSystemTable.Iterator* iterator) { IteratorNext(table, iterator, 8); }
    internal static void IteratorNext(BillboardSetTable* table, BillboardSetTable.Iterator* iterator) { IteratorNext(table, iterator, 8); }
    internal static void IteratorNext(KeyIdTable* table, KeyIdTable.Iterator* iterator) { IteratorNext(table, iterator, 8); }
    internal static void IteratorNext(VisObjectTable* table, VisObjectTable.Iterator* iterator) { IteratorNext(table, iterator, 8); }
    internal static void IteratorNext(gj* table, gj.Iterator* iterator) { IteratorNext(table, iterator, 8); }
    internal static void IteratorNext(ObjectArray* table, ObjectArray.Iterator* iterator) { IteratorNext(table, iterator, 4); }
    internal static void IteratorNext(HashArray* table, HashArray.Iterator* iterator) { IteratorNext(table, iterator, 4); }
    internal static void IteratorNext(JobMap* table, JobMap.Iterator* iterator) { IteratorNext(table, iterator, 8); }

    const uint HashBuckets = 8, BucketCapacity = 4, BucketShrinkLimit = 8;

    /// <summary>
    /// The bucket that an integer key picks: the key itself modulo the bucket count.
    /// </summary>
    static byte* BucketOf(void* table, int bucketsAt, ulong key)
    {
        return *(byte**)((byte*)table + bucketsAt) + (uint)(key % *(uint*)((byte*)table + bucketsAt + 4)) * 24;
    }

    /// <summary>
    /// Finds an integer key (keySize bytes, 4 or 8) in the hash array whose buckets sit at
    /// table + bucketsAt, the key itself picking the bucket. Returns the entry's value slot, right
    /// after the key, or null when the key is absent.
    /// </summary>
    internal static byte* HashFind(void* table, int bucketsAt, ulong key, uint keySize, uint entrySize)
    {
        if (*(uint*)((byte*)table + bucketsAt + 4) == 0)
        {
            return null;
        }
        byte* bucket = BucketOf(table, bucketsAt, key);
        byte* entry = *(byte**)(bucket + 4);
        for (uint i = 0; i < *(uint*)(bucket + 8); i++, entry += entrySize)
        {
            if ((keySize == 8 ? *(ulong*)entry : *(uint*)entry) == key)
            {
                return entry + keySize;
            }
        }
        return null;
    }

    /// <summary>
    /// HashFind, adding the key with a zeroed value when it is absent. An empty table gets its
    /// buckets here; noteInsert makes room in a bucket by the table's growth rule.
    /// </summary>
    internal static byte* HashFindOrAdd(void* table, int bucketsAt, ulong key, uint keySize, uint entrySize, delegate*<void*, void> noteInsert)
    {
        byte* value = HashFind(table, bucketsAt, key, keySize, entrySize);
        if (value != null)
        {
            return value;
        }
        if (*(uint*)((byte*)table + bucketsAt + 4) == 0)
        {
            byte* buckets = (byte*)@new(HashBuckets * 24);
            for (uint i = 0; i < HashBuckets; i++)
            {
                *(int*)(buckets + i * 24 + 8) = 0;
                *(int*)(buckets + i * 24 + 16) = 0;
                *(uint*)(buckets + i * 24 + 20) = BucketShrinkLimit;
                *(byte**)(buckets + i * 24 + 4) = null;
                ResizeRecords(buckets + i * 24, BucketCapacity, entrySize);
            }
            *(byte**)((byte*)table + bucketsAt) = buckets;
            *(uint*)((byte*)table + bucketsAt + 4) = HashBuckets;
        }
        byte* bucket = BucketOf(table, bucketsAt, key);
        noteInsert(bucket);
        byte* entry = *(byte**)(bucket + 4) + (*(uint*)(bucket + 8) - 1) * entrySize;
        if (keySize == 8)
        {
            *(ulong*)entry = key;
        }
        else
        {
            *(uint*)entry = (uint)key;
        }
        for (uint i = keySize; i < entrySize; i++)
        {
            entry[i] = 0;
        }
        return entry + keySize;
    }

    /// <summary>
    /// Removes an integer key's entry, moving the later entries of its bucket down one slot.
    /// </summary>
    internal static void HashRemove(void* table, int bucketsAt, ulong key, uint keySize, uint entrySize)
    {
        byte* value = HashFind(table, bucketsAt, key, keySize, entrySize);
        if (value != null)
        {
            byte* bucket = BucketOf(table, bucketsAt, key);
            byte* end = *(byte**)(bucket + 4) + *(uint*)(bucket + 8) * entrySize;
            byte* entry = value - keySize;
            memmove(entry, entry + entrySize, (uint)(end - entry) - entrySize);
            *(uint*)(bucket + 8) = *(uint*)(bucket + 8) - 1;
        }
    }

    /// <summary>
    /// Frees every bucket's records and the bucket array, leaving the table empty.
    /// </summary>
    internal static void HashFree(void* table, int bucketsAt)
    {
        byte* buckets = *(byte**)((byte*)table + bucketsAt);
        for (uint i = 0; i < *(uint*)((byte*)table + bucketsAt + 4); i++)
        {
            delete(*(void**)(buckets + i * 24 + 4));
        }
        delete(buckets);
        *(byte**)((byte*)table + bucketsAt) = null;
        *(uint*)((byte*)table + bucketsAt + 4) = 0;
    }

    /// <summary>
    /// Finds or adds an integer key in the jukebox table and returns its value slot.
    /// </summary>
    internal static int* FindOrAddJukebox(JukeboxTable* table, uint* key)
    {
        return (int*)HashFindOrAdd(table, 4, *key, 4, 8, (delegate*<void*, void>)(delegate*<JukeboxBucket*, void>)&OnElementAdded);
    }
    #endregion

    #region strings
    /// <summary>
    /// The characters of a string: inline from offset 0 while the reserved size is below 16,
    /// otherwise the heap buffer that offset 0 points to.
    /// </summary>
    internal static sbyte* StringData(std.basic_string* str)
    {
        return 16U <= *(uint*)((byte*)str + 20) ? *(sbyte**)str : (sbyte*)str;
    }

    /// <summary>
    /// Makes room for count characters and a terminator. A string that must grow gets a new heap
    /// buffer; its old characters are not kept, as every caller overwrites them.
    /// </summary>
    static void StringReserve(std.basic_string* str, uint count)
    {
        uint reserved = *(uint*)((byte*)str + 20);
        if (count > reserved)
        {
            uint grown = count | 15U;
            sbyte* buffer = (sbyte*)@new(grown + 1);
            if (16U <= reserved)
            {
                delete(*(void**)str);
            }
            *(sbyte**)str = buffer;
            *(uint*)((byte*)str + 20) = grown;
        }
    }

    /// <summary>
    /// Assigns count characters of text. Text inside the string itself is taken as a part of it.
    /// </summary>
    internal static std.basic_string* AssignString(std.basic_string* str, sbyte* text, uint count)
    {
        if (StringContainsPointer(str, text))
        {
            return AssignString(str, str, (uint)(text - StringData(str)), count);
        }
        StringReserve(str, count);
        sbyte* data = StringData(str);
        memmove(data, text, count);
        *(uint*)((byte*)str + 16) = count;
        data[count] = 0;
        return str;
    }

    /// <summary>
    /// Assigns the part of right that starts at offset, at most count characters long.
    /// </summary>
    internal static std.basic_string* AssignString(std.basic_string* str, std.basic_string* right, uint offset, uint count)
    {
        uint length = *(uint*)((byte*)right + 16) - offset;
        if (count < length)
        {
            length = count;
        }
        if (str != right)
        {
            StringReserve(str, length);
        }
        sbyte* data = StringData(str);
        memmove(data, StringData(right) + offset, length);
        *(uint*)((byte*)str + 16) = length;
        data[length] = 0;
        return str;
    }

    /// <summary>
    /// The position of the first count characters of text in str at or after offset, or
    /// uint.MaxValue when they are absent.
    /// </summary>
    internal static uint FindInString(std.basic_string* str, sbyte* text, uint offset, uint count)
    {
        uint size = *(uint*)((byte*)str + 16);
        if (count == 0 && offset <= size)
        {
            return offset;
        }
        if (offset < size && count <= size - offset)
        {
            sbyte* data = StringData(str);
            sbyte* start = data + offset;
            uint left = size - offset - count + 1;
            while (left > 0)
            {
                sbyte* hit = (sbyte*)memchr(start, *text, left);
                if (hit == null)
                {
                    break;
                }
                if (CompareChars(hit, text, count) == 0)
                {
                    return (uint)(hit - data);
                }
                left -= (uint)(hit - start) + 1;
                start = hit + 1;
            }
        }
        return uint.MaxValue;
    }
    #endregion

    #region containers and serialization
    /// <summary>
    /// Moves a tree iterator to the next node in order. Nodes hold left +0, parent +4, right +8
    /// and a 24-byte value from +12, then the colour and the head flag at +37.
    /// </summary>
    internal static void TreeIteratorNext(std.tree_iterator* iterator)
    {
        byte* node = *(byte**)iterator;
        if (node[37] != 0)
        {
            return;
        }
        byte* right = *(byte**)(node + 8);
        if (right[37] == 0)
        {
            for (node = right; (*(byte**)node)[37] == 0; node = *(byte**)node)
            {
            }
        }
        else
        {
            byte* parent;
            while ((parent = *(byte**)(node + 4))[37] == 0 && node == *(byte**)(parent + 8))
            {
                node = parent;
            }
            node = parent;
        }
        *(byte**)iterator = node;
    }

    /// <summary>
    /// Fills count 4-byte entries from destination with the value at value.
    /// </summary>
    internal static void UninitializedFill(std.Entry* destination, uint count, std.Entry* value, std.PointerAllocator* allocator, int unused, std._Nonscalar_ptr_iterator_tag tag)
    {
        for (uint i = 0; i < count; i++)
        {
            ((int*)destination)[i] = *(int*)value;
        }
    }

    /// <summary>
    /// Copies the entries from first up to last to destination and returns the end of the copy.
    /// </summary>
    internal static std.Entry* UninitializedCopy(std.Entry* first, std.Entry* last, std.Entry* destination, std.PointerAllocator* allocator, int unused, std._Nonscalar_ptr_iterator_tag tag)
    {
        memmove(destination, first, (uint)((byte*)last - (byte*)first));
        return (std.Entry*)((byte*)destination + ((byte*)last - (byte*)first));
    }

    /// <summary>
    /// Frees a vector's storage.
    /// </summary>
    internal static void DeallocateStorage(int storage)
    {
        delete((void*)storage);
    }

    /// <summary>
    /// Appends count bytes to a byte vector (begin +0, end +4, capacity end +8), growing it to
    /// twice its size or to what is needed, whichever is more.
    /// </summary>
    internal static void AppendBytes(ByteVector* vector, byte* bytes, uint count)
    {
        byte* begin = *(byte**)vector;
        uint size = (uint)(*(byte**)((byte*)vector + 4) - begin);
        if (count > (uint)(*(byte**)((byte*)vector + 8) - begin) - size)
        {
            uint capacity = Math.Max(size * 2, size + count);
            byte* grown = (byte*)@new(capacity);
            if (begin != null)
            {
                memmove(grown, begin, size);
                delete(begin);
            }
            begin = grown;
            *(byte**)vector = begin;
            *(byte**)((byte*)vector + 8) = begin + capacity;
        }
        memmove(begin + size, bytes, count);
        *(byte**)((byte*)vector + 4) = begin + size + count;
    }

    /// <summary>
    /// Writes a 32-bit value into the buffer's byte vector at +4.
    /// </summary>
    internal static void SerializeInt(MSerializeBuffer* buffer, int value)
    {
        AppendBytes((ByteVector*)((byte*)buffer + 4), (byte*)&value, 4);
    }

    /// <summary>
    /// Reads a string and its terminating 0 from the buffer's position into text.
    /// </summary>
    internal static void UnserializeString(MUnserializeBuffer* buffer, char* text)
    {
        char* source = (char*)(buffer->data + buffer->position);
        int i = 0;
        do
        {
            text[i] = source[i];
        }
        while (source[i++] != 0);
        buffer->position += (uint)i * 2;
    }
    #endregion

    #region audio
    /// <summary>
    /// Constructs a jukebox: every field zero and its list of things empty.
    /// </summary>
    internal static MSFMLAudioManagerJukebox* ConstructJukebox(MSFMLAudioManagerJukebox* jukebox)
    {
        *jukebox = default;
        return jukebox;
    }

    /// <summary>
    /// Releases the sounds in the table at +52: each is stopped, destructed and freed.
    /// </summary>
    internal static void ReleaseSounds(MSFMLAudioManager* manager)
    {
        SoundTable* table = (SoundTable*)((byte*)manager + 52);
        SoundTable.Iterator iterator = default;
        for (MSFMLAudioManagerSound** sound; (sound = GetSound(table, &iterator)) != (MSFMLAudioManagerSound**)((byte*)table + 20); iterator.at.entry++)
        {
            SoundStop((sf.Sound*)*sound);
            SoundDestruct((sf.Sound*)*sound);
            delete(*sound);
        }
        HashFree(table, 4);
    }

    /// <summary>
    /// Releases the musics of a music table: each is stopped, destructed and freed.
    /// </summary>
    internal static void ReleaseMusics(MusicTable* table)
    {
        MusicTable.Iterator iterator = default;
        for (MSFMLAudioManagerMusic** music; (music = GetMusic(table, &iterator)) != (MSFMLAudioManagerMusic**)((byte*)table + 20); iterator.at.entry++)
        {
            SoundStreamStop((sf.SoundStream*)*music);
            MusicDestruct((sf.Music*)*music);
            delete(*music);
        }
        HashFree(table, 4);
    }

    /// <summary>
    /// Releases the rest: the sound buffers at +24 and the jukeboxes at +640.
    /// </summary>
    internal static void ReleaseBuffersAndJukeboxes(MSFMLAudioManager* manager)
    {
        SoundBufferTable* buffers = (SoundBufferTable*)((byte*)manager + 24);
        SoundBufferTable.Iterator bufferIterator = default;
        for (MSFMLAudioManagerSoundBuffer** buffer; (buffer = GetSoundBuffer(buffers, &bufferIterator)) != (MSFMLAudioManagerSoundBuffer**)((byte*)buffers + 20); bufferIterator.at.entry++)
        {
            SoundBufferDestruct((sf.SoundBuffer*)*buffer);
            delete(*buffer);
        }
        HashFree(buffers, 4);
        JukeboxTable* jukeboxes = (JukeboxTable*)((byte*)manager + 640);
        JukeboxTable.Iterator jukeboxIterator = default;
        for (MSFMLAudioManagerJukebox** jukebox; (jukebox = GetJukebox(jukeboxes, &jukeboxIterator)) != (MSFMLAudioManagerJukebox**)((byte*)jukeboxes + 20); jukeboxIterator.at.entry++)
        {
            delete(*jukebox);
        }
        HashFree(jukeboxes, 4);
    }

    /// <summary>
    /// The manager's jukebox with the game jukebox's id (+4).
    /// </summary>
    static MSFMLAudioManagerJukebox* JukeboxOf(Jukebox* jukebox)
    {
        return *(MSFMLAudioManagerJukebox**)FindOrAddJukebox((JukeboxTable*)(*(byte**)jukebox + 640), (uint*)((byte*)jukebox + 4));
    }

    static sf.SoundStream* JukeboxThing(Jukebox* jukebox, uint thing)
    {
        return *(sf.SoundStream**)HashFind(*(byte**)jukebox + 608, 4, thing, 4, 8);
    }

    /// <summary>
    /// Makes the main-menu track: a looping music in the manager's music table at +608 under the
    /// next music id (+636), which is returned.
    /// </summary>
    internal static uint JukeboxCreateMainMenu(Jukebox* jukebox)
    {
        MSFMLAudioManager* manager = *(MSFMLAudioManager**)jukebox;
        sf.Music* music = MusicConstruct((sf.Music*)@new((uint)sizeof(MSFMLAudioManagerMusic)));
        std.basic_string file;
        fixed (byte* name = MainMenuTrack)
        {
            ConstructString(&file, (sbyte*)name);
        }
        MusicOpenFromFile(music, &file);
        TidyString(&file);
        SoundStreamSetLoop((sf.SoundStream*)music, true);
        uint thing = *(uint*)((byte*)manager + 636);
        *(uint*)((byte*)manager + 636) = thing + 1;
        *(int*)HashFindOrAdd((byte*)manager + 608, 4, thing, 4, 8, (delegate*<void*, void>)(delegate*<MusicBucket*, void>)&OnElementAdded) = (int)music;
        return thing;
    }

    static readonly byte[] MainMenuTrack = System.Text.Encoding.ASCII.GetBytes("music/mainmenu.ogg\0");

    /// <summary>
    /// Makes thing the jukebox's track (+36), fading over fadeTime microseconds (+56, elapsed at
    /// +48): the track it played before stops and the new one plays at volume 0, or at the
    /// jukebox's volume (+68) when there is no fade; JukeboxUpdate fades it in.
    /// </summary>
    internal static void JukeboxSelectThing(Jukebox* jukebox, uint thing, long fadeTime)
    {
        MSFMLAudioManagerJukebox* box = JukeboxOf(jukebox);
        int previous = *(int*)((byte*)box + 36);
        if (previous != -1 && (uint)previous != thing)
        {
            SoundStreamStop(JukeboxThing(jukebox, (uint)previous));
        }
        *(int*)((byte*)box + 36) = (int)thing;
        *(long*)((byte*)box + 48) = 0;
        *(long*)((byte*)box + 56) = fadeTime;
        sf.SoundStream* music = JukeboxThing(jukebox, thing);
        SoundSourceSetVolume((sf.SoundSource*)music, fadeTime > 0 ? 0 : *(float*)((byte*)box + 68) * 100);
        SoundStreamPlay(music);
    }

    /// <summary>
    /// Carries the jukebox's fade on by elapsed microseconds: the elapsed fade time (+48) grows up
    /// to the fade time (+56) and the track plays at that share of the jukebox's volume (+68).
    /// </summary>
    internal static void JukeboxUpdate(Jukebox* jukebox, long elapsed)
    {
        MSFMLAudioManagerJukebox* box = JukeboxOf(jukebox);
        int thing = *(int*)((byte*)box + 36);
        if (thing == -1)
        {
            return;
        }
        long fadeTime = *(long*)((byte*)box + 56);
        long faded = Math.Min(*(long*)((byte*)box + 48) + elapsed, fadeTime);
        *(long*)((byte*)box + 48) = faded;
        float share = fadeTime > 0 ? (float)faded / fadeTime : 1;
        SoundSourceSetVolume((sf.SoundSource*)JukeboxThing(jukebox, (uint)thing), *(float*)((byte*)box + 68) * 100 * share);
    }

    /// <summary>
    /// Stops the jukebox's track and leaves it with none.
    /// </summary>
    internal static void JukeboxShutdown(Jukebox* jukebox)
    {
        MSFMLAudioManagerJukebox* box = JukeboxOf(jukebox);
        if (*(int*)((byte*)box + 36) != -1)
        {
            SoundStreamStop(JukeboxThing(jukebox, *(uint*)((byte*)box + 36)));
            *(int*)((byte*)box + 36) = -1;
        }
    }

    /// <summary>
    /// Shuts the jukebox's audio manager down and frees it.
    /// </summary>
    internal static void JukeboxSFXDestroyInterfaceManager(Jukebox* jukebox)
    {
        ShutdownAudioManager(*(MSFMLAudioManager**)jukebox);
        delete(*(void**)jukebox);
        *(void**)jukebox = null;
    }
    #endregion

    #region physics
    /// <summary>
    /// Lets the units among a contact's two bodies jump: a body of the units' material group (the
    /// second group of the world's physics, +32) gets its unit's jump flag (+132) set.
    /// </summary>
    internal static void NewtonContactProcessCallbackSetUnitJumpAllowed(NewtonJoint* contact, float timestep, int threadIndex)
    {
        SetUnitJumpAllowed(NewtonJointGetBody0(contact));
        SetUnitJumpAllowed(NewtonJointGetBody1(contact));
    }

    static void SetUnitJumpAllowed(NewtonBody* body)
    {
        PhysicsWorld* physics = (PhysicsWorld*)NewtonWorldGetUserData(NewtonBodyGetWorld(body));
        byte* unit = (byte*)NewtonBodyGetUserData(body);
        if (unit != null && NewtonBodyGetMaterialGroupID(body) == *(int*)((byte*)physics + 32))
        {
            unit[132] = 1;
        }
    }
    #endregion

    #region visuals
    /// <summary>
    /// Releases the visual with this id from the manager's visual table at +72.
    /// </summary>
    internal static void VisManagerReleaseObject(int manager, ulong id)
    {
        byte* value = HashFind((byte*)manager + 72, 8, id, 8, 16);
        if (value != null)
        {
            delete(*(void**)value);
            HashRemove((byte*)manager + 72, 8, id, 8, 16);
        }
    }

    /// <summary>
    /// Places the visual with this id, making it on its first placement: position x, y, z and
    /// rotation about x, y and z.
    /// </summary>
    internal static void VisManagerPlaceObject(int manager, ulong id, float x, float y, float z, float rx, float ry, float rz)
    {
        MVisObject** slot = (MVisObject**)HashFindOrAdd((byte*)manager + 72, 8, id, 8, 16, (delegate*<void*, void>)(delegate*<SceneNodeBucket*, void>)&OnElementAdded);
        if (*slot == null)
        {
            *slot = (MVisObject*)@new((uint)sizeof(MVisObject));
        }
        float* place = (float*)*slot;
        place[0] = x;
        place[1] = y;
        place[2] = z;
        place[3] = rx;
        place[4] = ry;
        place[5] = rz;
    }

    /// <summary>
    /// Moves the Ogre camera (+68) to the render camera (+60): position at +8 and orientation
    /// (w, x, y, z) at +20.
    /// </summary>
    internal static void VisManagerUpdateCamera(MVisManager* manager, ulong now)
    {
        Ogre.Camera* camera = *(Ogre.Camera**)((byte*)manager + 68);
        float* view = *(float**)((byte*)manager + 60);
        CameraSetPosition(camera, (Ogre.Vector3*)(view + 2));
        CameraSetOrientation(camera, (Ogre.Quaternion*)(view + 5));
    }

    /// <summary>
    /// Keeps the time of the frame being rendered at +48.
    /// </summary>
    internal static void VisManagerSetFrameTime(MVisManager* manager, ulong now)
    {
        *(ulong*)((byte*)manager + 48) = now;
    }
    #endregion

    #region game central
    /// <summary>
    /// Frees the loaded resources that the resource sync keeps.
    /// </summary>
    internal static void MResRSyncDestroy()
    {
        if (mresrsync != null)
        {
            ResourceTable.Iterator iterator = default;
            for (MResLoadedRes** resource; (resource = GetLoadedResource(mresrsync, &iterator)) != (MResLoadedRes**)((byte*)mresrsync + 24); iterator.at.entry++)
            {
                delete(*resource);
            }
            HashFree(mresrsync, 8);
            delete(mresrsync);
            mresrsync = null;
        }
    }

    /// <summary>
    /// The base cleanup: frees the async jobs in the game central's job map at +0.
    /// </summary>
    internal static int GameCentralDestroy(MGameCentral* central)
    {
        JobMap* jobs = (JobMap*)central;
        JobMap.Iterator iterator = default;
        for (MAsyncJob** job; (job = JobMapIteratorValue(jobs, &iterator)) != (MAsyncJob**)((byte*)jobs + 24); iterator.at.entry++)
        {
            delete(*job);
        }
        HashFree(jobs, 8);
        return 0;
    }
    #endregion

    #region module start-up and shut-down
    /// <summary>
    /// The module runs in the default domain.
    /// </summary>
    internal static bool InDefaultDomain()
    {
        return AppDomain.CurrentDomain.IsDefaultAppDomain();
    }

    /// <summary>
    /// The module runs in a domain besides the default one.
    /// </summary>
    internal static bool InOtherDomain()
    {
        return !AppDomain.CurrentDomain.IsDefaultAppDomain();
    }

    /// <summary>
    /// Initializes the default domain: the native startup runs here unless it already ran, and the
    /// domain then needs uninitializing.
    /// </summary>
    internal static void InitializeDefaultDomain()
    {
        firstProgressState = CrtImplementationDetails.Progress.State.Started;
        if (__native_startup_state == __enative_startup_state.__uninitialized)
        {
            __native_startup_state = __enative_startup_state.__initialized;
            cRuntimeStarted = true;
        }
        defaultDomainInitialized = true;
        nativeInitialized = true;
        defaultDomainNeedsUninitialize = true;
        firstProgressState = CrtImplementationDetails.Progress.State.Initialized;
    }

    /// <summary>
    /// The initialization proper: the default domain when it needs it, then the unload handler.
    /// </summary>
    internal static void InitializeModule(CrtImplementationDetails.LanguageSupport* support)
    {
        isDefaultDomain = InDefaultDomain();
        if (NeedsInitialization())
        {
            InitializeDefaultAppDomain(support);
        }
        InitializeUninitializer(support);
        moduleInitialized = 1;
    }

    /// <summary>
    /// Uninitializes the default domain for the last domain that leaves.
    /// </summary>
    internal static void UninitializeModule()
    {
        if (NeedsUninitialization())
        {
            UninitializeDefaultDomain(null);
            defaultDomainNeedsUninitialize = false;
            ResetFirstProgressState();
        }
        ResetInitializedFlag();
    }

    /// <summary>
    /// The error-message root holds a GCHandle in its 4 bytes: MessageRootSet sets its message,
    /// MessageRootValue reads it and MessageRootDestruct frees the handle.
    /// </summary>
    internal static void MessageRootSet(MessageRoot* root, string message)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)root);
        handle.Target = message;
    }

    internal static string MessageRootValue(MessageRoot* root)
    {
        return (string)((GCHandle)new IntPtr(*(int*)root)).Target;
    }

    internal static void MessageRootDestruct(MessageRoot* root)
    {
        ((GCHandle)new IntPtr(*(int*)root)).Free();
        *(int*)root = 0;
    }

    /// <summary>
    /// Runs the functions registered on the app domain's exit list, last first, each once, and
    /// empties the list.
    /// </summary>
    internal static void _app_exit_callback()
    {
        void** begin = __onexitbegin_app_domain;
        void** end = __onexitend_app_domain;
        __onexitbegin_app_domain = null;
        __onexitend_app_domain = null;
        __exit_list_size_app_domain = 0;
        while (begin != null && --end >= begin)
        {
            if (*end != null)
            {
                ((delegate*<void>)*end)();
            }
        }
    }

    /// <summary>
    /// The process's exit callback: what is still on the exit list runs now.
    /// </summary>
    internal static void _exit_callback()
    {
        _app_exit_callback();
    }
    #endregion
}

namespace CrtImplementationDetails
{
    internal class ModuleLoadException : Exception
    {
        internal ModuleLoadException(string message) : base(message) { }
        internal ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// A failure while cleaning up after a failed load: the first failure is the inner exception,
    /// the one from the clean-up is NestedException.
    /// </summary>
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        internal readonly Exception NestedException;

        internal ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
        {
            NestedException = nestedException;
        }
    }

    internal static class ModuleUninitializer
    {
        internal static class _ModuleUninitializer
        {
            /// <summary>
            /// The handler runs when the domain unloads or the process exits.
            /// </summary>
            internal static void AddHandler(EventHandler handler)
            {
                AppDomain.CurrentDomain.DomainUnload += handler;
                AppDomain.CurrentDomain.ProcessExit += handler;
            }
        }
    }
}
