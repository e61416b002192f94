namespace std
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    // The wide twin of NativeBuffer: 8 UTF-16 units inline, then the count and the capacity.
    [StructLayout(LayoutKind.Sequential, Size = 24), UnsafeValueType, NativeCppClass]
    internal struct WideStringBuilder
    {
        private unsafe fixed char _Buffer[8];
        private uint _Count;
        private uint _Capacity;
    }
}
