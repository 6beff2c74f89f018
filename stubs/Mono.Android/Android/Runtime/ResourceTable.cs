// Stand-in for Android's resource table: ids and names through the app's Resource class, files beside the app's assembly.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Android.Runtime
{
    internal static class ResourceTable
    {
        static Type sResource;
        static string sAppDir;

        internal static void SetApp(Assembly app)
        {
            sResource = app.GetType(app.GetCustomAttribute<ResourceDesignerAttribute>().FullName);
            sAppDir = Path.GetDirectoryName(app.Location);
        }

        internal static int GetId(string type, string name)
        {
            return (int)sResource.GetNestedType(type).GetField(name).GetValue(null);
        }

        internal static string GetName(string type, int id)
        {
            return sResource.GetNestedType(type).GetFields().FirstOrDefault(x => (int)x.GetValue(null) == id)?.Name;
        }

        internal static string GetPath(params string[] names)
        {
            return Path.Combine(sAppDir, Path.Combine(names));
        }
    }
}
