/*
 * Describes one asset bundle's name, md5, size, paths and dependencies, and validates the required
 * fields.
 */
using System;
using System.Collections.Generic;

public class BundleConfig
{
    public string name;
    public string md5;
    public int size;
    public List<string> paths;
    public List<string> scenePaths;
    public string[] allDeps;
    public string[] directDeps;

    public BundleConfig()
    {
        paths = new List<string>();
        scenePaths = new List<string>();
    }

    public void AddPath(string name)
    {
        paths.Add(name);
    }

    public void AddScenePath(string name)
    {
        scenePaths.Add(name);
    }

    /// <summary>
    /// Each failing Assert.Be throws and the catch turns it into false, so a null or empty name or
    /// md5, or a size of zero or less, fails. Paths and dependencies are not checked.
    /// </summary>
    public bool isValid()
    {
        try
        {
            Assert.Be(name != null && !name.Equals(string.Empty), "name can't be empty");
            Assert.Be(md5 != null && !md5.Equals(string.Empty), "md5 can't be empty");
            Assert.Be(size > 0, "size can't be zero");
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }
}
