// Stand-in for Mono.Android's Android.Content.Context: only the members the app calls.
using Android.Content.Res;

namespace Android.Content
{
    public class Context
    {
        public AssetManager Assets { get; } = new AssetManager();
    }
}
