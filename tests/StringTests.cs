/*
 * Checks the native string helpers through raw pointers: building from ANSI text, copy and move
 * assignment, substring search and release. Read gets the contents through the data pointer and
 * takes the length from the int 16 bytes into the object.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public unsafe class StringTests
{
    static sbyte* Text(string text) => (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(text);

    static string Read(std.basic_string* str) => new string(Module1.StringData(str), 0, *(int*)((byte*)str + 16));

    [Fact]
    public void ConstructAssignMoveAndFind()
    {
        // The fixed field offsets used in these tests assume 4-byte pointers.
        Assert.Equal(4, System.IntPtr.Size);
        std.basic_string inline, heap, copy, moved;
        Module1.ConstructString(&inline, Text("short"));
        Module1.ConstructString(&heap, Text("a text longer than sixteen bytes"));
        Module1.ConstructString(&copy);
        Module1.AssignString(&copy, &heap);
        Assert.Equal("a text longer than sixteen bytes", Read(&copy));
        // Seven is the index just after "a text ", and a missing substring returns uint.MaxValue.
        Assert.Equal(7u, Module1.FindInString(&copy, Text("longer"), 0));
        Assert.Equal(uint.MaxValue, Module1.FindInString(&copy, Text("absent"), 0));
        Assert.Equal(2u, Module1.FindInString(&inline, Text("or"), 0));

        Module1.ConstructString(&moved);
        Module1.MoveAssignString(&moved, &copy);
        Assert.Equal("a text longer than sixteen bytes", Read(&moved));
        // Moving leaves the source string with length zero.
        Assert.Equal(0, *(int*)((byte*)&copy + 16));
        Module1.MoveAssignString(&moved, &inline);
        Assert.Equal("short", Read(&moved));
        Module1.TidyString(&moved);
        Module1.TidyString(&heap);
    }
}
