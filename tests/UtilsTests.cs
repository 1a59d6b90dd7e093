/*
 * Checks the Utils helpers with xUnit facts: grid and int keys compare by value whatever they are
 * built from, the Squirrel3 overloads agree and fold 2D and 3D coordinates into one with fixed
 * multipliers, and the bit casts keep every bit.
 */
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;
using Utils;
using Xunit;

/// <summary>
/// The grid and int keys, the Squirrel3 hashes and the bit casts.
/// </summary>
public class UtilsTests
{
    [Fact]
    public void Int2IdAndIntIdAreKeysByValueWhateverTheyAreMadeFrom()
    {
        // The keys are given as Vector2Int and int2, so this relies on implicit conversions to
        // Int2Id.
        var map = new Dictionary<Int2Id, string> { [new Vector2Int(1, 2)] = "a", [new int2(-3, 4)] = "b" };
        Assert.Equal("a", map[new Int2Id(1, 2)]);
        Assert.Equal("b", map[new Int2Id(-3, 4)]);
        Assert.False(map.ContainsKey(new Int2Id(2, 1)));
        Assert.Equal(new Int2Id(-2, 6), new Int2Id(1, 2) + new Int2Id(-3, 4));
        // Shifting left by one doubles each component: (1,2) becomes (2,4).
        Assert.Equal(new Int2Id(2, 4), new Int2Id(1, 2) << 1);
        Assert.Equal("1,2", new Int2Id(1, 2).ToString());

        var ids = new HashSet<IntId> { 5, 6 };
        Assert.Contains(new IntId(5), ids);
        Assert.DoesNotContain(new IntId(7), ids);
        Assert.Equal(6, (int)new IntId(6));
    }

    [Fact]
    public void Squirrel3FoldsTwoAndThreeCoordinatesIntoOne()
    {
        Assert.Equal(Hash.Squirrel3(7u, 13), Hash.Squirrel3(7, 13));
        Assert.NotEqual(Hash.Squirrel3(7, 13), Hash.Squirrel3(7, 14));
        Assert.NotEqual(Hash.Squirrel3(7, 13), Hash.Squirrel3(8, 13));
        // The 2D fold adds y times 198491317 to x before hashing, so (1,1) hashes as 1 +
        // 198491317.
        Assert.Equal(Hash.Squirrel3(1 + 198491317, 13), Hash.Squirrel3_2D(1, 1, 13));
        Assert.Equal(Hash.Squirrel3(1 + 198491317 * 2 + 6542989 * 3, 13), Hash.Squirrel3_3D(1, 2, 3, 13));
        Assert.Equal(Hash.Squirrel3_3D(1, 2, 3, 13), Hash.Squirrel3_3D(1u, 2u, 3u, 13));
    }

    [Fact]
    public void BinaryCastsKeepTheBitsAndFloat01StaysInZeroToOne()
    {
        Assert.Equal(0f, 0u.BinaryCastToFloat01());
        Assert.InRange(uint.MaxValue.BinaryCastToFloat01(), 0.99f, 0.9999999f);
        // 0x00400000 is 2^22, half of 2^23, and maps to 0.5.
        Assert.Equal(0.5f, 0x00400000u.BinaryCastToFloat01());
        Assert.Equal(-1, uint.MaxValue.BinaryCastToInt());
        Assert.Equal(uint.MaxValue, (-1).BinaryCastToUInt());
    }
}
