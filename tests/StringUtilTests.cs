using std;
using Xunit;

// Reads the buffers through their 24-byte native layout: the text inline or its pointer, the
// count at 16 and the capacity at 20.
public unsafe class StringUtilTests
{
    static string Narrow(NativeBuffer* b)
    {
        uint* counts = (uint*) ((byte*) b + 16);
        // A capacity over 15 means the text lives behind the pointer at offset 0; otherwise it is
        // inline.
        sbyte* text = counts[1] > 15 ? *(sbyte**) b : (sbyte*) b;
        Assert.Equal(0, text[counts[0]]);
        return new string(text, 0, (int) counts[0]);
    }

    [Fact]
    public void CloneStringCopiesShortLongAndEmptyText()
    {
        NativeBuffer b = new NativeBuffer();
        StringUtil.CloneString("abc", &b);
        Assert.Equal("abc", Narrow(&b));
        StringUtil.CloneString("more than fifteen bytes", &b);
        Assert.Equal("more than fifteen bytes", Narrow(&b));
        StringUtil.CloneString("a still longer text than the one before", &b);
        Assert.Equal("a still longer text than the one before", Narrow(&b));
        StringUtil.CloneString("", &b);
        Assert.Equal("", Narrow(&b));
        NativeBuffer.Release(&b);
    }

    [Fact]
    public void WCloneStringCopiesWideText()
    {
        WideStringBuilder w = new WideStringBuilder();
        StringUtil.wCloneString("Grüße aus Köln", &w);
        uint* counts = (uint*) ((byte*) &w + 16);
        // Sixteen inline bytes hold at most 7 wide chars plus the terminator.
        char* text = counts[1] > 7 ? *(char**) &w : (char*) &w;
        Assert.Equal("Grüße aus Köln", new string(text, 0, (int) counts[0]));
        Assert.Equal('\0', text[counts[0]]);
    }

    [Fact]
    public void CopyInitCopiesAndReleaseFreesTheOriginal()
    {
        NativeBuffer original = new NativeBuffer(), copy = new NativeBuffer();
        StringUtil.CloneString("a text of more than fifteen bytes", &original);
        NativeBuffer.CopyInit(&copy, &original);
        // The first 8 bytes are the heap pointer, so differing pointers show the copy owns its own
        // text.
        Assert.NotEqual(*(long*) &copy, *(long*) &original);
        NativeBuffer.Release(&original);
        // A released buffer reads as empty.
        Assert.Equal("", Narrow(&original));
        Assert.Equal("a text of more than fifteen bytes", Narrow(&copy));
        NativeBuffer.Release(&copy);
    }
}
