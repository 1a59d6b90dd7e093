/*
 * Holds one shared xLua environment behind a lazily created singleton. Init must run before
 * DoString, Require or Tick, since each uses the static environment that Init creates. Dispose
 * releases that environment, and a later Init can build a new one. Require resolves module names
 * through two loaders, tried in the order they are added: a file under the project's Lua folder,
 * then a "lua" asset bundle.
 */
using System;
using System.IO;
using UnityEngine;
using XLua;

public class LuaMgr
{
    private static LuaMgr instance = null;
    public static LuaMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LuaMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// Static, so it is shared by all callers; GlobalEnv returns null before Init and after
    /// Dispose.
    /// </summary>
    private static LuaEnv luaEnv;
    public static LuaEnv GlobalEnv
    {
        get
        {
            return luaEnv;
        }
    }

    /// <summary>
    /// 初始化Lua游戏环境
    /// </summary>
    public void Init()
    {
        luaEnv = new LuaEnv();

        //解析Lua脚本路径
        luaEnv.AddLoader(MyCustomLoaderInEditor);
        luaEnv.AddLoader(MyCustomLoaderInAB);
    }


    /// <summary>
    /// 执行字符串
    /// </summary>
    /// <param name="str"></param>
    public void DoString(string str)
    {
        luaEnv.DoString(str);
    }

    /// <summary>
    /// 执行某个Lua文件
    /// </summary>
    /// <param name="str"></param>
    public void Require(string str)
    {
        // Wraps the name in a Lua require call, so "Main" is looked up as Main.lua by the loaders.
        DoString($"require('{str}')");
    }


    /// <summary>
    /// Lua 每帧执行
    /// </summary>
    public void Tick()
    {
        luaEnv.Tick();
    }

    /// <summary>
    /// 摧毁资源
    /// </summary>
    public void Dispose()
    {
        if (luaEnv == null)
        {
            return;
        }
        luaEnv.GC();
        luaEnv.Dispose();
        // Clearing the field makes a second Dispose return early and lets Init start fresh.
        luaEnv = null;
    }

    private byte[] MyCustomLoaderInEditor(ref string filePath)
    {
        //拼接lua脚本路径
        string path = Application.dataPath + "/Lua/" + filePath + ".lua";
        // Returning null tells xLua this loader has no script, so the next loader is tried.
        if (File.Exists(path))
        {
            return File.ReadAllBytes(path);
        }
        Debug.LogError("Lua脚本路径错误" + path);
        return null;
    }
    private byte[] MyCustomLoaderInAB(ref string filePath)
    {
        //拼接lua脚本路径
        string path = Application.streamingAssetsPath + "/lua";
        // Only checks that the bundle file exists, then reads the script from it through ABMgr.
        if (File.Exists(path))
        {
            TextAsset textAsset = ABMgr.Instance.LoadRes<TextAsset>("lua", filePath + ".lua");
            return textAsset.bytes;
        }
        Debug.LogError("AB包路径错误" + path);
        return null;
    }
}
