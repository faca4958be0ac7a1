/*
 * Supplies low-level helpers that work on raw memory at fixed byte offsets: float math wrappers,
 * 16-byte vector and matrix arithmetic, a profile-string read, input processing, and accessors for
 * several bucketed hash tables used by resources and audio. UpdateInput drains a queue of 28-byte
 * records inside the input object into per-code press and release counters and a bounded event
 * list, then clears the queue, so it is meant to run once per batch of queued records. The table
 * accessors share one walk: check the (bucket, node) iterator, advance it once with IteratorNext
 * if it is invalid, and otherwise fall back to a slot inside the table. Resource ids are copied,
 * compared and hashed over the same 64 bytes, and string keys are compared and hashed as
 * null-terminated UTF-16. InitializeAudioManager seeds the audio manager and resets the counter
 * that CreateJukebox draws ids from, and ShutdownAudioManager releases its contents.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;

internal partial class Module1{
    #region intrinsics
    /// <summary>
    /// Each wrapper computes in double through System.Math and rounds the result once to float;
    /// fabsf only clears the sign, so its result is exact.
    /// </summary>
    internal static float fabsf(float _X) { return (float)Math.Abs(_X); }
    internal static float atan2f(float _Y, float _X) { return (float)Math.Atan2(_Y, _X); }
    internal static float cos(float _X) { return (float)Math.Cos(_X); }
    internal static float sin(float _X) { return (float)Math.Sin(_X); }
    #endregion

    /// <summary>
    /// Rows are 16 bytes (four floats), so index 2 yields matrix+32. The index is not
    /// range-checked, and the returned pointer points into the matrix rather than at a copy of the
    /// row.
    /// </summary>
    internal static unsafe dVector *GetMatrixRow (dMatrix *matrix, int index){
        return (dVector*)((byte*)matrix + index * 16);
    }
    /// <summary>
    /// Treats the first three rows as basis vectors and returns vector.x*row0 + vector.y*row1 +
    /// vector.z*row2, ignoring row 3 and the input w. With an identity matrix the result equals the
    /// input with w forced to 1. Result's x is stored before y and z read vector.x, so result and
    /// vector must be different memory.
    /// </summary>
    internal static unsafe dVector *RotateVector (dMatrix *matrix, dVector *result, dVector *vector){
        *((float*)result) = *((float*)((byte*)matrix + 16)) * *((float*)((byte*)vector + 4)) + *((float*)vector) * *((float*)matrix) + *((float*)((byte*)matrix + 32)) * *((float*)((byte*)vector + 8));
        *((float*)((byte*)result + 4)) = *((float*)((byte*)matrix + 4)) * *((float*)vector) + *((float*)((byte*)matrix + 20)) * *((float*)((byte*)vector + 4)) + *((float*)((byte*)matrix + 36)) * *((float*)((byte*)vector + 8));
        *((float*)((byte*)result + 8)) = *((float*)((byte*)matrix + 8)) * *((float*)vector) + *((float*)((byte*)matrix + 24)) * *((float*)((byte*)vector + 4)) + *((float*)((byte*)matrix + 40)) * *((float*)((byte*)vector + 8));
        *((float*)((byte*)result + 12)) = 1;
        // Returning the result pointer lets calls be nested as arguments to other helpers.
        return result;
    }
    /// <summary>
    /// Components are 4-byte floats, so indices 0 to 3 give x, y, z and w; index 2 points at
    /// vector+8.
    /// </summary>
    internal static unsafe float *GetVectorComponent (dVector *vector, int index){
        return (float*)((byte*)vector + index * 4);
    }
    /// <summary>
    /// Computes vector × other in that order, so (1,0,0) × (0,1,0) gives (0,0,1), and swapping the
    /// operands flips the sign. Result's x is written before both inputs' x components are read for
    /// y and z, so result must not share memory with either input.
    /// </summary>
    internal static unsafe dVector *CrossProduct (dVector *vector, dVector *result, dVector *other){
        // w is read before any store and carried over from the first operand, unlike RotateVector,
        // which sets it to 1.
        float w = *((float*)((byte*)vector + 12));
        *((float*)result) = *((float*)((byte*)other + 8)) * *((float*)((byte*)vector + 4)) - *((float*)((byte*)other + 4)) * *((float*)((byte*)vector + 8));
        *((float*)((byte*)result + 4)) = *((float*)other) * *((float*)((byte*)vector + 8)) - *((float*)((byte*)other + 8)) * *((float*)vector);
        *((float*)((byte*)result + 8)) = *((float*)vector) * *((float*)((byte*)other + 4)) - *((float*)((byte*)vector + 4)) * *((float*)other);
        *((float*)((byte*)result + 12)) = w;
        return result;
    }
    /// <summary>
    /// Performs no initialisation and returns the same pointer; DestroyConfigFile below likewise
    /// does nothing, so the pair frees nothing.
    /// </summary>
    internal static unsafe MConfigFile *ConstructConfigFile (MConfigFile *config){
        return config;
    }
    internal static unsafe void DestroyConfigFile (MConfigFile *config){
    }
    /// <summary>
    /// The null-terminated wide path at the start of config names the profile file. The value, or
    /// def, is written to a buffer 2048 bytes into config, with 16384 passed as its size in chars.
    /// Every call reuses that buffer, so a pointer returned earlier then shows the newest value.
    /// </summary>
    internal static unsafe char *ReadConfigString (MConfigFile *config, char *section, char *key, char *def){
        MConfigFile *buffer = (MConfigFile*)((byte*)config + 2048);
        Module1.GetPrivateProfileStringW(section, key, def, (char*)buffer, 16384, (char*)config);
        return (char*)buffer;
    }
    /// <summary>
    /// Layout used here: queued record count at 34496, with 28-byte records from 5828; entry points
    /// 4 bytes in, so the type is at entry-4. Output event list of (code, flag) pairs at 34508,
    /// holding at most 1024, count at 42700. There are 528 counter pairs at 42704 indexed by code:
    /// the first int counts flag-0 events, the second flag-1. The byte at 2652+code is set to -1 by
    /// type 256 and to 0 by type 257, and nothing here clears it, so it persists across calls.
    /// </summary>
    internal static unsafe int UpdateInput (MInput *input){
        int type;
        uint processed;
        MInput *entry;
        // Zeroing 528 pairs of 8 bytes covers codes 0 to 527, so the counters reflect only the
        // records processed in this call. Per-device codes reach device*8+274, which stays below
        // 528 only for device indices up to 31 (31*8+274 = 522).
        uint remaining = 528;
        MInput *state = (MInput*)((byte*)input + 42704);
        *((int*)((byte*)input + 42700)) = 0;
        do{
            *((int*)state) = 0;
            *((int*)((byte*)state + 4)) = 0;
            state = (MInput*)((byte*)state + 8);
            remaining--;
        }while (remaining > 0);
        processed = 0;
        // Compared as uint, so a zero count skips the loop; the do-while below therefore always
        // starts with at least one record.
        if (0 < (uint)*((int*)((byte*)input + 34496))){
            entry = (MInput*)((byte*)input + 5832);
            do{
                // Types 256 and 257 carry a code in the field at entry+4. Type 0 carries a device
                // index in entry+0 and a bit mask in entry+4. Any other type is skipped but still
                // counted as processed.
                type = *((int*)((byte*)entry - 4));
                if (type != 0){
                    if (type == 256){
                        // Once 1024 events are listed, further ones are dropped, but the counters
                        // and the byte array are still updated.
                        if ((uint)*((int*)((byte*)input + 42700)) < 1024){
                            *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8)) = *((int*)((byte*)entry + 4));
                            *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8 + 4)) = 0;
                            *((int*)((byte*)input + 42700)) = *((int*)((byte*)input + 42700)) + 1;
                        }
                        // The counter and byte update depend on the field at entry+0 being below
                        // 256, and they use the code from entry+4 as the index.
                        if ((uint)*((int*)entry) < 256){
                            *((int*)((byte*)input + *((int*)((byte*)entry + 4)) * 8 + 42704)) = *((int*)((byte*)input + *((int*)((byte*)entry + 4)) * 8 + 42704)) + 1;
                            *((sbyte*)((byte*)input + *((int*)((byte*)entry + 4)) + 2652)) = -1;
                        }
                    }else{
                        // Type 257 mirrors type 256 with flag 1: the event is listed as (code, 1),
                        // the code's second counter is raised and its byte is reset to 0.
                        if (type == 257){
                            if ((uint)*((int*)((byte*)input + 42700)) < 1024){
                                *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8)) = *((int*)((byte*)entry + 4));
                                *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8 + 4)) = 1;
                                *((int*)((byte*)input + 42700)) = *((int*)((byte*)input + 42700)) + 1;
                            }
                            if ((uint)*((int*)entry) < 256){
                                *((int*)((byte*)input + *((int*)((byte*)entry + 4)) * 8 + 42708)) = *((int*)((byte*)input + *((int*)((byte*)entry + 4)) * 8 + 42708)) + 1;
                                *((sbyte*)((byte*)input + *((int*)((byte*)entry + 4)) + 2652)) = 0;
                            }
                        }
                    }
                }else{
                    // Each pair of mask bits maps to one code family: bits 1/2 use code 264 and
                    // device*8+272, bits 4/8 use 265 and device*8+273, bits 16/32 use 266 and
                    // device*8+274. The lower bit of each pair lists flag 0, the higher flag 1.
                    // For device 1 with bit 1 set, (264,0) and (280,0) are listed and the first
                    // ints of pairs 264 (at 44816) and 280 (at 44880+64) are raised. Several bits
                    // can be set in one record.
                    if ((*((int*)((byte*)entry + 4)) & 1) != 0){
                        if ((uint)*((int*)((byte*)input + 42700)) < 1024){
                            *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8)) = 264;
                            *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8 + 4)) = 0;
                            *((int*)((byte*)input + 42700)) = *((int*)((byte*)input + 42700)) + 1;
                            // The device-specific event is listed only when the shared one fit.
                            // With exactly one slot free, the shared event is listed alone.
                            if ((uint)*((int*)((byte*)input + 42700)) < 1024){
                                *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8)) = *((int*)entry) * 8 + 272;
                                *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8 + 4)) = 0;
                                *((int*)((byte*)input + 42700)) = *((int*)((byte*)input + 42700)) + 1;
                            }
                        }
                        *((int*)((byte*)input + 44816)) = *((int*)((byte*)input + 44816)) + 1;
                        *((int*)((byte*)input + *((int*)entry) * 64 + 44880)) = *((int*)((byte*)input + *((int*)entry) * 64 + 44880)) + 1;
                    }
                    // Bit 2 is the flag-1 counterpart of bit 1: the same two codes are listed with
                    // flag 1, and the second ints of pairs 264 and device*8+272 are raised (44820
                    // and 44884+device*64).
                    if ((*((int*)((byte*)entry + 4)) & 2) != 0){
                        if ((uint)*((int*)((byte*)input + 42700)) < 1024){
                            *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8)) = 264;
                            *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8 + 4)) = 1;
                            *((int*)((byte*)input + 42700)) = *((int*)((byte*)input + 42700)) + 1;
                            if ((uint)*((int*)((byte*)input + 42700)) < 1024){
                                *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8)) = *((int*)entry) * 8 + 272;
                                *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8 + 4)) = 1;
                                *((int*)((byte*)input + 42700)) = *((int*)((byte*)input + 42700)) + 1;
                            }
                        }
                        *((int*)((byte*)input + 44820)) = *((int*)((byte*)input + 44820)) + 1;
                        *((int*)((byte*)input + *((int*)entry) * 64 + 44884)) = *((int*)((byte*)input + *((int*)entry) * 64 + 44884)) + 1;
                    }
                    // Bits 4 and 8 repeat the pattern for code 265 and device*8+273, whose counter
                    // pairs sit at 44824 and 44888+device*64.
                    if ((*((int*)((byte*)entry + 4)) & 4) != 0){
                        if ((uint)*((int*)((byte*)input + 42700)) < 1024){
                            *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8)) = 265;
                            *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8 + 4)) = 0;
                            *((int*)((byte*)input + 42700)) = *((int*)((byte*)input + 42700)) + 1;
                            if ((uint)*((int*)((byte*)input + 42700)) < 1024){
                                *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8)) = *((int*)entry) * 8 + 273;
                                *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8 + 4)) = 0;
                                *((int*)((byte*)input + 42700)) = *((int*)((byte*)input + 42700)) + 1;
                            }
                        }
                        *((int*)((byte*)input + 44824)) = *((int*)((byte*)input + 44824)) + 1;
                        *((int*)((byte*)input + *((int*)entry) * 64 + 44888)) = *((int*)((byte*)input + *((int*)entry) * 64 + 44888)) + 1;
                    }
                    // Flag-1 side for code 265, raising the second ints at 44828 and
                    // 44892+device*64.
                    if ((*((int*)((byte*)entry + 4)) & 8) != 0){
                        if ((uint)*((int*)((byte*)input + 42700)) < 1024){
                            *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8)) = 265;
                            *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8 + 4)) = 1;
                            *((int*)((byte*)input + 42700)) = *((int*)((byte*)input + 42700)) + 1;
                            if ((uint)*((int*)((byte*)input + 42700)) < 1024){
                                *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8)) = *((int*)entry) * 8 + 273;
                                *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8 + 4)) = 1;
                                *((int*)((byte*)input + 42700)) = *((int*)((byte*)input + 42700)) + 1;
                            }
                        }
                        *((int*)((byte*)input + 44828)) = *((int*)((byte*)input + 44828)) + 1;
                        *((int*)((byte*)input + *((int*)entry) * 64 + 44892)) = *((int*)((byte*)input + *((int*)entry) * 64 + 44892)) + 1;
                    }
                    // Bits 16 and 32 do the same for code 266 and device*8+274, with counters at
                    // 44832 and 44896+device*64.
                    if ((*((int*)((byte*)entry + 4)) & 16) != 0){
                        if ((uint)*((int*)((byte*)input + 42700)) < 1024){
                            *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8)) = 266;
                            *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8 + 4)) = 0;
                            *((int*)((byte*)input + 42700)) = *((int*)((byte*)input + 42700)) + 1;
                            if ((uint)*((int*)((byte*)input + 42700)) < 1024){
                                *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8)) = *((int*)entry) * 8 + 274;
                                *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8 + 4)) = 0;
                                *((int*)((byte*)input + 42700)) = *((int*)((byte*)input + 42700)) + 1;
                            }
                        }
                        *((int*)((byte*)input + 44832)) = *((int*)((byte*)input + 44832)) + 1;
                        *((int*)((byte*)input + *((int*)entry) * 64 + 44896)) = *((int*)((byte*)input + *((int*)entry) * 64 + 44896)) + 1;
                    }
                    if ((*((int*)((byte*)entry + 4)) & 32) != 0){
                        if ((uint)*((int*)((byte*)input + 42700)) < 1024){
                            *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8)) = 266;
                            *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8 + 4)) = 1;
                            *((int*)((byte*)input + 42700)) = *((int*)((byte*)input + 42700)) + 1;
                            if ((uint)*((int*)((byte*)input + 42700)) < 1024){
                                *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8)) = *((int*)entry) * 8 + 274;
                                *((int*)((byte*)input + 34508 + *((int*)((byte*)input + 42700)) * 8 + 4)) = 1;
                                *((int*)((byte*)input + 42700)) = *((int*)((byte*)input + 42700)) + 1;
                            }
                        }
                        *((int*)((byte*)input + 44836)) = *((int*)((byte*)input + 44836)) + 1;
                        *((int*)((byte*)input + *((int*)entry) * 64 + 44900)) = *((int*)((byte*)input + *((int*)entry) * 64 + 44900)) + 1;
                    }
                }
                // A record counts as processed whether or not its type matched.
                processed++;
                // Records are 28 bytes apart, so the n-th record's entry pointer is
                // input+5832+28*n.
                entry = (MInput*)((byte*)entry + 28);
            }while (processed < (uint)*((int*)((byte*)input + 34496)));
        }
        *((int*)((byte*)input + 34496)) = 0;
        // The queue count was cleared just before this, so the same records are not processed
        // again; the return value is always 0.
        return 0;
    }
    /// <summary>
    /// Releases the collision handle stored at offset 132 through the global world
    /// mnewtonpermanentworld. The stored handle is left in place, and the result is always 0.
    /// </summary>
    internal static unsafe int ReleaseCollision (MNewtonCollision *collision){
        Module1.NewtonReleaseCollision(mnewtonpermanentworld, *((NewtonCollision**)((byte*)collision + 132)));
        return 0;
    }
    /// <summary>
    /// The iterator is (block index, node index). A valid position is read directly. Otherwise
    /// IteratorNext updates the iterator and the lookup is tried once more. Nodes are 80 bytes,
    /// with the value pointer at 72.
    /// </summary>
    internal static unsafe MResLoadedRes **GetLoadedResource (ResourceTable *table, ResourceTable.Iterator *iterator){
        // Table layout: bucket array at table+8 and bucket count at table+12. Each bucket is 24
        // bytes, with its node array at +4 and its node count at +8. The iterator's first uint is
        // the bucket index and its second the node index.
        uint blockIndex = *((uint*)iterator);
        uint nodeIndex;
        ResourceBucket *block;
        if (blockIndex < (uint)*((int*)((byte*)table + 12))){
            block = (ResourceBucket*)(*((byte**)((byte*)table + 8)) + blockIndex * 24);
            nodeIndex = *((uint*)((byte*)iterator + 4));
            if (nodeIndex < (uint)*((int*)((byte*)block + 8))){
                // Node index 2 yields nodes+232, the value slot of the third 80-byte node
                // (2*80+72).
                return (MResLoadedRes**)(*((byte**)((byte*)block + 4)) + nodeIndex * 80 + 72);
            }
        }
        // The caller's iterator changes only when its position is invalid; a valid position is
        // returned without moving it.
        Module1.IteratorNext(table, iterator);
        blockIndex = *((uint*)iterator);
        if (blockIndex < (uint)*((int*)((byte*)table + 12))){
            block = (ResourceBucket*)(*((byte**)((byte*)table + 8)) + blockIndex * 24);
            nodeIndex = *((uint*)((byte*)iterator + 4));
            if (nodeIndex < (uint)*((int*)((byte*)block + 8))){
                return (MResLoadedRes**)(*((byte**)((byte*)block + 4)) + nodeIndex * 80 + 72);
            }
        }
        // When both tries fail, the caller gets a slot inside the table itself rather than a node,
        // and the iterator keeps whatever IteratorNext left in it.
        return (MResLoadedRes**)((byte*)table + 24);
    }
    /// <summary>
    /// Reserving first raises the count and may move the element array, so the entry address is
    /// computed afterwards from the pointer at list+4. With a count of 3 after reserving, the entry
    /// is data+144, the last 72-byte slot. Only bytes 8 to 71 are copied, the span ResourceIdEquals
    /// and HashResourceId read.
    /// </summary>
    internal static unsafe void AddResourceId (ResourceIdList *list, MResID *id){
        Module1.ReserveResourceIdSlot(list);
        MResID* entry = (MResID*)(*((byte**)((byte*)list + 4)) + *((int*)((byte*)list + 8)) * 72 - 72);
        *((long*)((byte*)entry + 8)) = *((long*)((byte*)id + 8));
        *((long*)((byte*)entry + 16)) = *((long*)((byte*)id + 16));
        *((long*)((byte*)entry + 24)) = *((long*)((byte*)id + 24));
        *((long*)((byte*)entry + 32)) = *((long*)((byte*)id + 32));
        *((long*)((byte*)entry + 40)) = *((long*)((byte*)id + 40));
        *((long*)((byte*)entry + 48)) = *((long*)((byte*)id + 48));
        *((long*)((byte*)entry + 56)) = *((long*)((byte*)id + 56));
        *((long*)((byte*)entry + 64)) = *((long*)((byte*)id + 64));
    }
    /// <summary>
    /// When the count reaches capacity, Resize gets double the capacity, e.g. 8 becomes 16, and
    /// then the count is raised by one. The counter at 16 is reset whenever Resize is called and
    /// rises only while the count stays below half capacity. When that counter equals the limit at
    /// 20, Resize is passed half the capacity.
    /// </summary>
    internal static unsafe void ReserveResourceIdSlot (ResourceIdList *list){
        // Fields used: count at +8, capacity at +12, shrink counter at +16 and its limit at +20.
        uint capacity = (uint)*((int*)((byte*)list + 12));
        if ((uint)*((int*)((byte*)list + 8)) >= capacity){
            // Growth happens only when the list is full: with count 8 and capacity 8, 16 is
            // requested before the count becomes 9.
            Module1.Resize(list, capacity << 1);
            *((int*)((byte*)list + 16)) = 0;
        }
        *((int*)((byte*)list + 8)) = *((int*)((byte*)list + 8)) + 1;
        // Half is taken from the capacity after any growth. With capacity 16 and count 9, 9 is not
        // below 8, so the counter does not rise.
        uint half = (uint)*((int*)((byte*)list + 12)) >> 1;
        if (half > 0){
            // The limit test runs before this call's increment, so a shrink happens on the call
            // after the counter reaches the limit, and the counter restarts at 0.
            if (*((int*)((byte*)list + 16)) == *((int*)((byte*)list + 20))){
                Module1.Resize(list, half);
                *((int*)((byte*)list + 16)) = 0;
            }
            // Compared against the capacity as it is now, which may have just been halved. With
            // capacity 16 and count 3, the counter rises because 3 < 8.
            if ((uint)*((int*)((byte*)list + 8)) < (uint)*((int*)((byte*)list + 12)) >> 1){
                *((int*)((byte*)list + 16)) = *((int*)((byte*)list + 16)) + 1;
            }
        }
    }
    /// <summary>
    /// Same bucket walk as GetLoadedResource, but it returns the start of the 80-byte node, whose
    /// bytes 8 to 71 hold the id; past the end the result is table+32.
    /// </summary>
    internal static unsafe MResID *GetResourceId (ResourceTable *table, ResourceTable.Iterator *iterator){
        uint blockIndex = *((uint*)iterator);
        uint nodeIndex;
        ResourceBucket *block;
        if (blockIndex < (uint)*((int*)((byte*)table + 12))){
            block = (ResourceBucket*)(*((byte**)((byte*)table + 8)) + blockIndex * 24);
            nodeIndex = *((uint*)((byte*)iterator + 4));
            if (nodeIndex < (uint)*((int*)((byte*)block + 8))){
                return (MResID*)(*((byte**)((byte*)block + 4)) + nodeIndex * 80);
            }
        }
        Module1.IteratorNext(table, iterator);
        blockIndex = *((uint*)iterator);
        if (blockIndex < (uint)*((int*)((byte*)table + 12))){
            block = (ResourceBucket*)(*((byte**)((byte*)table + 8)) + blockIndex * 24);
            nodeIndex = *((uint*)((byte*)iterator + 4));
            if (nodeIndex < (uint)*((int*)((byte*)block + 8))){
                return (MResID*)(*((byte**)((byte*)block + 4)) + nodeIndex * 80);
            }
        }
        return (MResID*)((byte*)table + 32);
    }
    /// <summary>
    /// Same growth rule as ReserveResourceIdSlot, using Resize.
    /// </summary>
    internal static unsafe void ReserveBlockSlot (ResourceBucket *list){
        // Offsets match ResourceIdList: count at +8, capacity at +12, counter at +16, limit at
        // +20. For equal field values the two functions therefore behave alike.
        uint capacity = (uint)*((int*)((byte*)list + 12));
        if ((uint)*((int*)((byte*)list + 8)) >= capacity){
            Module1.Resize(list, capacity << 1);
            *((int*)((byte*)list + 16)) = 0;
        }
        *((int*)((byte*)list + 8)) = *((int*)((byte*)list + 8)) + 1;
        uint half = (uint)*((int*)((byte*)list + 12)) >> 1;
        if (half > 0){
            if (*((int*)((byte*)list + 16)) == *((int*)((byte*)list + 20))){
                Module1.Resize(list, half);
                *((int*)((byte*)list + 16)) = 0;
            }
            if ((uint)*((int*)((byte*)list + 8)) < (uint)*((int*)((byte*)list + 12)) >> 1){
                *((int*)((byte*)list + 16)) = *((int*)((byte*)list + 16)) + 1;
            }
        }
    }
    /// <summary>
    /// Copies bytes 8 to 75 of the 80-byte node: the 64-byte id and the 4-byte value at 72. Bytes 0
    /// to 7 and 76 to 79 of node keep their old contents.
    /// </summary>
    internal static unsafe ResourceTable.MHashNode *CopyResourceNode (ResourceTable.MHashNode *node, ResourceTable.MHashNode *other){
        *((long*)((byte*)node + 8)) = *((long*)((byte*)other + 8));
        *((long*)((byte*)node + 16)) = *((long*)((byte*)other + 16));
        *((long*)((byte*)node + 24)) = *((long*)((byte*)other + 24));
        *((long*)((byte*)node + 32)) = *((long*)((byte*)other + 32));
        *((long*)((byte*)node + 40)) = *((long*)((byte*)other + 40));
        *((long*)((byte*)node + 48)) = *((long*)((byte*)other + 48));
        *((long*)((byte*)node + 56)) = *((long*)((byte*)other + 56));
        *((long*)((byte*)node + 64)) = *((long*)((byte*)other + 64));
        *((int*)((byte*)node + 72)) = *((int*)((byte*)other + 72));
        return node;
    }
    /// <summary>
    /// Copies the same 64 bytes (8 to 71) that ResourceIdEquals compares and leaves target's first
    /// 8 bytes unchanged, so a copy compares equal to its source.
    /// </summary>
    internal static unsafe MResID *CopyResourceId (MResID *target, MResID *source){
        *((long*)((byte*)target + 8)) = *((long*)((byte*)source + 8));
        *((long*)((byte*)target + 16)) = *((long*)((byte*)source + 16));
        *((long*)((byte*)target + 24)) = *((long*)((byte*)source + 24));
        *((long*)((byte*)target + 32)) = *((long*)((byte*)source + 32));
        *((long*)((byte*)target + 40)) = *((long*)((byte*)source + 40));
        *((long*)((byte*)target + 48)) = *((long*)((byte*)source + 48));
        *((long*)((byte*)target + 56)) = *((long*)((byte*)source + 56));
        *((long*)((byte*)target + 64)) = *((long*)((byte*)source + 64));
        return target;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ResourceIdEquals (MResID *left, MResID *right){
        // Compares eight 8-byte fields in order and stops at the first mismatch; bytes 0 to 7 take
        // no part.
        return *((long*)((byte*)left + 8)) == *((long*)((byte*)right + 8)) && *((long*)((byte*)left + 16)) == *((long*)((byte*)right + 16)) && *((long*)((byte*)left + 24)) == *((long*)((byte*)right + 24)) && *((long*)((byte*)left + 32)) == *((long*)((byte*)right + 32)) && *((long*)((byte*)left + 40)) == *((long*)((byte*)right + 40)) && *((long*)((byte*)left + 48)) == *((long*)((byte*)right + 48)) && *((long*)((byte*)left + 56)) == *((long*)((byte*)right + 56)) && *((long*)((byte*)left + 64)) == *((long*)((byte*)right + 64));
    }
    /// <summary>
    /// Folds each of the eight 64-bit fields into 32 bits by XORing its high and low halves, then
    /// XORs all of them. A single nonzero field 0x0000000100000002 gives 1 ^ 2 = 3. Equal ids
    /// always hash equal, and because XOR ignores order, ids whose fields are permuted hash the
    /// same.
    /// </summary>
    internal static unsafe uint HashResourceId (MResID *id){
        ulong value64 = (ulong)*((long*)((byte*)id + 64));
        ulong value56 = (ulong)*((long*)((byte*)id + 56));
        ulong value48 = (ulong)*((long*)((byte*)id + 48));
        ulong value40 = (ulong)*((long*)((byte*)id + 40));
        ulong value32 = (ulong)*((long*)((byte*)id + 32));
        ulong value24 = (ulong)*((long*)((byte*)id + 24));
        ulong value16 = (ulong)*((long*)((byte*)id + 16));
        ulong value8 = (ulong)*((long*)((byte*)id + 8));
        return (uint)(value8 >> 32) ^ (uint)(value16 >> 32) ^ (uint)(value24 >> 32) ^ (uint)(value32 >> 32) ^ (uint)(value40 >> 32) ^ (uint)(value48 >> 32) ^ (uint)(value56 >> 32) ^ (uint)(value64 >> 32) ^ (uint)value8 ^ (uint)value16 ^ (uint)value24 ^ (uint)value32 ^ (uint)value40 ^ (uint)value48 ^ (uint)value56 ^ (uint)value64;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool KeyEquals (StringKey *left, StringKey *right){
        bool result;
        // Both strings start 8 bytes into the key and are compared as signed 16-bit units up to a
        // 0 terminator.
        short* rightChar = (short*)((byte*)right + 8);
        short* leftChar = (short*)((byte*)left + 8);
        short leftValue = *leftChar;
        short rightValue = *rightChar;
        // A smaller left unit fails at once and a larger one fails inside the loop. Only units
        // equal at every position up to a shared terminator give true. "ab" against "a" fails at
        // the second unit, because 'b' is greater than 0.
        if (leftValue >= rightValue){
            while (true){
                if (leftValue <= rightValue){
                    if (leftValue == 0){
                        result = true;
                        break;
                    }else{
                        leftChar++;
                        rightChar++;
                        leftValue = *leftChar;
                        rightValue = *rightChar;
                        if (leftValue >= rightValue) continue;
                        result = false;
                        break;
                    }
                }else{
                    result = false;
                    break;
                }
            }
        }else{
            result = false;
        }
        return result;
    }
    /// <summary>
    /// Hashes the string at key+8 by XORing each unit shifted by 0, 8, 16 and 24 bits in turn,
    /// repeating every four units. "AB" gives 65 ^ (66 &lt;&lt; 8) = 16961, and an empty string
    /// gives 0. From the fifth unit on, shifts repeat, so different strings can share a hash.
    /// </summary>
    internal static unsafe uint HashKey (StringKey *key){
        uint hash = 0;
        uint position = 0;
        ushort* character = (ushort*)((byte*)key + 8);
        ushort first = *character;
        if (first != 0){
            ushort current = first;
            do{
                hash ^= (uint)current << (int)((position & 3) << 3);
                position++;
                character++;
                current = *character;
            }while (current != 0);
        }
        return hash;
    }
    /// <summary>
    /// Serializes the string that starts 4 bytes into the key. The loop finds the terminator, and
    /// the byte length includes it, so "abc" appends 8 bytes and an empty string appends 2.
    /// </summary>
    internal static unsafe void SerializeKey (StringKey *key, MSerializeBuffer *buffer){
        char* start = (char*)((byte*)key + 4);
        char* end = start;
        if (*((short*)start) != 0){
            do{
                end++;
            }while (*((short*)end) != 0);
        }
        Module1.AppendBytes((ByteVector*)((byte*)buffer + 4), (byte*)start, (uint)((end - start) * 2 + 2));
    }
    /// <summary>
    /// Reads the string back into key+4, the same place SerializeKey takes it from.
    /// </summary>
    internal static unsafe void UnserializeKey (StringKey *key, MUnserializeBuffer *buffer){
        Module1.UnserializeString(buffer, (char*)((byte*)key + 4));
    }
    /// <summary>
    /// The seed is the time cut to 32 bits, modulo 2^31 - 1, and the first field never ends up 0
    /// because a remainder of 0 stores 1. This also resets the jukebox id counter at 668 to 0.
    /// </summary>
    internal static unsafe int InitializeAudioManager (MSFMLAudioManager *manager){
        // _time64 with a null pointer only returns the current time; the cast keeps its low 32
        // bits before the modulo.
        uint time = (uint)Module1._time64((long*)0);
        // A time of 4294967295 gives 4294967295 mod 2147483647 = 1; the result is always below
        // 2^31 - 1.
        uint seed = (uint)(time % 2147483647);
        *((int*)manager) = (int)seed;
        if (seed == 0){
            *((int*)manager) = 1;
        }else{
            *((int*)manager) = (int)seed;
        }
        *((long*)((byte*)manager + 8)) = 60000000;
        *((int*)((byte*)manager + 596)) = 0;
        *((int*)((byte*)manager + 636)) = 0;
        *((int*)((byte*)manager + 668)) = 0;
        *((float*)((byte*)manager + 16)) = 1;
        *((float*)((byte*)manager + 20)) = 1;
        *((float*)((byte*)manager + 600)) = 1;
        *((float*)((byte*)manager + 604)) = 1;
        // Only the fields written above are set; the rest of the manager keeps its prior contents,
        // and the return is always 0.
        return 0;
    }
    /// <summary>
    /// Releases sounds first, then the music table at offset 608, then buffers and jukeboxes; the
    /// result is always 0.
    /// </summary>
    internal static unsafe int ShutdownAudioManager (MSFMLAudioManager *manager){
        Module1.ReleaseSounds(manager);
        Module1.ReleaseMusics((MusicTable*)((byte*)manager + 608));
        Module1.ReleaseBuffersAndJukeboxes(manager);
        return 0;
    }
    /// <summary>
    /// The id comes from the counter at manager+668, which InitializeAudioManager sets to 0, so the
    /// first jukebox after initialisation gets id 0 and the counter becomes 1. FindOrAddJukebox is
    /// handed the jukebox itself, whose first field is the id, and its 4-byte slot receives the
    /// pointer cast to int. The float at 68 copies the manager's float at 604, which initialisation
    /// sets to 1.
    /// </summary>
    internal static unsafe uint CreateJukebox (MSFMLAudioManager *manager){
        MSFMLAudioManagerJukebox *jukebox;
        bool constructed = false;
        // 80 bytes covers every field written below, the last being the float at 72.
        MSFMLAudioManagerJukebox *allocation = (MSFMLAudioManagerJukebox*)Module1.@new(80);
        try{
            if (allocation != null){
                jukebox = Module1.ConstructJukebox(allocation);
            }else{
                jukebox = (MSFMLAudioManagerJukebox*)0;
            }
            constructed = true;
        }finally{
            // If ConstructJukebox throws, the 80 bytes are freed here before the exception leaves.
            if (!constructed){
                Module1.delete(allocation);
            }
        }
        *((int*)jukebox) = *((int*)((byte*)manager + 668));
        *((int*)((byte*)manager + 668)) = *((int*)((byte*)manager + 668)) + 1;
        *((sbyte*)((byte*)jukebox + 28)) = 0;
        *((sbyte*)((byte*)jukebox + 29)) = 1;
        *((sbyte*)((byte*)jukebox + 30)) = 1;
        *((int*)((byte*)jukebox + 32)) = 0;
        *((int*)((byte*)jukebox + 36)) = -1;
        *((sbyte*)((byte*)jukebox + 40)) = 0;
        *((long*)((byte*)jukebox + 48)) = 0;
        *((long*)((byte*)jukebox + 56)) = 1000000;
        *((float*)((byte*)jukebox + 64)) = 0;
        *((float*)((byte*)jukebox + 68)) = *((float*)((byte*)manager + 604));
        *((float*)((byte*)jukebox + 72)) = 0;
        *((int*)Module1.FindOrAddJukebox((JukeboxTable*)((byte*)manager + 640), (uint*)jukebox)) = (int)jukebox;
        // The caller receives the id, not the pointer.
        return *((uint*)jukebox);
    }
    /// <summary>
    /// Same walk as GetLoadedResource over the sound buffer table, with the block count at 8 and
    /// blocks at 4. Nodes are 524 bytes, with the key string at 0 and the value pointer at 520.
    /// Past the end the result is the slot at table+20.
    /// </summary>
    internal static unsafe MSFMLAudioManagerSoundBuffer **GetSoundBuffer (SoundBufferTable *table, SoundBufferTable.Iterator *iterator){
        // Table layout here differs from ResourceTable: bucket array at table+4, bucket count at
        // table+8, buckets still 24 bytes with nodes at +4 and count at +8.
        uint blockIndex = *((uint*)iterator);
        uint nodeIndex;
        SoundBufferBucket *block;
        if (blockIndex < (uint)*((int*)((byte*)table + 8))){
            block = (SoundBufferBucket*)(*((byte**)((byte*)table + 4)) + blockIndex * 24);
            nodeIndex = *((uint*)((byte*)iterator + 4));
            if (nodeIndex < (uint)*((int*)((byte*)block + 8))){
                // Node index 1 yields nodes+1044, the value slot of the second 524-byte node
                // (524+520).
                return (MSFMLAudioManagerSoundBuffer**)(*((byte**)((byte*)block + 4)) + nodeIndex * 524 + 520);
            }
        }
        Module1.IteratorNext(table, iterator);
        blockIndex = *((uint*)iterator);
        if (blockIndex < (uint)*((int*)((byte*)table + 8))){
            block = (SoundBufferBucket*)(*((byte**)((byte*)table + 4)) + blockIndex * 24);
            nodeIndex = *((uint*)((byte*)iterator + 4));
            if (nodeIndex < (uint)*((int*)((byte*)block + 8))){
                return (MSFMLAudioManagerSoundBuffer**)(*((byte**)((byte*)block + 4)) + nodeIndex * 524 + 520);
            }
        }
        return (MSFMLAudioManagerSoundBuffer**)((byte*)table + 20);
    }
    /// <summary>
    /// Same walk over the sound table, but nodes are 8 bytes: a uint key at 0 and the sound pointer
    /// at 4. Node index 3 yields nodes+28, and past the end the result is table+20.
    /// </summary>
    internal static unsafe MSFMLAudioManagerSound **GetSound (SoundTable *table, SoundTable.Iterator *iterator){
        uint blockIndex = *((uint*)iterator);
        uint nodeIndex;
        SoundBucket *block;
        if (blockIndex < (uint)*((int*)((byte*)table + 8))){
            block = (SoundBucket*)(*((byte**)((byte*)table + 4)) + blockIndex * 24);
            nodeIndex = *((uint*)((byte*)iterator + 4));
            if (nodeIndex < (uint)*((int*)((byte*)block + 8))){
                return (MSFMLAudioManagerSound**)(*((byte**)((byte*)block + 4)) + nodeIndex * 8 + 4);
            }
        }
        Module1.IteratorNext(table, iterator);
        blockIndex = *((uint*)iterator);
        if (blockIndex < (uint)*((int*)((byte*)table + 8))){
            block = (SoundBucket*)(*((byte**)((byte*)table + 4)) + blockIndex * 24);
            nodeIndex = *((uint*)((byte*)iterator + 4));
            if (nodeIndex < (uint)*((int*)((byte*)block + 8))){
                return (MSFMLAudioManagerSound**)(*((byte**)((byte*)block + 4)) + nodeIndex * 8 + 4);
            }
        }
        return (MSFMLAudioManagerSound**)((byte*)table + 20);
    }
    /// <summary>
    /// Music table with the same 8-byte node layout as the sound table: key at 0, pointer at 4,
    /// fallback at table+20.
    /// </summary>
    internal static unsafe MSFMLAudioManagerMusic **GetMusic (MusicTable *table, MusicTable.Iterator *iterator){
        uint blockIndex = *((uint*)iterator);
        uint nodeIndex;
        MusicBucket *block;
        if (blockIndex < (uint)*((int*)((byte*)table + 8))){
            block = (MusicBucket*)(*((byte**)((byte*)table + 4)) + blockIndex * 24);
            nodeIndex = *((uint*)((byte*)iterator + 4));
            if (nodeIndex < (uint)*((int*)((byte*)block + 8))){
                return (MSFMLAudioManagerMusic**)(*((byte**)((byte*)block + 4)) + nodeIndex * 8 + 4);
            }
        }
        Module1.IteratorNext(table, iterator);
        blockIndex = *((uint*)iterator);
        if (blockIndex < (uint)*((int*)((byte*)table + 8))){
            block = (MusicBucket*)(*((byte**)((byte*)table + 4)) + blockIndex * 24);
            nodeIndex = *((uint*)((byte*)iterator + 4));
            if (nodeIndex < (uint)*((int*)((byte*)block + 8))){
                return (MSFMLAudioManagerMusic**)(*((byte**)((byte*)block + 4)) + nodeIndex * 8 + 4);
            }
        }
        return (MSFMLAudioManagerMusic**)((byte*)table + 20);
    }
    /// <summary>
    /// Jukebox table with the same 8-byte node layout and the table+20 fallback.
    /// </summary>
    internal static unsafe MSFMLAudioManagerJukebox **GetJukebox (JukeboxTable *table, JukeboxTable.Iterator *iterator){
        uint blockIndex = *((uint*)iterator);
        uint nodeIndex;
        JukeboxBucket *block;
        if (blockIndex < (uint)*((int*)((byte*)table + 8))){
            block = (JukeboxBucket*)(*((byte**)((byte*)table + 4)) + blockIndex * 24);
            nodeIndex = *((uint*)((byte*)iterator + 4));
            if (nodeIndex < (uint)*((int*)((byte*)block + 8))){
                return (MSFMLAudioManagerJukebox**)(*((byte**)((byte*)block + 4)) + nodeIndex * 8 + 4);
            }
        }
        Module1.IteratorNext(table, iterator);
        blockIndex = *((uint*)iterator);
        if (blockIndex < (uint)*((int*)((byte*)table + 8))){
            block = (JukeboxBucket*)(*((byte**)((byte*)table + 4)) + blockIndex * 24);
            nodeIndex = *((uint*)((byte*)iterator + 4));
            if (nodeIndex < (uint)*((int*)((byte*)block + 8))){
                return (MSFMLAudioManagerJukebox**)(*((byte**)((byte*)block + 4)) + nodeIndex * 8 + 4);
            }
        }
        return (MSFMLAudioManagerJukebox**)((byte*)table + 20);
    }
    /// <summary>
    /// Returns the start of the 524-byte node, where the key string lives, instead of the value at
    /// 520. Past the end the result is table+24, a different slot from GetSoundBuffer's table+20.
    /// </summary>
    internal static unsafe StringKey *GetSoundBufferKey (SoundBufferTable *table, SoundBufferTable.Iterator *iterator){
        uint blockIndex = *((uint*)iterator);
        uint nodeIndex;
        SoundBufferBucket *block;
        if (blockIndex < (uint)*((int*)((byte*)table + 8))){
            block = (SoundBufferBucket*)(*((byte**)((byte*)table + 4)) + blockIndex * 24);
            nodeIndex = *((uint*)((byte*)iterator + 4));
            if (nodeIndex < (uint)*((int*)((byte*)block + 8))){
                return (StringKey*)(*((byte**)((byte*)block + 4)) + nodeIndex * 524);
            }
        }
        Module1.IteratorNext(table, iterator);
        blockIndex = *((uint*)iterator);
        if (blockIndex < (uint)*((int*)((byte*)table + 8))){
            block = (SoundBufferBucket*)(*((byte**)((byte*)table + 4)) + blockIndex * 24);
            nodeIndex = *((uint*)((byte*)iterator + 4));
            if (nodeIndex < (uint)*((int*)((byte*)block + 8))){
                return (StringKey*)(*((byte**)((byte*)block + 4)) + nodeIndex * 524);
            }
        }
        return (StringKey*)((byte*)table + 24);
    }
    /// <summary>
    /// Returns the uint key at the start of an 8-byte sound node; past the end the result is
    /// table+24.
    /// </summary>
    internal static unsafe uint *GetSoundKey (SoundTable *table, SoundTable.Iterator *iterator){
        uint blockIndex = *((uint*)iterator);
        uint nodeIndex;
        SoundBucket *block;
        if (blockIndex < (uint)*((int*)((byte*)table + 8))){
            block = (SoundBucket*)(*((byte**)((byte*)table + 4)) + blockIndex * 24);
            nodeIndex = *((uint*)((byte*)iterator + 4));
            if (nodeIndex < (uint)*((int*)((byte*)block + 8))){
                return (uint*)(*((byte**)((byte*)block + 4)) + nodeIndex * 8);
            }
        }
        Module1.IteratorNext(table, iterator);
        blockIndex = *((uint*)iterator);
        if (blockIndex < (uint)*((int*)((byte*)table + 8))){
            block = (SoundBucket*)(*((byte**)((byte*)table + 4)) + blockIndex * 24);
            nodeIndex = *((uint*)((byte*)iterator + 4));
            if (nodeIndex < (uint)*((int*)((byte*)block + 8))){
                return (uint*)(*((byte**)((byte*)block + 4)) + nodeIndex * 8);
            }
        }
        return (uint*)((byte*)table + 24);
    }
    /// <summary>
    /// Music counterpart of GetSoundKey, with the same node layout and table+24 fallback.
    /// </summary>
    internal static unsafe uint *GetMusicKey (MusicTable *table, MusicTable.Iterator *iterator){
        uint blockIndex = *((uint*)iterator);
        uint nodeIndex;
        MusicBucket *block;
        if (blockIndex < (uint)*((int*)((byte*)table + 8))){
            block = (MusicBucket*)(*((byte**)((byte*)table + 4)) + blockIndex * 24);
            nodeIndex = *((uint*)((byte*)iterator + 4));
            if (nodeIndex < (uint)*((int*)((byte*)block + 8))){
                return (uint*)(*((byte**)((byte*)block + 4)) + nodeIndex * 8);
            }
        }
        Module1.IteratorNext(table, iterator);
        blockIndex = *((uint*)iterator);
        if (blockIndex < (uint)*((int*)((byte*)table + 8))){
            block = (MusicBucket*)(*((byte**)((byte*)table + 4)) + blockIndex * 24);
            nodeIndex = *((uint*)((byte*)iterator + 4));
            if (nodeIndex < (uint)*((int*)((byte*)block + 8))){
                return (uint*)(*((byte**)((byte*)block + 4)) + nodeIndex * 8);
            }
        }
        return (uint*)((byte*)table + 24);
    }
    /// <summary>
    /// Returns its argument unchanged; GetMusicNode does the same for music nodes.
    /// </summary>
    internal static unsafe SoundTable.MHashNode *GetSoundNode (SoundTable.MHashNode *node){
        return node;
    }
    internal static unsafe MusicTable.MHashNode *GetMusicNode (MusicTable.MHashNode *node){
        return node;
    }
}
