/*
 * Runs a Lua script from the "lua" asset bundle in a private environment that holds this component
 * and BreathTime. It then calls the script's update function each frame when that function exists.
 */
using System;
using UnityEngine;
using XLua;

namespace SpaceFarm
{
    [LuaCallCSharp]
    public class LuaMissionBubbleBreath : MonoBehaviour
    {
        public float BreathTime;
        private float timer;
        private bool toBig;

        LuaTable scriptEnv;

        Action luaUpdate;

        internal static LuaEnv luaEnv
        {
            get { return LuaMgr.GlobalEnv; }
        }

        void Awake()
        {
            scriptEnv = luaEnv.NewTable();
            // 为每个脚本设置一个独立的环境，可一定程度上防止脚本间全局变量、函数冲突
            LuaTable meta = luaEnv.NewTable();
            meta.Set("__index", luaEnv.Global);
            scriptEnv.SetMetaTable(meta);
            meta.Dispose();

            scriptEnv.Set("self", this);
            // BreathTime goes over as a number once, so the script sees later edits only through
            // self.
            scriptEnv.Set("BreathTime", BreathTime);

            TextAsset luaScript = ABMgr.Instance.LoadRes<TextAsset>("lua", "LuaMissionBubbleBreath.lua");
            luaEnv.DoString(luaScript.text, "LuaMissionBubbleBreath", scriptEnv);

            scriptEnv.Get("update", out luaUpdate);
        }

        private void Update()
        {
            if (luaUpdate != null)
            {
                luaUpdate();
            }
        }

        void OnDestroy()
        {
            // Drops the delegate first, then the table it came from.
            luaUpdate = null;
            scriptEnv.Dispose();
        }
    }
}
