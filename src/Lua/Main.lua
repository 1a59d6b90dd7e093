-- 由 Main.cs 在 Awake 中 require：订阅 Main 的 luaStart 和 luaUpdate
CS.Main.Instance:luaStart('+', function()
    CS.UnityEngine.Debug.Log("Lua Main started")
end)

-- 每帧调用 LuaMgr 的 Tick
CS.Main.Instance:luaUpdate('+', function()
    CS.LuaMgr.Instance:Tick()
end)
