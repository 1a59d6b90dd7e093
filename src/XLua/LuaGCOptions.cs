/*
 * Garbage collector options, numbered implicitly from 0 in declaration order.
 */
using UnityEngine;

namespace XLua
{
    public enum LuaGCOptions
    {
        LUA_GCSTOP,
        LUA_GCRESTART,
        LUA_GCCOLLECT,
        LUA_GCCOUNT,
        LUA_GCCOUNTB,
        LUA_GCSTEP,
        LUA_GCSETPAUSE,
        LUA_GCSETSTEPMUL
    }
}
