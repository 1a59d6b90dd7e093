/*
 * Bit flags: Default is 0, PackAsTable is the value 1.
 */
using System;


namespace XLua
{
    [Flags]
    public enum OptimizeFlag
    {
        Default = 0,
        PackAsTable = 1
    }
}
