/*
 * Hands a UI button's look and behaviour to a Lua script. Awake sets up a private Lua environment
 * holding the button, its image and three sprites, then runs the script from the "lua" asset
 * bundle. It keeps the script's onEnable, update, onMouseEnter, onMouseExit and setInteract
 * functions as delegates. Unity's OnEnable and Update, the pointer enter and exit events, and
 * SetInteract each forward to one of them, and do nothing when the script leaves that function
 * out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using XLua;

namespace SpaceFarm
{
    [LuaCallCSharp]
    public class LuaButtonUI : MonoBehaviour
    {
        public Sprite EnableButtonSprite;
        public Sprite DisAbleButtonSprite;
        public Sprite HoverButtonSprite;

        public Button button;
        public Image image;

        LuaTable scriptEnv;

        Action luaOnEnable;
        Action luaUpdate;
        Action luaOnMouseEnter;
        Action luaOnMouseExit;
        Action<bool, bool> luaSetInteract;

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
            // Only this C# handle is released, while scriptEnv keeps the metatable.
            meta.Dispose();

            scriptEnv.Set("self", this);

            // Falls back to the components on this object when none were assigned in the
            // inspector, and either one may still be null.
            if (button == null)
            {
                button = GetComponent<Button>();
            }

            if (image == null)
            {
                image = GetComponent<Image>();
            }

            scriptEnv.Set("button", button);
            scriptEnv.Set("image", image);

            scriptEnv.Set("EnableButtonSprite", EnableButtonSprite);
            scriptEnv.Set("DisAbleButtonSprite", DisAbleButtonSprite);
            scriptEnv.Set("HoverButtonSprite", HoverButtonSprite);

            TextAsset luaScript = ABMgr.Instance.LoadRes<TextAsset>("lua", "LuaButtonUI.lua");
            // The script's top-level code runs here, after the button, the image and the sprites
            // are in place.
            luaEnv.DoString(luaScript.text, "LuaButtonUI", scriptEnv);

            scriptEnv.Get("onEnable", out luaOnEnable);
            scriptEnv.Get("update", out luaUpdate);
            scriptEnv.Get("onMouseEnter", out luaOnMouseEnter);
            scriptEnv.Get("onMouseExit", out luaOnMouseExit);
            scriptEnv.Get("setInteract", out luaSetInteract);

            EventTrigger trigger;
            // An EventTrigger already on the object is reused, and the two entries below are added
            // to its list.
            if (!gameObject.TryGetComponent(out trigger))
            {
                trigger = gameObject.AddComponent<EventTrigger>();
            }

            EventTrigger.Entry entry1 = new EventTrigger.Entry();
            entry1.eventID = EventTriggerType.PointerEnter;
            entry1.callback.AddListener(OnMouseEnter);
            trigger.triggers.Add(entry1);

            EventTrigger.Entry entry2 = new EventTrigger.Entry();
            entry2.eventID = EventTriggerType.PointerExit;
            entry2.callback.AddListener(OnMouseExit);
            trigger.triggers.Add(entry2);
        }

        /// <summary>
        /// Unity calls Awake before the first OnEnable of the same component, so the delegate is
        /// already fetched here, and each later enable calls it again.
        /// </summary>
        private void OnEnable()
        {
            if (luaOnEnable != null)
            {
                luaOnEnable();
            }
        }

        private void Update()
        {
            if (luaUpdate != null)
            {
                luaUpdate();
            }
        }

        void OnMouseEnter(BaseEventData data)
        {
            if (luaOnMouseEnter != null)
            {
                luaOnMouseEnter();
            }
        }

        void OnMouseExit(BaseEventData data)
        {
            if (luaOnMouseExit != null)
            {
                luaOnMouseExit();
            }
        }

        /// <summary>
        /// reserve defaults to false and is passed through unchanged, and the script decides what
        /// both flags do.
        /// </summary>
        public void SetInteract(bool flag, bool reserve = false)
        {
            if (luaSetInteract != null)
            {
                luaSetInteract(flag, reserve);
            }
        }

        void OnDestroy()
        {
            // References to the Lua functions are dropped before their table is disposed.
            luaOnEnable = null;
            luaUpdate = null;
            luaOnMouseEnter = null;
            luaOnMouseExit = null;
            luaSetInteract = null;
            scriptEnv.Dispose();
        }
    }
}
