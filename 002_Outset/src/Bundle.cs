/*
 * Wraps one asset bundle for on-demand loading. The name, file path and dependency lists are set
 * first. Init then opens the file once and asks the shared ResManager to load every listed
 * dependency. Load and GetPaths read from the opened bundle, and UnLoad releases it and clears the
 * flag so a later Init reopens it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;


public class Bundle
{
    private AssetBundle ab;
    private Boolean isLoaded;
    private string path;
    private string name;

    private List<string> allDeps;
    private List<string> directDeps;

    public Bundle(string name)
    {
        this.name = name;
        allDeps = new List<string>();
        directDeps = new List<string>();
    }

    public string Name()
    {
        return name;
    }

    public void SetFilePath(string path)
    {
        this.path = path;
    }

    public void SetAllDependency(string[] deps)
    {
        allDeps.Clear();
        allDeps.AddRange(deps);
    }

    public void SetDirectDependency(string[] deps)
    {
        directDeps.Clear();
        directDeps.AddRange(deps);
    }

    public void Init()
    {
        if (isLoaded)
            return;
        Assert.Be(path != null, "The file path for bundle [{0}] is not set", name);
        ab = Outset.FileUtil.CreateAssetBundleFromFile(path);
        Outset.Log.D("[Bundle] [Load] {0}", name);
        // The flag is set before the dependency loop, so a dependency chain that leads back to
        // this bundle stops at the guard above instead of recursing.
        isLoaded = true;

        // Only allDeps drives loading; directDeps is stored but not read here.
        foreach (string depBundle in allDeps)
        {
            ResManager.GetInstance().LoadBundle(depBundle);
        }
    }

    public string[] GetPaths()
    {
        return ab.GetAllAssetNames();
    }

    public Boolean IsLoaded()
    {
        return isLoaded;
    }

    public Object Load(string name)
    {
        return ab.LoadAsset(name);
    }

    public void UnLoad(Boolean unloadAllLoadedObjects)
    {
        Outset.Log.D("[Bundle] [Unload] {0}", name);
        if (ab != null)
            ab.Unload(unloadAllLoadedObjects);
        isLoaded = false;
    }
}
