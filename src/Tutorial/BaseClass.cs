/*
 * Sample class with a static field and method and an instance property and method. It is marked
 * LuaCallCSharp with GenFlag.No, and each method logs its value.
 */
using System;
using UnityEngine;
using XLua;
namespace Tutorial
{
    [LuaCallCSharp(XLua.GenFlag.No)]
    public class BaseClass
    {
        public static int BSF = 1;
        public static void BSFunc()
        {
            UnityEngine.Debug.Log("Derived Static Func, BSF = " + BSF);
        }

        public int BMF { get; set; }
        public void BMFunc()
        {
            UnityEngine.Debug.Log("Derived Member Func, BMF = " + BMF);
        }
    }
}
