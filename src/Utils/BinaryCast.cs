/*
 * Reinterprets 32-bit values by overlaying fields at the same offset in explicit-layout structs.
 * Conversions from uint to int and back keep every bit, and the uint-to-float conversion maps the
 * value into the range 0 to 1.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Utils
{
    public static class BinaryCast
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float BinaryCastToFloat01(this uint value)
        {
            // Only the low 23 bits of value survive, as the float's mantissa. A value of 0 gives
            // 0, and 0xFFFFFFFF gives 1 minus 2^-23.
            UIntAFloat union = default(UIntAFloat);

            union.U = value;
            union.CalcUToF();

            return union.F;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int BinaryCastToInt(this uint value)
        {
            UIntAInt union = default(UIntAInt);

            // Two's complement means uint 0xFFFFFFFF reads back as int -1, and BinaryCastToUInt
            // turns -1 back into 0xFFFFFFFF.
            union.U = value;

            return union.I;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static uint BinaryCastToUInt(this int value)
        {
            UIntAInt union = default(UIntAInt);

            union.I = value;

            return union.U;
        }

        /// <summary>
        /// B3 sits at offset 0 and B0 at offset 3, so on a little-endian machine B0 is the float's
        /// most significant byte.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct UIntAFloat
        {
            // Fields
            [FieldOffset(0)]
            public byte B3;
            [FieldOffset(1)]
            public byte B2;
            [FieldOffset(2)]
            public byte B1;
            [FieldOffset(3)]
            public byte B0;
            [FieldOffset(0)]
            public float F;
            [FieldOffset(0)]
            public uint U;

            // Methods
            public void CalcUToF()
            {
                // The top byte and the high bit of B1 together give sign 0 and exponent 127, so F
                // is 1 plus the mantissa, in [1, 2), and subtracting 1 leaves [0, 1).
                B0 = 0b00111111;
                B1 = (byte)(0b10000000 | B1);
                F -= 1;
            }
        }

        [StructLayout(LayoutKind.Explicit)]
        public struct UIntAInt
        {
            // Fields
            [FieldOffset(0)]
            public byte B0;
            [FieldOffset(1)]
            public byte B1;
            [FieldOffset(2)]
            public byte B2;
            [FieldOffset(3)]
            public byte B3;
            [FieldOffset(0)]
            public int I;
            [FieldOffset(0)]
            public uint U;
        }
    }
}
