// Stand-in for Mono.Android's Android.Views.WindowFeatures.
namespace Android.Views
{
    public enum WindowFeatures
    {
        NoTitle = 1,
    }
}
