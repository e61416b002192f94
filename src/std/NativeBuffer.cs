namespace std
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    [StructLayout(LayoutKind.Sequential, Size = 24), UnsafeValueType, NativeCppClass]
    internal struct NativeBuffer
    {
        private unsafe fixed byte _Buffer[16];
        private uint _Count;
        private uint _Capacity;

        public static unsafe void CopyInit([In, Out] NativeBuffer* @this, [In] NativeBuffer* source)
        {
            @this->_Count = 0;
            @this->_Capacity = 0;
            // Counts are zeroed before construction so the reset starts from an empty
            // state.
            Module1._Reset(@this, false, 0);
            Module1._Construct(@this, source, 0, uint.MaxValue);
        }

        public static unsafe void Release([In, Out] NativeBuffer* @this)
        {
            Module1._Reset(@this, true, 0);
        }
    }
}
