/*
 * Splits a pointer's low 32 bits into 16-bit words: for 0x80010002, HiWord gives 0x8001 and LoWord
 * 0x0002.
 */
namespace ShellConMenu
{
    using System;

    internal static class ShellHelper
    {
        public static uint HiWord(IntPtr ptr)
        {
            // Both branches shift an unsigned value, so they return the same upper 16 bits.
            if (((((int) ptr) & 0x80000000L) == 0x80000000L))
            {
                return (((uint) ((int) ptr)) >> 0x10);
            }
            return (uint) ((((uint) ((int) ptr)) >> 0x10) & 0xffffL);
        }

        public static uint LoWord(IntPtr ptr)
        {
            return (uint) (((int) ptr) & 0xffffL);
        }
    }
}
