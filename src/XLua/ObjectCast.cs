/*
 * Delegates taking a pointer and index, returning object or bool.
 */
using System;


namespace XLua
{
    //dst type: System.Object
    public delegate object ObjectCast(IntPtr L, int idx, object target);
    public delegate bool ObjectCheck(IntPtr L, int idx);
}
