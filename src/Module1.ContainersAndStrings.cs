/*
 * Helpers that read and update raw 32-bit memory layouts through fixed byte offsets: bucketed hash
 * tables, growable entry arrays, a string with a 16-byte inline buffer, vector and tree iterators,
 * a random generator and one frame step of a render manager. The IteratorFirst, IteratorSecond and
 * IteratorElement overloads find an entry as bucket array plus 24 times the bucket index, then
 * entry array plus entry size times the entry index, and call IteratorNext once when that position
 * is out of range. OnElementAdded and EraseAt keep a count, a capacity and a shrink counter in
 * step and call Resize. The string helpers share one layout: data or heap pointer at 0, size at
 * 16, capacity at 20, with heap storage only when capacity is 16 or more. UpdateFrame and
 * WaitForPendingRender share a byte flag at offset 34 of the manager.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Returns a pointer to the element an iterator points at. The iterator holds a bucket index at
	/// 0 and an entry index at 4. The table holds the bucket array at 4 and the bucket count at 8.
	/// Each bucket holds its entry array at 4 and its entry count at 8, and entries are 8 bytes
	/// with the element at their start. Both indices are compared unsigned, so a negative value
	/// fails the check just as an index past the end does.
	/// </summary>
	internal unsafe static uint* IteratorElement(JukeboxTable* table, JukeboxTable.Iterator* iterator)
	{
		uint bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 8)))
		{
			// Example: bucket index 2 and entry index 3 give the bucket at array + 48 and the
			// element at entries + 24.
			JukeboxBucket* bucket = (JukeboxBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 4));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (uint*)((int)entryIndex * 8 + *(int*)((int)bucket + 4));
			}
		}
		// IteratorNext may rewrite the iterator, so the same bounds check runs once more. If it
		// fails again, table + 24 is returned.
		IteratorNext(table, iterator);
		bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 8)))
		{
			JukeboxBucket* bucket = (JukeboxBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 4));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (uint*)((int)entryIndex * 8 + *(int*)((int)bucket + 4));
			}
		}
		return (uint*)((int)table + 24);
	}

	/// <summary>
	/// Updates bookkeeping after one element is added. The offsets are 8 for the count, 12 for the
	/// capacity, 16 for a counter and 20 for the counter value that triggers a shrink. Growth is
	/// checked before the count goes up, so a full array is resized to twice its capacity before
	/// the new element is counted, and the counter restarts at 0.
	/// </summary>
	internal unsafe static void OnElementAdded(SoundBufferBucket* table)
	{
		uint capacity = (uint)(*(int*)((int)table + 12));
		if ((uint)(*(int*)((int)table + 8)) >= capacity)
		{
			// A capacity of 0 doubles to 0, and a capacity of 2^31 or more wraps to 0 in the
			// shift, so Resize receives 0 in both cases.
			Resize(table, capacity << 1);
			*(int*)((int)table + 16) = 0;
		}
		*(int*)((int)table + 8) = *(int*)((int)table + 8) + 1;
		// Capacity is read again here instead of reusing the earlier local, so any Resize above is
		// taken into account. A capacity of 0 or 1 gives 0 and skips the shrink logic.
		uint half = (uint)(*(int*)((int)table + 12)) >> 1;
		if (half > 0U)
		{
			// When the counter has reached the value at 20, the array is resized to half its
			// capacity and the counter restarts. The check uses the counter as it was before this
			// call's increment.
			if (*(int*)((int)table + 16) == *(int*)((int)table + 20))
			{
				Resize(table, half);
				*(int*)((int)table + 16) = 0;
			}
			// Counts only additions that leave the array under half full. Example: with capacity
			// 8, raising the count from 2 to 3 gives 3 < 4, so the counter goes up. Raising it
			// from 4 to 5 does not.
			if ((uint)(*(int*)((int)table + 8)) < ((uint)(*(int*)((int)table + 12)) >> 1))
			{
				*(int*)((int)table + 16) = *(int*)((int)table + 16) + 1;
			}
		}
	}

	/// <summary>
	/// Same steps as the SoundBufferBucket overload, on the same offsets.
	/// </summary>
	internal unsafe static void OnElementAdded(SoundBucket* table)
	{
		uint capacity = (uint)(*(int*)((int)table + 12));
		if ((uint)(*(int*)((int)table + 8)) >= capacity)
		{
			Resize(table, capacity << 1);
			*(int*)((int)table + 16) = 0;
		}
		*(int*)((int)table + 8) = *(int*)((int)table + 8) + 1;
		uint half = (uint)(*(int*)((int)table + 12)) >> 1;
		if (half > 0U)
		{
			if (*(int*)((int)table + 16) == *(int*)((int)table + 20))
			{
				Resize(table, half);
				*(int*)((int)table + 16) = 0;
			}
			if ((uint)(*(int*)((int)table + 8)) < ((uint)(*(int*)((int)table + 12)) >> 1))
			{
				*(int*)((int)table + 16) = *(int*)((int)table + 16) + 1;
			}
		}
	}

	/// <summary>
	/// Same steps as the SoundBufferBucket overload, on the same offsets.
	/// </summary>
	internal unsafe static void OnElementAdded(MusicBucket* table)
	{
		uint capacity = (uint)(*(int*)((int)table + 12));
		if ((uint)(*(int*)((int)table + 8)) >= capacity)
		{
			Resize(table, capacity << 1);
			*(int*)((int)table + 16) = 0;
		}
		*(int*)((int)table + 8) = *(int*)((int)table + 8) + 1;
		uint half = (uint)(*(int*)((int)table + 12)) >> 1;
		if (half > 0U)
		{
			if (*(int*)((int)table + 16) == *(int*)((int)table + 20))
			{
				Resize(table, half);
				*(int*)((int)table + 16) = 0;
			}
			if ((uint)(*(int*)((int)table + 8)) < ((uint)(*(int*)((int)table + 12)) >> 1))
			{
				*(int*)((int)table + 16) = *(int*)((int)table + 16) + 1;
			}
		}
	}

	/// <summary>
	/// Copies the 512 bytes at offset 8 as 256 two-byte words, then the int at 520. This is the
	/// same copy that EraseAt makes for each 524-byte entry. The first 8 bytes of target keep their
	/// values. Returns target.
	/// </summary>
	internal unsafe static SoundBufferTable.MHashNode* AssignNode(SoundBufferTable.MHashNode* target, SoundBufferTable.MHashNode* source)
	{
		SoundBufferTable.MHashNode* cursor = (SoundBufferTable.MHashNode*)((int)target + 8);
		// The source byte is reached as cursor plus the fixed distance between the two nodes, so
		// one cursor walks both.
		int distance = (int)source - (int)target;
		for (uint remaining = 256U; remaining > 0U; remaining -= 1U)
		{
			*(ushort*)cursor = *(ushort*)(distance + (int)cursor);
			cursor = (SoundBufferTable.MHashNode*)((int)cursor + 2);
		}
		*(int*)((int)target + 520) = *(int*)((int)source + 520);
		return target;
	}

	/// <summary>
	/// Removes the entry at position from a packed array of 524-byte entries, with the array
	/// pointer at 4 and the count at 8. Every later entry moves down one slot, so entry order is
	/// kept. It then lowers the count and runs the same shrink bookkeeping as OnElementAdded.
	/// </summary>
	internal unsafe static void EraseAt(SoundBufferBucket* table, uint position)
	{
		uint index = position;
		// Nothing moves when position is the last index. Example: with count 5 and position 2,
		// entry 3 moves to 2 and entry 4 moves to 3, then the count becomes 4. Each move copies
		// the same fields as AssignNode.
		if (position < (uint)(*(int*)((int)table + 8) - 1))
		{
			int offset = (int)position * 524;
			do
			{
				int target = offset + *(int*)((int)table + 4);
				int source = target + 524;
				SoundBufferTable.MHashNode* cursor = (SoundBufferTable.MHashNode*)(target + 8);
				int distance = source - target;
				for (uint remaining = 256U; remaining > 0U; remaining -= 1U)
				{
					*(ushort*)cursor = *(ushort*)(distance + (int)cursor);
					cursor = (SoundBufferTable.MHashNode*)((int)cursor + 2);
				}
				*(int*)(target + 520) = *(int*)(source + 520);
				index += 1U;
				offset += 524;
			}
			while (index < (uint)(*(int*)((int)table + 8) - 1));
		}
		*(int*)((int)table + 8) = *(int*)((int)table + 8) + -1;
		// There is no growth check after a removal. Only the shrink counter and a possible halving
		// apply, with the lowered count.
		uint half = (uint)(*(int*)((int)table + 12)) >> 1;
		if (half > 0U)
		{
			if (*(int*)((int)table + 16) == *(int*)((int)table + 20))
			{
				Resize(table, half);
				*(int*)((int)table + 16) = 0;
			}
			if ((uint)(*(int*)((int)table + 8)) < ((uint)(*(int*)((int)table + 12)) >> 1))
			{
				*(int*)((int)table + 16) = *(int*)((int)table + 16) + 1;
			}
		}
	}

	/// <summary>
	/// Empty body; calling it changes no memory.
	/// </summary>
	internal unsafe static void DestroyNode(MusicTable.MHashNode* node)
	{
	}

	/// <summary>
	/// Empty body, like the MusicTable overload.
	/// </summary>
	internal unsafe static void DestroyNode(SoundTable.MHashNode* node)
	{
	}

	/// <summary>
	/// Advances a Lehmer generator with multiplier 16807 modulo 2^31 - 1 and stores the new state
	/// at offset 0. The product is formed in 64 bits, so it cannot overflow before the modulo. A
	/// state of 0 stays 0, and every result is then 0.
	/// </summary>
	internal unsafe static uint NextRandom(MRand* random, uint valueMax)
	{
		uint seed = (uint)((ulong)(uint)(*(int*)random) * 16807UL % 2147483647UL);
		*(int*)random = (int)seed;
		// Scales the low 16 bits of the state into a range as (low * valueMax) / 65536. For
		// valueMax up to 65536 the result runs from 0 to valueMax - 1. Example: state 1 becomes
		// 16807, and valueMax 10 gives 168070 >> 16 = 2.
		return ((seed & 65535U) * valueMax) >> 16;
	}

	/// <summary>
	/// Empty body, like the other DestroyNode overloads.
	/// </summary>
	internal unsafe static void DestroyNode(JukeboxTable.MHashNode* node)
	{
	}

	/// <summary>
	/// Returns node unchanged and writes nothing, so the entry's bytes stay as they were found.
	/// </summary>
	internal unsafe static JukeboxTable.MHashNode* ConstructNode(JukeboxTable.MHashNode* node)
	{
		return node;
	}

	/// <summary>
	/// Same steps as the SoundBufferBucket overload, on the same offsets.
	/// </summary>
	internal unsafe static void OnElementAdded(JukeboxBucket* table)
	{
		uint capacity = (uint)(*(int*)((int)table + 12));
		if ((uint)(*(int*)((int)table + 8)) >= capacity)
		{
			Resize(table, capacity << 1);
			*(int*)((int)table + 16) = 0;
		}
		*(int*)((int)table + 8) = *(int*)((int)table + 8) + 1;
		uint half = (uint)(*(int*)((int)table + 12)) >> 1;
		if (half > 0U)
		{
			if (*(int*)((int)table + 16) == *(int*)((int)table + 20))
			{
				Resize(table, half);
				*(int*)((int)table + 16) = 0;
			}
			if ((uint)(*(int*)((int)table + 8)) < ((uint)(*(int*)((int)table + 12)) >> 1))
			{
				*(int*)((int)table + 16) = *(int*)((int)table + 16) + 1;
			}
		}
	}

	/// <summary>
	/// Frees the heap buffer when the capacity at 20 is 16 or more, then resets the string to empty
	/// inline storage: capacity 15, size 0 and a zero first byte. Capacity is reset after the free,
	/// so a second call sees 15 and frees nothing.
	/// </summary>
	internal unsafe static void TidyString(std.basic_string* str)
	{
		if (16U <= (uint)(*(int*)((int)str + 20)))
		{
			delete((void*)(*(int*)str));
		}
		*(int*)((int)str + 20) = 15;
		*(int*)((int)str + 16) = 0;
		*(sbyte*)str = 0;
	}

	/// <summary>
	/// Tells whether pointer lies inside the string's current characters. The data start is the
	/// heap pointer at 0 when capacity is 16 or more, and otherwise the inline buffer at the string
	/// itself. A null pointer returns false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool StringContainsPointer(std.basic_string* str, sbyte* pointer)
	{
		if (pointer != null)
		{
			uint reserved = (uint)(*(int*)((int)str + 20));
			sbyte* start;
			if (16U <= reserved)
			{
				start = (sbyte*)(*(int*)str);
			}
			else
			{
				start = (sbyte*)str;
			}
			if ((uint)pointer >= (uint)start)
			{
				sbyte* data;
				if (16U <= reserved)
				{
					data = (sbyte*)(*(int*)str);
				}
				else
				{
					data = (sbyte*)str;
				}
				// The range is half-open, so the terminator position is excluded. Example: size 5
				// with data at 100 accepts addresses 100 through 104.
				if ((uint)(*(int*)((int)str + 16) + (int)data) > (uint)pointer)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// text must not be null. Its length is counted up to the first zero byte, so an empty text
	/// gives 0. The string is set empty and inline before AssignString receives it.
	/// </summary>
	internal unsafe static std.basic_string* ConstructString(std.basic_string* str, sbyte* text)
	{
		*(int*)((int)str + 20) = 15;
		*(int*)((int)str + 16) = 0;
		*(sbyte*)str = 0;
		sbyte* end = text;
		if (*text != 0)
		{
			do
			{
				end = end + 1;
			}
			while (*end != 0);
		}
		// Example: for "ab", end moves twice, so length is 2. An empty text leaves end at text and
		// gives 0.
		int length = (int)end - (int)text;
		AssignString(str, text, (uint)length);
		return str;
	}

	/// <summary>
	/// Compares count bytes as unsigned values. It returns 1 or -1 at the first difference, or 0
	/// after all count bytes match. A count of 0 returns 0 without reading either pointer. Because
	/// bytes are unsigned, 0x80 ranks above 0x7F.
	/// </summary>
	internal unsafe static int CompareChars(sbyte* first1, sbyte* first2, uint count)
	{
		uint remaining = count;
		sbyte* current = first2;
		int result = 0;
		if (count != 0U)
		{
			byte left = *(byte*)first1;
			byte right = *(byte*)first2;
			// current walks first2, and the matching byte of first1 is read at current plus this
			// fixed distance.
			int distance = (int)first1 - (int)first2;
			// The loop runs while left >= right. A greater byte returns 1 at once. An equal byte
			// ends with 0 on the last position or moves on. The first byte where left is smaller
			// leaves the loop and gives -1. Example: "abc" against "abd" with count 3 matches
			// twice, then c < d gives -1.
			while ((uint)left >= (uint)right)
			{
				if ((uint)left > (uint)right)
				{
					return 1;
				}
				if (remaining == 1U)
				{
					return 0;
				}
				remaining -= 1U;
				current++;
				left = *(byte*)(distance + (int)current);
				right = *(byte*)current;
			}
			result = -1;
		}
		return result;
	}

	/// <summary>
	/// Sets the same empty inline state that TidyString leaves: capacity 15, size 0 and a zero
	/// first byte. No memory is allocated.
	/// </summary>
	internal unsafe static std.basic_string* ConstructString(std.basic_string* str)
	{
		*(int*)((int)str + 20) = 15;
		*(int*)((int)str + 16) = 0;
		*(sbyte*)str = 0;
		return str;
	}

	/// <summary>
	/// Moves right into str and leaves right empty. Moving a string onto itself does nothing. The
	/// heap buffer of str, if any, is freed first.
	/// </summary>
	internal unsafe static std.basic_string* MoveAssignString(std.basic_string* str, std.basic_string* right)
	{
		if (str != right)
		{
			if (16U <= (uint)(*(int*)((int)str + 20)))
			{
				delete((void*)(*(int*)str));
			}
			*(int*)((int)str + 20) = 15;
			*(int*)((int)str + 16) = 0;
			*(sbyte*)str = 0;
			// An inline right is copied byte for byte, size + 1 bytes, so the terminator comes
			// along. A heap right hands over its pointer, and that pointer is cleared in right so
			// right no longer holds the buffer. Size and capacity are copied before right is reset
			// to empty inline.
			if ((uint)(*(int*)((int)right + 20)) < 16U)
			{
				memmove((void*)str, (void*)right, (uint)(*(int*)((int)right + 16) + 1));
			}
			else
			{
				*(int*)str = *(int*)right;
				*(int*)right = 0;
			}
			*(int*)((int)str + 16) = *(int*)((int)right + 16);
			*(int*)((int)str + 20) = *(int*)((int)right + 20);
			*(int*)((int)right + 20) = 15;
			*(int*)((int)right + 16) = 0;
			*(sbyte*)right = 0;
		}
		return str;
	}

	/// <summary>
	/// Assigns all of right by passing start 0 and the largest count to the four-argument
	/// AssignString.
	/// </summary>
	internal unsafe static std.basic_string* AssignString(std.basic_string* str, std.basic_string* right)
	{
		return AssignString(str, right, 0U, uint.MaxValue);
	}

	/// <summary>
	/// Does nothing while the window whose handle is at offset 12 is hidden. If the byte at 32 is
	/// clear, the frame steps run directly. If it is set, the byte at 34 marks a pending hand-off:
	/// the camera is copied, the byte is set to 1 and the render semaphore at 40 is released. Later
	/// calls skip this branch until the byte is 0 again.
	/// </summary>
	internal unsafe static void UpdateFrame(MVisManager* manager, ulong now)
	{
		if (IsWindowVisible((HWND__*)(*(int*)((int)manager + 12))) != 0)
		{
			if (*(byte*)((int)manager + 32) != 0)
			{
				if (*(byte*)((int)manager + 34) == 0)
				{
					// The camera at 60 already holds the new values when the byte is set and the
					// semaphore is released.
					CopyCamera((MVisCamera*)(*(int*)((int)manager + 60)), (MVisCamera*)(*(int*)((int)manager + 56)));
					*(sbyte*)((int)manager + 34) = 1;
					SemaphoreRelease((MSemaphore*)(*(int*)((int)manager + 40)));
				}
			}
			else
			{
				// Copied first, so VisManagerUpdateCamera and VisManagerSetFrameTime see this
				// frame's camera.
				CopyCamera((MVisCamera*)(*(int*)((int)manager + 60)), (MVisCamera*)(*(int*)((int)manager + 56)));
				VisManagerUpdateCamera(manager, now);
				VisManagerSetFrameTime(manager, now);
				// The frame is rendered here only when the byte at 32 is clear. In the other mode
				// this method only hands the camera over and releases the semaphore.
				RootRenderOneFrame((Ogre.Root*)(*(int*)((int)manager + 64)));
			}
		}
	}

	/// <summary>
	/// Copies seven floats from offsets 8 to 32 and four from offsets 40 to 52. Bytes 0 to 7 and 36
	/// to 39 of target keep their values. Returns target.
	/// </summary>
	internal unsafe static MVisCamera* CopyCamera(MVisCamera* target, MVisCamera* source)
	{
		*(float*)((int)target + 8) = *(float*)((int)source + 8);
		*(float*)((int)target + 12) = *(float*)((int)source + 12);
		*(float*)((int)target + 16) = *(float*)((int)source + 16);
		*(float*)((int)target + 20) = *(float*)((int)source + 20);
		*(float*)((int)target + 24) = *(float*)((int)source + 24);
		*(float*)((int)target + 28) = *(float*)((int)source + 28);
		*(float*)((int)target + 32) = *(float*)((int)source + 32);
		*(float*)((int)target + 40) = *(float*)((int)source + 40);
		*(float*)((int)target + 44) = *(float*)((int)source + 44);
		*(float*)((int)target + 48) = *(float*)((int)source + 48);
		*(float*)((int)target + 52) = *(float*)((int)source + 52);
		return target;
	}

	/// <summary>
	/// Waits while a hand-off started by UpdateFrame is pending. When the byte at 32 is set, it
	/// loops until the byte at 34 reads 0. In the direct mode it returns at once.
	/// </summary>
	internal unsafe static void WaitForPendingRender(MVisManager* manager)
	{
		if (*(byte*)((int)manager + 32) != 0)
		{
			if (*(byte*)((int)manager + 34) != 0)
			{
				while (*(byte*)((int)manager + 34) != 0)
				{
					// Sleep(0) gives up the rest of the time slice on each pass, so the wait
					// yields to other threads.
					Sleep(0U);
				}
			}
		}
	}

	/// <summary>
	/// text must not be null. Its length is measured up to the first zero byte and passed to
	/// FindInString together with offset.
	/// </summary>
	internal unsafe static uint FindInString(std.basic_string* str, sbyte* text, uint offset)
	{
		sbyte* end = text;
		if (*text != 0)
		{
			do
			{
				end = end + 1;
			}
			while (*end != 0);
		}
		int length = (int)end - (int)text;
		return FindInString(str, text, offset, (uint)length);
	}

	/// <summary>
	/// Writes the pointer stored at offset 4 of the tree into result and returns result.
	/// </summary>
	internal unsafe static std.tree_iterator* TreeEnd(std.tree* tree, std.tree_iterator* result)
	{
		*(int*)result = *(int*)((int)tree + 4);
		return result;
	}

	/// <summary>
	/// Begin is the pointer at offset 0 of the vector.
	/// </summary>
	internal unsafe static std.vector_iterator* VectorBegin(std.vector* vector, std.vector_iterator* result)
	{
		*(int*)result = *(int*)vector;
		return result;
	}

	/// <summary>
	/// End is the pointer at offset 4. Begin equal to end means there are no elements.
	/// </summary>
	internal unsafe static std.vector_iterator* VectorEnd(std.vector* vector, std.vector_iterator* result)
	{
		*(int*)result = *(int*)((int)vector + 4);
		return result;
	}

	/// <summary>
	/// Returns a pointer to the value half of the entry the iterator names. This table keeps the
	/// bucket array at 8 and the bucket count at 12. Entries are 16 bytes, with the key at 0 and
	/// the value at 8. An out-of-range position gets one IteratorNext call and a second check, and
	/// if that fails too, table + 24 is returned.
	/// </summary>
	internal unsafe static MVisType** IteratorSecond(VisTypeTable* table, VisTypeTable.Iterator* iterator)
	{
		uint bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			VisTypeBucket* bucket = (VisTypeBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				// Example: entry index 2 starts at entries + 32, and its value is at entries + 40.
				return (MVisType**)((int)entryIndex * 16 + *(int*)((int)bucket + 4) + 8);
			}
		}
		IteratorNext(table, iterator);
		bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			VisTypeBucket* bucket = (VisTypeBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (MVisType**)((int)entryIndex * 16 + *(int*)((int)bucket + 4) + 8);
			}
		}
		// The IteratorSecond overloads fall back to table + 24, and the IteratorFirst overloads
		// fall back to table + 32.
		return (MVisType**)((int)table + 24);
	}

	/// <summary>
	/// True when the words at offsets 4 and 8 differ.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsNotEmpty(Ogre.gs* container)
	{
		return *(int*)((int)container + 4) != *(int*)((int)container + 8);
	}

	/// <summary>
	/// Sets the node pointer to null.
	/// </summary>
	internal unsafe static std.tree_iterator* InitIterator(std.tree_iterator* iterator)
	{
		*(int*)iterator = 0;
		return iterator;
	}

	/// <summary>
	/// The value is stored 12 bytes into each tree node. NodeString uses the same offset for set
	/// nodes.
	/// </summary>
	internal unsafe static std.tree_value* DerefTreeIterator(std.tree_iterator* iterator)
	{
		return (std.tree_value*)(*(int*)iterator + 12);
	}

	/// <summary>
	/// Moves the iterator in place through TreeIteratorNext and returns the same iterator.
	/// </summary>
	internal unsafe static std.tree_iterator* IncrementTreeIterator(std.tree_iterator* iterator)
	{
		TreeIteratorNext(iterator);
		return iterator;
	}

	/// <summary>
	/// Iterators are compared by the word at offset 0 alone.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorsDiffer(std.gu* iterator, std.gu* right)
	{
		return *(int*)iterator != *(int*)right;
	}

	/// <summary>
	/// Advances by 4 bytes, so this code treats each element as 4 bytes wide.
	/// </summary>
	internal unsafe static std.vector_iterator* IncrementVectorIterator(std.vector_iterator* iterator)
	{
		*(int*)iterator = *(int*)iterator + 4;
		return iterator;
	}

	/// <summary>
	/// Same single-word comparison as the std.gu overload.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorsDiffer(std.gb* iterator, std.gb* right)
	{
		return *(int*)iterator != *(int*)right;
	}

	/// <summary>
	/// The string starts 12 bytes into the node, matching the offset DerefTreeIterator uses.
	/// </summary>
	internal unsafe static std.basic_string* NodeString(std.set._Node* node)
	{
		return (std.basic_string*)((int)node + 12);
	}

	/// <summary>
	/// Releases through ContainerOrphanAll and DeallocateStorage only when the begin pointer is
	/// set. All three pointers are null afterwards, so a second call skips the release.
	/// </summary>
	internal unsafe static void TidyVector(std.vector* vector)
	{
		// The begin pointer decides whether there is storage to release. Offsets 4 and 8 are
		// cleared without being checked.
		if (*(int*)vector != 0)
		{
			ContainerOrphanAll((std._Container_base0*)vector);
			DeallocateStorage(*(int*)vector);
		}
		*(int*)vector = 0;
		*(int*)((int)vector + 4) = 0;
		*(int*)((int)vector + 8) = 0;
	}

	/// <summary>
	/// Same layout and fallback as the VisTypeTable overload.
	/// </summary>
	internal unsafe static Ogre.SceneNode** IteratorSecond(SceneNodeTable* table, SceneNodeTable.Iterator* iterator)
	{
		uint bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			SceneNodeBucket* bucket = (SceneNodeBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (Ogre.SceneNode**)((int)entryIndex * 16 + *(int*)((int)bucket + 4) + 8);
			}
		}
		IteratorNext(table, iterator);
		bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			SceneNodeBucket* bucket = (SceneNodeBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (Ogre.SceneNode**)((int)entryIndex * 16 + *(int*)((int)bucket + 4) + 8);
			}
		}
		return (Ogre.SceneNode**)((int)table + 24);
	}

	/// <summary>
	/// Returns the key at offset 0 of the 16-byte entry. It uses the same lookup and single
	/// IteratorNext retry as IteratorSecond, with table + 32 as the fallback.
	/// </summary>
	internal unsafe static ulong* IteratorFirst(SceneNodeTable* table, SceneNodeTable.Iterator* iterator)
	{
		uint bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			SceneNodeBucket* bucket = (SceneNodeBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (ulong*)((int)entryIndex * 16 + *(int*)((int)bucket + 4));
			}
		}
		IteratorNext(table, iterator);
		bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			SceneNodeBucket* bucket = (SceneNodeBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (ulong*)((int)entryIndex * 16 + *(int*)((int)bucket + 4));
			}
		}
		return (ulong*)((int)table + 32);
	}

	/// <summary>
	/// Same layout and fallback as the SceneNodeTable overload.
	/// </summary>
	internal unsafe static ulong* IteratorFirst(gj* table, gj.Iterator* iterator)
	{
		uint bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			he* bucket = (he*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (ulong*)((int)entryIndex * 16 + *(int*)((int)bucket + 4));
			}
		}
		IteratorNext(table, iterator);
		bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			he* bucket = (he*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (ulong*)((int)entryIndex * 16 + *(int*)((int)bucket + 4));
			}
		}
		return (ulong*)((int)table + 32);
	}

	/// <summary>
	/// Same lookup as the VisTypeTable overload. Returns the value at entry offset 8, or table + 24
	/// as the fallback.
	/// </summary>
	internal unsafe static Ogre.Light** IteratorSecond(LightTable* table, LightTable.Iterator* iterator)
	{
		uint bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			LightBucket* bucket = (LightBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (Ogre.Light**)((int)entryIndex * 16 + *(int*)((int)bucket + 4) + 8);
			}
		}
		IteratorNext(table, iterator);
		bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			LightBucket* bucket = (LightBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (Ogre.Light**)((int)entryIndex * 16 + *(int*)((int)bucket + 4) + 8);
			}
		}
		return (Ogre.Light**)((int)table + 24);
	}

	/// <summary>
	/// Key half of the same 16-byte entry, at offset 0. The fallback is table + 32.
	/// </summary>
	internal unsafe static ulong* IteratorFirst(LightTable* table, LightTable.Iterator* iterator)
	{
		uint bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			LightBucket* bucket = (LightBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (ulong*)((int)entryIndex * 16 + *(int*)((int)bucket + 4));
			}
		}
		IteratorNext(table, iterator);
		bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			LightBucket* bucket = (LightBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (ulong*)((int)entryIndex * 16 + *(int*)((int)bucket + 4));
			}
		}
		return (ulong*)((int)table + 32);
	}

	/// <summary>
	/// Same lookup as the VisTypeTable overload. Returns the value at entry offset 8, or table + 24
	/// as the fallback.
	/// </summary>
	internal unsafe static Ogre.ParticleSystem** IteratorSecond(ParticleSystemTable* table, ParticleSystemTable.Iterator* iterator)
	{
		uint bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			ParticleSystemBucket* bucket = (ParticleSystemBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (Ogre.ParticleSystem**)((int)entryIndex * 16 + *(int*)((int)bucket + 4) + 8);
			}
		}
		IteratorNext(table, iterator);
		bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			ParticleSystemBucket* bucket = (ParticleSystemBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (Ogre.ParticleSystem**)((int)entryIndex * 16 + *(int*)((int)bucket + 4) + 8);
			}
		}
		return (Ogre.ParticleSystem**)((int)table + 24);
	}

	/// <summary>
	/// Key half of the same 16-byte entry, at offset 0. The fallback is table + 32.
	/// </summary>
	internal unsafe static ulong* IteratorFirst(ParticleSystemTable* table, ParticleSystemTable.Iterator* iterator)
	{
		uint bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			ParticleSystemBucket* bucket = (ParticleSystemBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (ulong*)((int)entryIndex * 16 + *(int*)((int)bucket + 4));
			}
		}
		IteratorNext(table, iterator);
		bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			ParticleSystemBucket* bucket = (ParticleSystemBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (ulong*)((int)entryIndex * 16 + *(int*)((int)bucket + 4));
			}
		}
		return (ulong*)((int)table + 32);
	}

	/// <summary>
	/// Same lookup as the VisTypeTable overload. Returns the value at entry offset 8, or table + 24
	/// as the fallback.
	/// </summary>
	internal unsafe static Ogre.BillboardSet** IteratorSecond(BillboardSetTable* table, BillboardSetTable.Iterator* iterator)
	{
		uint bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			BillboardSetBucket* bucket = (BillboardSetBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (Ogre.BillboardSet**)((int)entryIndex * 16 + *(int*)((int)bucket + 4) + 8);
			}
		}
		IteratorNext(table, iterator);
		bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			BillboardSetBucket* bucket = (BillboardSetBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (Ogre.BillboardSet**)((int)entryIndex * 16 + *(int*)((int)bucket + 4) + 8);
			}
		}
		return (Ogre.BillboardSet**)((int)table + 24);
	}

	/// <summary>
	/// Key half of the same 16-byte entry, at offset 0. The fallback is table + 32.
	/// </summary>
	internal unsafe static ulong* IteratorFirst(BillboardSetTable* table, BillboardSetTable.Iterator* iterator)
	{
		uint bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			BillboardSetBucket* bucket = (BillboardSetBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (ulong*)((int)entryIndex * 16 + *(int*)((int)bucket + 4));
			}
		}
		IteratorNext(table, iterator);
		bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			BillboardSetBucket* bucket = (BillboardSetBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (ulong*)((int)entryIndex * 16 + *(int*)((int)bucket + 4));
			}
		}
		return (ulong*)((int)table + 32);
	}

	/// <summary>
	/// Key half for the VisTypeTable layout described at its IteratorSecond overload. The fallback
	/// is table + 32.
	/// </summary>
	internal unsafe static ulong* IteratorFirst(VisTypeTable* table, VisTypeTable.Iterator* iterator)
	{
		uint bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			VisTypeBucket* bucket = (VisTypeBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (ulong*)((int)entryIndex * 16 + *(int*)((int)bucket + 4));
			}
		}
		IteratorNext(table, iterator);
		bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			VisTypeBucket* bucket = (VisTypeBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (ulong*)((int)entryIndex * 16 + *(int*)((int)bucket + 4));
			}
		}
		return (ulong*)((int)table + 32);
	}

	/// <summary>
	/// Entries in this table are 528 bytes, with a StringKey at 0 and the ulong value at 520. The
	/// fallback is table + 24.
	/// </summary>
	internal unsafe static ulong* IteratorSecond(KeyIdTable* table, KeyIdTable.Iterator* iterator)
	{
		uint bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			KeyIdBucket* bucket = (KeyIdBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				// Example: entry index 2 starts at entries + 1056, and its value is at entries +
				// 1576.
				return (ulong*)((int)entryIndex * 528 + *(int*)((int)bucket + 4) + 520);
			}
		}
		IteratorNext(table, iterator);
		bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			KeyIdBucket* bucket = (KeyIdBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (ulong*)((int)entryIndex * 528 + *(int*)((int)bucket + 4) + 520);
			}
		}
		return (ulong*)((int)table + 24);
	}

	/// <summary>
	/// Returns the StringKey at the start of the 528-byte entry. The fallback is table + 32.
	/// </summary>
	internal unsafe static StringKey* IteratorFirst(KeyIdTable* table, KeyIdTable.Iterator* iterator)
	{
		uint bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			KeyIdBucket* bucket = (KeyIdBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (StringKey*)((int)entryIndex * 528 + *(int*)((int)bucket + 4));
			}
		}
		IteratorNext(table, iterator);
		bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			KeyIdBucket* bucket = (KeyIdBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (StringKey*)((int)entryIndex * 528 + *(int*)((int)bucket + 4));
			}
		}
		return (StringKey*)((int)table + 32);
	}

	/// <summary>
	/// Same lookup as the VisTypeTable overload. Returns the value at entry offset 8, or table + 24
	/// as the fallback.
	/// </summary>
	internal unsafe static MVisObject** IteratorSecond(VisObjectTable* table, VisObjectTable.Iterator* iterator)
	{
		uint bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			VisObjectBucket* bucket = (VisObjectBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (MVisObject**)((int)entryIndex * 16 + *(int*)((int)bucket + 4) + 8);
			}
		}
		IteratorNext(table, iterator);
		bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			VisObjectBucket* bucket = (VisObjectBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (MVisObject**)((int)entryIndex * 16 + *(int*)((int)bucket + 4) + 8);
			}
		}
		return (MVisObject**)((int)table + 24);
	}

	/// <summary>
	/// Key half of the same 16-byte entry, at offset 0. The fallback is table + 32.
	/// </summary>
	internal unsafe static ulong* IteratorFirst(VisObjectTable* table, VisObjectTable.Iterator* iterator)
	{
		uint bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			VisObjectBucket* bucket = (VisObjectBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (ulong*)((int)entryIndex * 16 + *(int*)((int)bucket + 4));
			}
		}
		IteratorNext(table, iterator);
		bucketIndex = (uint)(*(int*)iterator);
		if (bucketIndex < (uint)(*(int*)((int)table + 12)))
		{
			VisObjectBucket* bucket = (VisObjectBucket*)((int)bucketIndex * 24 + *(int*)((int)table + 8));
			uint entryIndex = (uint)(*(int*)((int)iterator + 4));
			if (entryIndex < (uint)(*(int*)((int)bucket + 8)))
			{
				return (ulong*)((int)entryIndex * 16 + *(int*)((int)bucket + 4));
			}
		}
		return (ulong*)((int)table + 32);
	}

	/// <summary>
	/// Same steps as the SoundBufferBucket overload, on the same offsets.
	/// </summary>
	internal unsafe static void OnElementAdded(SceneNodeBucket* table)
	{
		uint capacity = (uint)(*(int*)((int)table + 12));
		if ((uint)(*(int*)((int)table + 8)) >= capacity)
		{
			Resize(table, capacity << 1);
			*(int*)((int)table + 16) = 0;
		}
		*(int*)((int)table + 8) = *(int*)((int)table + 8) + 1;
		uint half = (uint)(*(int*)((int)table + 12)) >> 1;
		if (half > 0U)
		{
			if (*(int*)((int)table + 16) == *(int*)((int)table + 20))
			{
				Resize(table, half);
				*(int*)((int)table + 16) = 0;
			}
			if ((uint)(*(int*)((int)table + 8)) < ((uint)(*(int*)((int)table + 12)) >> 1))
			{
				*(int*)((int)table + 16) = *(int*)((int)table + 16) + 1;
			}
		}
	}

	/// <summary>
	/// Same steps as the SoundBufferBucket overload, on the same offsets.
	/// </summary>
	internal unsafe static void OnElementAdded(he* table)
	{
		uint capacity = (uint)(*(int*)((int)table + 12));
		if ((uint)(*(int*)((int)table + 8)) >= capacity)
		{
			Resize(table, capacity << 1);
			*(int*)((int)table + 16) = 0;
		}
		*(int*)((int)table + 8) = *(int*)((int)table + 8) + 1;
		uint half = (uint)(*(int*)((int)table + 12)) >> 1;
		if (half > 0U)
		{
			if (*(int*)((int)table + 16) == *(int*)((int)table + 20))
			{
				Resize(table, half);
				*(int*)((int)table + 16) = 0;
			}
			if ((uint)(*(int*)((int)table + 8)) < ((uint)(*(int*)((int)table + 12)) >> 1))
			{
				*(int*)((int)table + 16) = *(int*)((int)table + 16) + 1;
			}
		}
	}
}
