/*
 * Lists delegate types tagged CSharpCallLua so xLua can bind Lua functions to them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class CallAction
{
    //减少GC
    [XLua.CSharpCallLua]
    public static List<Type> CSCallLuaList = new List<Type>()
    {
        typeof(Action<bool, bool>),
        typeof(Action<int, int, int>),
    };
}
