/*
 * Runs a Lua script from the "lua" asset bundle in a private environment that holds this
 * component, Speed and SmallAndBig. It calls the script's update function once per frame when the
 * script defines one.
 */
using System;
using UnityEngine;
using XLua;

namespace SpaceFarm
{
    [LuaCallCSharp]
    public class LuaGoodsSelectActive : MonoBehaviour
    {
        private float timer;
        private SelectActiveState state;
        public float Speed;
        public Vector2 SmallAndBig;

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

            // Speed goes over as a number once in Awake, so later inspector edits reach the script
            // only through self.
            scriptEnv.Set("Speed", Speed);

            scriptEnv.Set("SmallAndBig", SmallAndBig);

            TextAsset luaScript = ABMgr.Instance.LoadRes<TextAsset>("lua", "LuaGoodsSelectActive.lua");
            luaEnv.DoString(luaScript.text, "LuaGoodsSelectActive", scriptEnv);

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
            luaUpdate = null;
            // Releases this component's environment table, while the shared global environment
            // stays.
            scriptEnv.Dispose();
        }
    }
}
