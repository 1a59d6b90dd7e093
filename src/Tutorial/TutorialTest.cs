/*
 * Small sample types: an enum and an interface tagged with LuaCallCSharp using GenFlag.No, plus a
 * plain struct.
 */
using UnityEngine;
using XLua;

namespace Tutorial
{
    [LuaCallCSharp(GenFlag.No)]
    public enum TestEnum
    {
        E1,
        E2
    }

    [LuaCallCSharp(GenFlag.No)]
    public interface ICalc
    {
        int add(int a, int b);
    }

    public struct Param1
    {
        public int x;
        public string y;
    }
}
