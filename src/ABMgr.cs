/*
 * Loads assets out of asset bundles through one lazily created shared instance. LoadRes opens a
 * bundle file from the streaming assets folder the first time its name is asked for and keeps it
 * in abDic. It then loads the named asset from it, so later calls for the same bundle reuse it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ABMgr
{
    private static ABMgr instance = null;
    public static ABMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ABMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// 已加载的AB包，每个包只加载一次
    /// </summary>
    private Dictionary<string, AssetBundle> abDic = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// 加载AB包中的资源，包文件为 Application.streamingAssetsPath + "/" + abName
    /// </summary>
    public T LoadRes<T>(string abName, string resName) where T : Object
    {
        AssetBundle ab;
        // The key is the bundle name exactly as given.
        if (!abDic.TryGetValue(abName, out ab))
        {
            ab = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/" + abName);
            abDic.Add(abName, ab);
        }
        return ab.LoadAsset<T>(resName);
    }
}
