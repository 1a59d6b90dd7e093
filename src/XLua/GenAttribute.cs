/*
 * Option enums for code generation and hotfixing; HotfixFlag values are powers of two meant to be
 * combined.
 */
using System;

namespace XLua
{
    public enum GenFlag
    {
        No = 0,
        [ObsoleteAttribute("use GCOptimizeAttribute instead")]
        GCOptimize = 1
    }

    [Flags]
    public enum HotfixFlag
    {
        Stateless = 0,
        /// <summary>
        /// Obsolete with error set to true, so any use fails to compile.
        /// </summary>
        [Obsolete("use xlua.util.state instead!", true)]
        Stateful = 1,
        ValueTypeBoxing = 2,
        IgnoreProperty = 4,
        IgnoreNotPublic = 8,
        Inline = 16,
        IntKey = 32,
        AdaptByDelegate = 64,
        IgnoreCompilerGenerated = 128,
        NoBaseProxy = 256
    }
}
