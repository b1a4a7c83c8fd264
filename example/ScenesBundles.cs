// The asset bundles' folder that AssetBundleIniter starts from.
using System;
using System.IO;

public static partial class Scenes
{
    /// <summary>A folder of bundle files for the next Start (a test's); without one the example writes its own.</summary>
    public static string Bundles;

    /// <summary>The folder's file:// URL. The example's holds only the manifest bundle, listing no dependencies.</summary>
    static string BundleUrl()
    {
        string folder = Bundles ?? Path.Combine(Path.GetTempPath(), "abc-bundles");
        Bundles = null;
        Directory.CreateDirectory(folder);
        if (!File.Exists(Path.Combine(folder, "AssetBundles")))
            File.WriteAllText(Path.Combine(folder, "AssetBundles"), "");
        return new Uri(folder).AbsoluteUri;
    }
}
