using System;
using System.Runtime.InteropServices;
using std;

internal static unsafe partial class Module1
{
    public static bool myForm_IsRunning = false;
    public static bool myForm_IsQuitting = false;
    public static bool Thread1Running = false;

    // Called from the worker thread: Invalidate is safe off the UI thread and does nothing once the
    // window's handle is gone.
    public static void Test_ForceWinIo()
    {
        Globals.myForm?.Invalidate();
    }

    // The string buffers' native half. Both buffers are 24 bytes: at offset 0 either the text
    // inline or a pointer to it on the heap, at 16 the count, at 20 the capacity. A capacity above
    // the inline one means the text is on the heap; an all zero buffer is empty and inline.
    public static void AssignNarrow(NativeBuffer* os, sbyte* s, uint count)
    {
        Assign((byte*) os, (byte*) s, count, 1);
    }

    public static void AssignWide(WideStringBuilder* os, char* s, uint count)
    {
        Assign((byte*) os, (byte*) s, count, 2);
    }

    public static void _Reset(NativeBuffer* @this, bool built, uint newSize)
    {
        byte* b = (byte*) @this;
        uint* counts = (uint*) (b + 16);
        byte* heap = Text(b, 1);
        if (built && heap != b)
        {
            Buffer.MemoryCopy(heap, b, 16, newSize);
            Marshal.FreeHGlobal((IntPtr) heap);
        }
        counts[0] = newSize;
        counts[1] = 15;
        b[newSize] = 0;
    }

    public static void _Construct(NativeBuffer* dst, NativeBuffer* src, uint pos, uint count)
    {
        uint have = ((uint*) ((byte*) src + 16))[0] - pos;
        if (count > have)
            count = have;
        Assign((byte*) dst, Text((byte*) src, 1) + pos, count, 1);
    }

    // unit is the size of one character: 1 for NativeBuffer, 2 for WideStringBuilder.
    private static byte* Text(byte* b, uint unit)
    {
        return ((uint*) (b + 16))[1] > 16 / unit - 1 ? *(byte**) b : b;
    }

    private static void Assign(byte* b, byte* s, uint count, uint unit)
    {
        uint* counts = (uint*) (b + 16);
        uint inline = 16 / unit - 1;
        if (count > inline && count > counts[1])
        {
            byte* old = Text(b, unit);
            byte* heap = (byte*) Marshal.AllocHGlobal((int) ((count + 1) * unit));
            if (old != b)
                Marshal.FreeHGlobal((IntPtr) old);
            *(byte**) b = heap;
            counts[1] = count;
        }
        byte* d = Text(b, unit);
        Buffer.MemoryCopy(s, d, count * unit, count * unit);
        counts[0] = count;
        for (uint i = 0; i < unit; i++)
            d[count * unit + i] = 0;
    }
}
