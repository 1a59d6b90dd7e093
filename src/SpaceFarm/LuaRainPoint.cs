/*
 * Hands a rain point's sprite animation to a Lua script. Awake gives a private Lua environment the
 * renderer, the frame list and OffsetSize, runs the script from the "lua" asset bundle, and keeps
 * the script's start and update functions. Start and Update forward to those functions when they
 * are present.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace SpaceFarm
{
    [LuaCallCSharp]
    public class LuaRainPoint : MonoBehaviour
    {
        public SpriteRenderer RainPointRenderer;
        public List<Sprite> RainAnim;
        public float OffsetSize;

        LuaTable scriptEnv;

        Action luaStart;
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
            if (RainPointRenderer == null)
            {
                RainPointRenderer = GetComponent<SpriteRenderer>();
            }

            scriptEnv.Set("RainPointRenderer", RainPointRenderer);
            scriptEnv.Set("RainAnim", RainAnim);
            scriptEnv.Set("OffsetSize", OffsetSize);

            TextAsset luaScript = ABMgr.Instance.LoadRes<TextAsset>("lua", "LuaRainPoint.lua");
            // The script's top-level code runs inside this call, so the renderer, the frames and
            // OffsetSize are set just before it.
            luaEnv.DoString(luaScript.text, "LuaRainPoint", scriptEnv);

            scriptEnv.Get("start", out luaStart);
            scriptEnv.Get("update", out luaUpdate);
        }

        /// <summary>
        /// Unity runs Start after this object's Awake and before its first Update, so the script's
        /// start finds the environment fully set up.
        /// </summary>
        private void Start()
        {
            if (luaStart != null)
            {
                luaStart();
            }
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
            luaStart = null;
            luaUpdate = null;
            scriptEnv.Dispose();
        }
    }
}
