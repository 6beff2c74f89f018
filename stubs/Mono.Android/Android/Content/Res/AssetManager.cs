// Stand-in for Mono.Android's Android.Content.Res.AssetManager: opens the files of the app's Assets folder.
using System.IO;
using Android.Runtime;

namespace Android.Content.Res
{
    public class AssetManager
    {
        public Stream Open(string fileName)
        {
            return File.OpenRead(ResourceTable.GetPath("Assets", fileName));
        }
    }
}
