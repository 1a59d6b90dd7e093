/*
 * Cdecl-callable delegate taking one native pointer and returning an int.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection.Emit;

namespace XLua.LuaDLL
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int lua_CSFunction(IntPtr L);
}
