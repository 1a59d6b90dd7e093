/*
 * Lets a Lua script drive an info panel. Awake gives a private Lua environment the panel's moving
 * rect, texts and health bar parts, plus three weather icons and the sprites to put on them. It
 * then runs the script from the "lua" asset bundle and keeps the script's update function. Update
 * calls that function each frame, and no other C# path reaches the script.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using XLua;

namespace SpaceFarm
{
    [LuaCallCSharp]
    public class LuaGridInfoViewUI : MonoBehaviour
    {
        public RectTransform MoveRect;
        public Text Title;

        public Text State;

        public Text OutputCount;

        public RectTransform HpValue;
        public Vector2 ValueRange;
        public Vector3 RightOffset;
        public Vector3 LeftOffset;
        public Image HealthImage;
        public Sprite Green;
        public Sprite Yellow;
        public Sprite Red;

        public Image SunType;
        public Image RainType;
        public Image SnowType;
        public Sprite Good;
        public Sprite Balance;
        public Sprite Bad;
        public Sprite Protect;
        public Sprite NoEffect;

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
            // Lookups that miss scriptEnv fall through to the global table, while the script's own
            // assignments stay in scriptEnv.
            meta.Set("__index", luaEnv.Global);
            scriptEnv.SetMetaTable(meta);
            meta.Dispose();

            scriptEnv.Set("self", this);
            scriptEnv.Set("MoveRect", MoveRect);

            scriptEnv.Set("Title", Title);

            scriptEnv.Set("State", State);

            scriptEnv.Set("OutputCount", OutputCount);

            // ValueRange and the two offsets are handed over at Awake time, so the script sees
            // later changes only through self.
            scriptEnv.Set("HpValue", HpValue);
            scriptEnv.Set("ValueRange", ValueRange);
            scriptEnv.Set("RightOffset", RightOffset);
            scriptEnv.Set("LeftOffset", LeftOffset);
            scriptEnv.Set("HealthImage", HealthImage);
            scriptEnv.Set("Green", Green);
            scriptEnv.Set("Yellow", Yellow);
            scriptEnv.Set("Red", Red);

            scriptEnv.Set("SunType", SunType);
            scriptEnv.Set("RainType", RainType);
            scriptEnv.Set("SnowType", SnowType);
            scriptEnv.Set("Good", Good);
            scriptEnv.Set("Balance", Balance);
            scriptEnv.Set("Bad", Bad);
            scriptEnv.Set("Protect", Protect);
            scriptEnv.Set("NoEffect", NoEffect);


            TextAsset luaScript = ABMgr.Instance.LoadRes<TextAsset>("lua", "LuaGridInfoViewUI.lua");
            // The script's top-level code runs here, after every field above is in place.
            luaEnv.DoString(luaScript.text, "LuaGridInfoViewUI", scriptEnv);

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
            // Drops the delegate before disposing the table it came from.
            scriptEnv.Dispose();
        }
    }
}
