// Stand-in for xLua's runtime (LuaEnv, LuaTable, CustomLoader and the LuaCallCSharp and
// CSharpCallLua attributes): xLua is not on these machines, so the work is handed on to NLua
// (Lua 5.4). On the Lua side it serves what xLua scripts use: CS.<namespace>.<Type>, typeof,
// events as obj:eventName('+', fn) and ('-', fn), require through the added loaders, and print
// to the engine's log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using NLua;
using NLua.Exceptions;

namespace XLua
{
    public delegate byte[] CustomLoader(ref string filepath);

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Property)]
    public class LuaCallCSharpAttribute : Attribute
    {
        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Delegate | AttributeTargets.Interface | AttributeTargets.Field | AttributeTargets.Property)]
    public class CSharpCallLuaAttribute : Attribute
    {
    }

    public class LuaEnv : IDisposable
    {
        const string Prelude = @"
local import_type = luanet.import_type
local function space(path)
    return setmetatable({}, {__index = function(t, k)
        local name = path and path .. '.' .. k or k
        local v = import_type(name) or space(name)
        rawset(t, k, v)
        return v
    end})
end
CS = space()
typeof = luanet.ctype
-- As in xLua, print goes to the engine's log.
function print(...)
    local parts = table.pack(...)
    for i = 1, parts.n do
        parts[i] = tostring(parts[i])
    end
    CS.UnityEngine.Debug.Log('LUA: ' .. table.concat(parts, '\t'))
end
local added = setmetatable({}, {__mode = 'k'})
debug.getmetatable(CS.System.AppDomain.CurrentDomain.ProcessExit).__call = function(event, _, op, fn)
    if op == '+' then
        added[fn] = event:Add(fn)
    elseif op == '-' and added[fn] then
        event:Remove(added[fn])
        added[fn] = nil
    end
end
local find = __xlua_find
__xlua_find = nil
table.insert(package.searchers, 2, function(name)
    local chunk = find(name)
    if chunk == nil then
        return '\n\tno file from the custom loaders'
    end
    return assert(load(chunk, '@' .. name))
end)
";

        readonly Lua lua = new Lua();
        readonly List<CustomLoader> loaders = new List<CustomLoader>();
        readonly LuaFunction load, setmetatable;

        public LuaEnv()
        {
            lua.State.Encoding = Encoding.UTF8;
            lua.LoadCLRPackage();
            lua.RegisterFunction("__xlua_find", this, typeof(LuaEnv).GetMethod(nameof(Find), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic));
            lua.DoString($"luanet.load_assembly('{typeof(LuaEnv).Assembly.GetName().Name}')");
            lua.DoString(Prelude, "xlua");
            load = lua.GetFunction("load");
            setmetatable = lua.GetFunction("setmetatable");
            Global = new LuaTable(this, lua.GetTable("_G"));
        }

        public LuaTable Global { get; }

        public void AddLoader(CustomLoader loader)
        {
            loaders.Add(loader);
        }

        /// <summary>
        /// Asks the loaders in the order added; the first that returns bytes gives the chunk.
        /// </summary>
        string Find(string name)
        {
            foreach (var loader in loaders)
            {
                string path = name;
                byte[] bytes = loader(ref path);
                if (bytes != null)
                {
                    return Encoding.UTF8.GetString(bytes);
                }
            }
            return null;
        }

        /// <summary>
        /// Runs the chunk; with env, that table is the chunk's environment.
        /// </summary>
        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            if (env == null)
            {
                return lua.DoString(chunk, chunkName);
            }
            object[] loaded = load.Call(chunk, chunkName, "t", env.table);
            if (loaded[0] is LuaFunction function)
            {
                return function.Call();
            }
            throw new LuaException((string)loaded[1]);
        }

        public LuaTable NewTable()
        {
            return new LuaTable(this, (NLua.LuaTable)lua.DoString("return {}")[0]);
        }

        /// <summary>
        /// xLua releases here the C# objects Lua has let go of; NLua does that in its own __gc,
        /// so there is nothing left to do.
        /// </summary>
        public void Tick()
        {
        }

        public void GC()
        {
            lua.DoString("collectgarbage()");
        }

        public void Dispose()
        {
            lua.Dispose();
        }

        internal void SetMetaTable(LuaTable table, LuaTable meta)
        {
            setmetatable.Call(table.table, meta.table);
        }
    }

    public class LuaTable : IDisposable
    {
        readonly LuaEnv env;
        internal readonly NLua.LuaTable table;

        internal LuaTable(LuaEnv env, NLua.LuaTable table)
        {
            this.env = env;
            this.table = table;
        }

        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            table[key] = value is LuaTable other ? other.table : (object)value;
        }

        /// <summary>
        /// A Lua function comes back as the asked delegate type.
        /// </summary>
        public void Get<TKey, TValue>(TKey key, out TValue value)
        {
            object found = table[key];
            if (found is LuaFunction function && typeof(Delegate).IsAssignableFrom(typeof(TValue)))
            {
                var parameters = typeof(TValue).GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
                var call = Expression.Call(Expression.Constant(function), typeof(LuaFunction).GetMethod("Call"),
                    Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object)))));
                found = Expression.Lambda(typeof(TValue), call, parameters).Compile();
            }
            value = (TValue)found;
        }

        public void SetMetaTable(LuaTable metaTable)
        {
            env.SetMetaTable(this, metaTable);
        }

        public void Dispose()
        {
            table.Dispose();
        }
    }
}
