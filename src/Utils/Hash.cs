/*
 * Hashes integers and integer grids to 32-bit values with a seed. The 2D and 3D forms fold their
 * coordinates into one integer using two prime multipliers. Every form ends in the same multiply,
 * add, xor and shift mixing.
 */
using System.Runtime.CompilerServices;

namespace Utils
{
    public static class Hash
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static uint Squirrel3(uint x, uint seed)
        {
            const uint BIT_NOISE0 = 0xB5297A4D;
            const uint BIT_NOISE1 = 0x68E31DA4;
            const uint BIT_NOISE2 = 0x1B56C4E9;

            // All of this arithmetic is unsigned and wraps modulo 2^32, and the shifts by 8 mix
            // high bits into low ones and low bits into high ones.
            uint mangled = x * BIT_NOISE0;
            mangled += seed;
            mangled ^= mangled >> 8;
            mangled += BIT_NOISE1;
            mangled ^= mangled << 8;
            mangled *= BIT_NOISE2;
            mangled ^= mangled >> 8;
            return mangled;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static uint Squirrel3(int x, uint seed)
        {
            return Squirrel3(x.BinaryCastToUInt(), seed);
        }

        private const int Prime0 = 198491317;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static uint Squirrel3_2D(int x, int y, uint seed)
        {
            // With y 0 the fold leaves x unchanged, so Squirrel3_2D(x, 0, s) equals Squirrel3(x,
            // s).
            return Squirrel3(x + (Prime0 * y), seed);
        }

        private const int Prime1 = 6542989;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static uint Squirrel3_3D(int x, int y, int z, uint seed)
        {
            return Squirrel3(x + (Prime0 * y) + (Prime1 * z), seed);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static uint Squirrel3_3D(uint x, uint y, uint z, uint seed)
        {
            // Wrapping signed and unsigned arithmetic agree bit for bit, so this gives the same
            // hash as the int overload for the same bit patterns.
            return Squirrel3(x + (Prime0 * y) + (Prime1 * z), seed);
        }
    }
}
