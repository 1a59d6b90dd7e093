/*
 * A serializable pair of ints used as a value key. Equality compares both components, and the hash
 * comes from Squirrel3_2D with seed 13. The arithmetic operators act on each component separately.
 * Implicit conversions let it stand in for Vector2Int and int2 in both directions.
 */
using System;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Serialization;

namespace Utils
{
    [Serializable]
    public struct Int2Id : IEquatable<Int2Id>
    {
        public int x;
        public int y;

        public Int2Id(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Equal pairs hash alike, since both Equals and the hash depend on x and y alone.
        /// Int2Id(5, 0) hashes like IntId 5, because both reduce to Squirrel3(5, 13).
        /// </summary>
        public override int GetHashCode() => Hash.Squirrel3_2D(x, y, 13).BinaryCastToInt();

        public static Int2Id operator +(Int2Id lhs, Int2Id rhs) => new Int2Id(lhs.x + rhs.x, lhs.y + rhs.y);
        public static Int2Id operator -(Int2Id lhs, Int2Id rhs) => new Int2Id(lhs.x - rhs.x, lhs.y - rhs.y);
        public static Int2Id operator *(Int2Id lhs, Int2Id rhs) => new Int2Id(lhs.x * rhs.x, lhs.y * rhs.y);
        /// <summary>
        /// A zero component in rhs throws DivideByZeroException, and int division truncates toward
        /// zero, so (-3, 3) / (2, 2) is (-1, 1).
        /// </summary>
        public static Int2Id operator /(Int2Id lhs, Int2Id rhs) => new Int2Id(lhs.x / rhs.x, lhs.y / rhs.y);
        /// <summary>
        /// C# uses only the low 5 bits of an int shift count, so shifting by 33 equals shifting by
        /// 1.
        /// </summary>
        public static Int2Id operator <<(Int2Id lhs, int rhs) => new Int2Id(lhs.x << rhs, lhs.y << rhs);
        public static Int2Id operator >>(Int2Id lhs, int rhs) => new Int2Id(lhs.x >> rhs, lhs.y >> rhs);

        public static bool operator ==(Int2Id lhs, Int2Id rhs) => lhs.x == rhs.x && lhs.y == rhs.y;
        public static bool operator !=(Int2Id lhs, Int2Id rhs) => lhs.x != rhs.x || lhs.y != rhs.y;


        public override bool Equals(object obj)
        {
            if (obj is Int2Id id)
            {
                return Equals(id);
            }

            return false;
        }

        public override string ToString() => $"{x},{y}";

        public bool Equals(Int2Id other) => x == other.x && y == other.y;

        public static implicit operator Vector2Int(Int2Id id) => new Vector2Int(id.x, id.y);
        public static implicit operator Int2Id(Vector2Int id) => new Int2Id(id.x, id.y);
        public static implicit operator int2(Int2Id id) => new int2(id.x, id.y);
        public static implicit operator Int2Id(int2 id) => new Int2Id(id.x, id.y);
    }
}
