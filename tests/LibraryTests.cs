using System;
using System.Collections.Generic;
using Xunit;
using C = Client.Module1;
using M = Module1;
using static System.Runtime.InteropServices.Marshal;

public unsafe class LibraryTests
{
    static byte* Zeroed(int size)
    {
        byte* p = (byte*)M.@new((uint)size);
        // Clearing every byte leaves all pointers null and all counts zero until a test sets them.
        for (int i = 0; i < size; i++) p[i] = 0;
        return p;
    }

    static int* I(void* p, int offset) => (int*)((byte*)p + offset);

    // A hash table: bucket array at bucketsAt, bucket count after it; buckets shrink after 8.
    static byte* Table(int size, int bucketsAt, int count)
    {
        // Each bucket is 24 bytes and gets the value 8 at its byte 20. The bucket pointer and the
        // bucket count are stored as two ints starting at bucketsAt, for example at offsets 8 and
        // 12 in the resource table. Storing a pointer as an int only works in a 32-bit process.
        byte* table = Zeroed(size), buckets = Zeroed(count * 24);
        for (int i = 0; i < count; i++) *I(buckets, i * 24 + 20) = 8;
        *I(table, bucketsAt) = (int)buckets;
        *I(table, bucketsAt + 4) = count;
        return table;
    }

    static void Near(float[] want, params float[] got)
    {
        // Compares to 5 decimal places, so float rounding in the rotation and normalization
        // results still passes.
        for (int i = 0; i < want.Length; i++) Assert.Equal(want[i], got[i], 5);
    }

    static MResID* Id(params ulong[] words)
    {
        // A 72-byte id holds eight 64-bit words from byte 8; its first 8 bytes stay zero.
        byte* id = Zeroed(72);
        for (int i = 0; i < 8; i++) *(ulong*)(id + 8 + i * 8) = words[i];
        return (MResID*)id;
    }

    [Fact]
    public void ResourceTableAddWalkAndDestroy()
    {
        // Pointers are stored as ints throughout, which requires a 32-bit process.
        Assert.Equal(4, IntPtr.Size);
        ResourceTable* table = (ResourceTable*)Table(112, 8, 2);
        byte* buckets = *(byte**)I(table, 8);
        // Both buckets get room for one entry before anything is inserted.
        M.Resize((ResourceBucket*)buckets, 1);
        M.Resize((ResourceBucket*)(buckets + 24), 1);
        var ids = new[] { Id(1, 2, 3, 4, 5, 6, 7, 8), Id(1, 2, 3, 4, 5, 6, 7, 9), Id(3, 2, 3, 4, 5, 6, 7, 8) };
        foreach (MResID* id in ids)
        {
            // The bucket is the id's hash modulo 2, times the 24-byte bucket stride.
            ResourceBucket* bucket = (ResourceBucket*)(buckets + M.HashResourceId(id) % 2 * 24);
            M.ReserveBlockSlot(bucket);
            // The new 80-byte node is the bucket's last: the data pointer is at bucket offset 4
            // and the count at 8. The id fills bytes 0 to 71 and the value pointer goes at byte
            // 72.
            byte* node = (byte*)*I(bucket, 4) + (*I(bucket, 8) - 1) * 80;
            M.CopyResourceId((MResID*)node, id);
            *(int*)(node + 72) = (int)Zeroed(4);
        }
        int seen = 0, walked = 0;
        ResourceTable.Iterator it = default;
        // The walk ends when the value pointer equals the sentinel at table offset 24. Only the
        // entry index is advanced here, yet all three nodes in both buckets are reached.
        // GetLoadedResource therefore carries the iterator into the next bucket when the index
        // runs past the end.
        for (MResLoadedRes** res; (res = M.GetLoadedResource(table, &it)) != (MResLoadedRes**)((byte*)table + 24); it.at.entry++)
        {
            MResID* id = M.GetResourceId(table, &it);
            Assert.True(res == (MResLoadedRes**)((byte*)id + 72));
            for (int i = 0; i < ids.Length; i++)
                if (M.ResourceIdEquals(ids[i], id)) seen |= 1 << i;
            walked++;
        }
        // seen has one bit per id, so 7 means all three ids were found, and 3 walked means no node
        // was visited twice.
        Assert.Equal((7, 3), (seen, walked));

        M.mresrsync = table;
        // MResRSyncDestroy works on the global mresrsync, so the table is installed there first;
        // the call then nulls the global.
        M.MResRSyncDestroy();
        Assert.True(M.mresrsync == null);
    }

    [Fact]
    public void HashArrayAddWalkAndTreeWalk()
    {
        // The bucket pointer is at offset 4, the count at 8, and the end sentinel at 20.
        ObjectArray* array = (ObjectArray*)Table(28, 4, 2);
        byte* buckets = *(byte**)I(array, 4);
        M.Resize((ObjectBucket*)buckets, 1);
        M.Resize((ObjectBucket*)(buckets + 24), 1);
        for (int id = 0; id < 5; id++)
        {
            // Ids 0, 2 and 4 go to the first bucket and ids 1 and 3 to the second. Each entry is
            // two ints, and 100 + id goes into the second int of the newest entry.
            ObjectBucket* bucket = (ObjectBucket*)(buckets + id % 2 * 24);
            C.ObjectBucketNoteInsert(bucket);
            ((int*)bucket->data)[bucket->count * 2 - 1] = 100 + id;
        }
        var walked = new List<int>();
        ObjectArray.Iterator it = default;
        for (CUZObject** p; (p = C.ObjectArrayIteratorValue(array, &it)) != (CUZObject**)((byte*)array + 20); C.IncrementObjectArrayIterator(array, &it))
            walked.Add(*(int*)p);
        // The walk goes bucket by bucket, in insert order within each bucket.
        Assert.Equal(new[] { 100, 102, 104, 101, 103 }, walked);

        // A string set: head node, then "b" at the root with "a" left and "c" right.
        byte* head = Zeroed(40), a = Zeroed(40), b = Zeroed(40), c = Zeroed(40);
        // Only the head gets byte 37 set to 1. Every node keeps its left, parent and right
        // pointers at offsets 0, 4 and 8.
        head[37] = 1;
        void Node(byte* n, byte* left, byte* parent, byte* right, string text)
        {
            *(byte**)n = left; *(byte**)(n + 4) = parent; *(byte**)(n + 8) = right;
            if (text != null) M.ConstructString(M.NodeString((std.set._Node*)n), (sbyte*)StringToHGlobalAnsi(text));
        }
        // The head's left, parent and right point to the smallest node, the root and the largest
        // node. Leaf children point back to the head.
        Node(head, a, b, c, null);
        Node(a, head, b, head, "a");
        Node(b, a, head, c, "b");
        Node(c, head, b, head, "c");
        // The tree is two ints with the head pointer second. Walking in order from a goes a, b, c
        // and then reaches the iterator TreeEnd gives, where the first ints match.
        int* tree = stackalloc int[] { 0, (int)head };
        std.tree_iterator end, at;
        M.TreeEnd((std.tree*)tree, &end);
        var texts = "";
        for (*(byte**)&at = a; *(int*)&at != *(int*)&end; M.IncrementTreeIterator(&at))
            texts += new string(M.StringData(M.NodeString(*(std.set._Node**)&at)));
        Assert.Equal("abc", texts);
    }

    [Fact]
    public void RotationAndVectors()
    {
        // 90 degrees about z as a quaternion (w, x, y, z).
        MQuaternion q = default;
        // Setting w and z to √0.5 means cos 45° and sin 45°, that is, a 90-degree turn about z.
        q.vector[0] = q.vector[3] = (float)Math.Sqrt(0.5);
        MMatrix m;
        C.MQuaternionToRotationMatrix(&q, &m);
        // The 3x3 rotation is read from m.matrix starting at index 1, so d[row][col] takes
        // m.matrix[1 + col * 3 + row]. The fourth column and the fourth row stay zero.
        dMatrix d;
        // Row i of the Newton matrix is the image of axis i: column i of the 3x3 block.
        for (int i = 0; i < 16; i++)
            ((float*)M.GetMatrixRow(&d, i / 4))[i % 4] = i < 12 && i % 4 < 3 ? m.matrix[1 + i % 4 * 3 + i / 4] : 0;
        float* x = stackalloc float[] { 1, 0, 0, 0 };
        float* r = stackalloc float[4];
        // Rotating the x axis 90 degrees about z gives the y axis.
        M.RotateVector(&d, (dVector*)r, (dVector*)x);
        Near(new[] { 0f, 1f, 0f, 1f }, r[0], r[1], r[2], r[3]);
        // The cross product of rows 0 and 1 (the images of x and y) is the z axis, (0, 0, 1).
        M.CrossProduct(M.GetMatrixRow(&d, 0), (dVector*)r, M.GetMatrixRow(&d, 1));
        Near(new[] { 0f, 0f, 1f }, r[0], r[1], r[2]);

        float px = 9, py = -2, pz = 5;
        Vector3 p, step = new Vector3 { x = 3, y = 4 }, lo = new Vector3 { x = -4, y = -4 }, hi = new Vector3 { x = 4, y = 4 };
        // (3, 4) normalizes to (0.6, 0.8), so p becomes (9.6, -1.2, 5). Clipping pulls x to 4 and
        // keeps y at -1.2. z stays at 5 even though lo and hi both have z = 0. The normalized step
        // has length 1.
        C.AddVector3(C.ConstructVector3(&p, &px, &py, &pz), C.NormalizeVector3(&step));
        C.ClipPointToRectangle(&p, &lo, &hi);
        Near(new[] { 4f, -1.2f, 5f, 1f }, p.x, p.y, p.z, C.Vector3Length(&step));
    }

    [Fact]
    public void TableGrowsAndShrinksAndWalkEndsAtEndSlot()
    {
        Message message = default;
        // syncx is set to 2, the lower limit the capacity shrinks back to.
        message.syncx = 2;
        M.Resize(&message, 2);
        var capacities = new List<int>();
        for (int i = 0; i < 5; i++)
        {
            C.MessageNoteInsert(&message);
            ((long*)message.data)[i] = i;
            // The capacity doubles whenever the count passes it: counts 1 to 5 give capacities 2,
            // 2, 4, 4, 8.
            capacities.Add(message.sizex);
        }
        // Back to one record, then inserts below half of 8 until the limit of 2 is reached.
        message.count = 1;
        // With the count reset to 1, the inserts to counts 2 and 3 keep the capacity at 8, and the
        // insert to count 4 halves it to 4.
        for (int i = 0; i < 3; i++)
        {
            C.MessageNoteInsert(&message);
            capacities.Add(message.sizex);
        }
        Assert.Equal(new[] { 2, 2, 4, 4, 8, 8, 8, 4 }, capacities);
        // Both resizes keep the first four records in order.
        for (int i = 0; i < 4; i++) Assert.Equal(i, ((long*)message.data)[i]);

        // A job map with one job in the first of three buckets: the walk skips the empty ones.
        JobMap* jobs = (JobMap*)Table(40, 8, 3);
        JobBucket* bucket = *(JobBucket**)I(jobs, 8);
        M.Resize(bucket, 1);
        // The entry's 64-bit key 7 sits at its start and its value pointer at byte 8.
        M.TableNoteInsert(bucket);
        *(ulong*)*I(bucket, 4) = 7;
        *I((void*)*I(bucket, 4), 8) = (int)Zeroed(4);
        JobMap.Iterator it = default;
        // A default iterator starts at bucket 0, entry 0, which is the job. Once the entry is
        // bumped, the accessors skip the two empty buckets. They land on the end sentinels at
        // offset 24 for the value and 32 for the key, with the bucket index equal to the count, 3.
        Assert.Equal(7UL, *M.JobMapIteratorKey(jobs, &it));
        it.at.entry++;
        Assert.True(M.JobMapIteratorValue(jobs, &it) == (MAsyncJob**)((byte*)jobs + 24));
        Assert.True(M.JobMapIteratorKey(jobs, &it) == (ulong*)((byte*)jobs + 32));
        Assert.Equal(3u, it.at.bucket);
        // The map is passed cast to MGameCentral*, and the call leaves the bucket count at offset
        // 12 at zero.
        M.GameCentralDestroy((MGameCentral*)jobs);
        Assert.Equal(0, *I(jobs, 12));
    }

    [Fact]
    public void KeyRoundTripsAndPermutedIdsHashAlike()
    {
        StringKey* key = (StringKey*)Zeroed(520), back = (StringKey*)Zeroed(520);
        // The key text starts at byte 4 of the 520-byte key. 8 bytes copy the four UTF-16
        // characters without a terminator, so the zeroed block supplies it.
        fixed (char* text = "Key1") Buffer.MemoryCopy(text, (byte*)key + 4, 8, 8);
        byte* buffer = Zeroed(16);
        // The buffer keeps its begin pointer at offset 4 and its end at 8. The key takes 10 bytes
        // and the three Model2 counters 12 more, 22 in all.
        M.SerializeKey(key, (MSerializeBuffer*)buffer);
        Model2 model = new Model2 { iCmdCnt = 5, iCmdCnt2 = 6, iCmdCnt3 = 7 };
        C.SerializeModel2(&model, (MSerializeBuffer*)buffer);
        byte* begin = *(byte**)(buffer + 4);
        Assert.Equal(22, (int)(*(byte**)(buffer + 8) - begin));
        MUnserializeBuffer input = new MUnserializeBuffer { data = begin, size = 22 };
        // UnserializeKey consumes exactly the key's 10 bytes, leaving the position at the Model2
        // data.
        M.UnserializeKey(back, &input);
        Assert.Equal("Key1", new string((char*)((byte*)back + 4)));
        Assert.Equal(10u, input.position);
        int* counters = (int*)(begin + 10);
        Assert.Equal(new[] { 5, 6, 7 }, new[] { counters[0], counters[1], counters[2] });

        MResID* id = Id(1, 2, 3, 4, 5, 6, 7, 8), permuted = Id(2, 1, 3, 4, 5, 6, 7, 8), copy = (MResID*)Zeroed(72);
        // Swapping the first two words leaves the hash unchanged, but ResourceIdEquals still tells
        // the two ids apart.
        Assert.Equal(M.HashResourceId(id), M.HashResourceId(permuted));
        Assert.False(M.ResourceIdEquals(id, permuted));
        // CopyResourceId returns its destination, so the copy can be compared in place.
        Assert.True(M.ResourceIdEquals(id, M.CopyResourceId(copy, id)));
    }

    [Fact]
    public void RandomSequenceAndZeroVectorNormalize()
    {
        MRand a = new MRand { seed = 1 }, b = new MRand { seed = 1 };
        Assert.Equal(25u, M.NextRandom(&a, 100));
        var seeds = new List<uint> { a.seed };
        for (int i = 0; i < 2; i++)
        {
            M.NextRandom(&a, 100);
            seeds.Add(a.seed);
        }
        // Each seed is 16807 times the previous one modulo 2^31 - 1. From 1 this gives 16807, then
        // 16807², then 16807³ reduced to 1622650073.
        Assert.Equal(new uint[] { 16807, 282475249, 1622650073 }, seeds);
        C.NextRandomFloat(&b, 1f);
        C.NextRandomFloat(&b, 1f);
        Assert.InRange(C.NextRandomFloat(&b, 2f, 10f), 2f, 10f);
        // b takes three draws, the same as a's three calls, so matching seeds show that every
        // float draw, ranged or not, advances the seed exactly once.
        Assert.Equal(a.seed, b.seed);

        Vector3 zero = default;
        Vector2 zero2 = default;
        // Normalizing a zero-length vector yields NaN components rather than zeros.
        C.NormalizeVector3(&zero);
        C.NormalizeVector2(&zero2);
        Assert.True(float.IsNaN(zero.x) && float.IsNaN(zero.y) && float.IsNaN(zero.z) && float.IsNaN(zero2.x));
    }
}
