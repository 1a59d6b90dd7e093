/*
 * Wraps an int as an immutable key that compares by value, hashes through Squirrel3 with seed 13,
 * and converts implicitly to and from int.
 */
using System;

namespace Utils
{
    public readonly struct IntId : IEquatable<IntId>
    {
        public readonly int Id;

        public IntId(int id)
        {
            Id = id;
        }

        public override string ToString() => Id.ToString();

        /// <summary>
        /// Equal Ids always hash alike, and the hash matches that of Int2Id(Id, 0).
        /// </summary>
        public override int GetHashCode() => Hash.Squirrel3(Id, 13).BinaryCastToInt();

        public static bool operator ==(IntId lhs, IntId rhs) => lhs.Id == rhs.Id;
        public static bool operator !=(IntId lhs, IntId rhs) => !(lhs == rhs);

        public bool Equals(IntId other) => Id == other.Id;

        public override bool Equals(object obj)
        {
            if (obj is IntId id)
            {
                return Equals(id);
            }

            return false;
        }
        
        /// <summary>
        /// Both conversions are implicit, so an int and an IntId can each be passed where the other
        /// is expected without a cast.
        /// </summary>
        public static implicit operator int(IntId v) => v.Id;
        public static implicit operator IntId(int v) => new IntId(v);
    }
}
