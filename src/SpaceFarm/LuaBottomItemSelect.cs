/*
 * Bridges an item slot in a bottom bar to a Lua script. Awake builds a private Lua environment,
 * fills it with the slot's widgets and settings, runs the script from the "lua" asset bundle, and
 * keeps the script's named functions as delegates. The public methods and the pointer enter and
 * exit events only forward to those delegates, and skip any the script does not define. OnDestroy
 * releases the delegates and the environment table.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using XLua;

namespace SpaceFarm
{
    [LuaCallCSharp]
    public class LuaBottomItemSelect : MonoBehaviour
    {
        public Image BackgroundImage;
        public Image IconImage;
        public Text CountText;

        public GameObject InfoGO;
        public Text InfoText;

        public BottomState state;
        public string itemName;

        LuaTable scriptEnv;

        Action luaSetDefaultItem;
        Action<int, int, int> luaSetItem;
        Action luaSelect;
        Action luaMouseEnter;
        Action luaMouseExit;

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
            // Only this C# handle is released, while scriptEnv still holds the metatable.
            meta.Dispose();

            // Everything the script reads must be set before DoString, because the script's
            // top-level code runs inside that call.
            scriptEnv.Set("self", this);
            scriptEnv.Set("BackgroundImage", BackgroundImage);
            scriptEnv.Set("IconImage", IconImage);
            scriptEnv.Set("CountText", CountText);
            scriptEnv.Set("InfoGO", InfoGO);
            scriptEnv.Set("InfoText", InfoText);
            // The enum goes over as a plain int, copied once here, so the script does not see
            // later changes to state.
            scriptEnv.Set("state", (int)state);
            scriptEnv.Set("itemName", itemName);

            TextAsset luaScript = ABMgr.Instance.LoadRes<TextAsset>("lua", "LuaBottomItemSelect.lua");
            // Passing scriptEnv as the environment makes the script's globals, including the
            // functions fetched below, land in that table.
            luaEnv.DoString(luaScript.text, "LuaBottomItemSelect", scriptEnv);

            scriptEnv.Get("setDefaultItem", out luaSetDefaultItem);
            scriptEnv.Get("setItem", out luaSetItem);
            scriptEnv.Get("select", out luaSelect);
            scriptEnv.Get("onMouseEnter", out luaMouseEnter);
            scriptEnv.Get("onMouseExit", out luaMouseExit);

            EventTrigger trigger;
            // Reuses an EventTrigger already on the object, so its existing entries stay and the
            // two below are appended.
            if (!gameObject.TryGetComponent(out trigger))
            {
                trigger = gameObject.AddComponent<EventTrigger>();
            }

            EventTrigger.Entry entry1 = new EventTrigger.Entry();
            entry1.eventID = EventTriggerType.PointerEnter;
            entry1.callback.AddListener(MouseEnter);
            trigger.triggers.Add(entry1);

            EventTrigger.Entry entry2 = new EventTrigger.Entry();
            entry2.eventID = EventTriggerType.PointerExit;
            entry2.callback.AddListener(MouseExit);
            trigger.triggers.Add(entry2);
        }

        void OnDestroy()
        {
            // References to the Lua functions are dropped before the table that holds them is
            // disposed.
            luaSetDefaultItem = null;
            luaSetItem = null;
            luaSelect = null;
            luaMouseEnter = null;
            luaMouseExit = null;
            scriptEnv.Dispose();
        }

        public void SetDefaultItem()
        {
            if (luaSetDefaultItem != null)
            {
                luaSetDefaultItem();
            }
        }

        public void SetItem(int bottomState, int id, int count)
        {
            if (luaSetItem != null)
            {
                luaSetItem(bottomState, id, count);
            }
        }

        public void Select()
        {
            if (luaSelect != null)
            {
                luaSelect();
            }
        }

        public void MouseEnter(BaseEventData data)
        {
            if (luaMouseEnter != null)
            {
                luaMouseEnter();
            }
        }

        public void MouseExit(BaseEventData data)
        {
            if (luaMouseExit != null)
            {
                luaMouseExit();
            }
        }
    }
}
