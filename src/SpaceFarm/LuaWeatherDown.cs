/*
 * Runs a Lua script from the "lua" asset bundle in a private environment that holds the renderer,
 * FramePerSec and the WeatherAnim frames. It calls the script's update function each frame when
 * the script defines it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace SpaceFarm
{
    [LuaCallCSharp]
    public class LuaWeatherDown : MonoBehaviour
    {
        public SpriteRenderer RainDownRenderer;
        public float FramePerSec;
        public List<Sprite> WeatherAnim;
        private float animTimer;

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

            // Uses the SpriteRenderer on this object when none was assigned, and the field stays
            // null if the object has none.
            if (RainDownRenderer == null)
            {
                RainDownRenderer = GetComponent<SpriteRenderer>();
            }

            scriptEnv.Set("RainDownRenderer", RainDownRenderer);
            scriptEnv.Set("FramePerSec", FramePerSec);
            scriptEnv.Set("WeatherAnim", WeatherAnim);

            TextAsset luaScript = ABMgr.Instance.LoadRes<TextAsset>("lua", "LuaWeatherDown.lua");
            // Everything the script reads at load time is set above, since its top-level code runs
            // inside this call.
            luaEnv.DoString(luaScript.text, "LuaWeatherDown", scriptEnv);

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
            // Drops the delegate, then disposes the table.
            luaUpdate = null;
            scriptEnv.Dispose();
        }
    }
}
