/*
 * Unity entry component that starts the Lua side. Awake rebuilds LuaMgr and requires the Lua
 * module "Main", whose code can subscribe to the three events. Start, Update and LateUpdate then
 * forward each Unity callback to those subscribers.
 */
using UnityEngine;
using XLua;
using System;

public class Main : MonoBehaviour
{
    public static Main Instance;
    public event Action luaStart;
    public event Action luaUpdate;
    public event Action luaLateUpdate;

    private void Awake()
    {
        Instance = this;
        luaStart = null;
        luaUpdate = null;
        //初始化Lua环境,并运行Main
        LuaMgr.Instance.Dispose();
        LuaMgr.Instance.Init();
        LuaMgr.Instance.Require("Main");
    }

    void Start()
    {
        luaStart?.Invoke();
    }

    void Update()
    {
        luaUpdate?.Invoke();
    }

    private void LateUpdate()
    {
        luaLateUpdate?.Invoke();
    }

    private void OnDestroy()
    {
        // Drops the Lua subscribers so this component no longer holds them.
        Instance = null;
        luaStart = null;
        luaUpdate = null;
        luaLateUpdate = null;
    }
}
