// Stand-in for Mono.Android's Android.Views.Window.
namespace Android.Views
{
    public class Window
    {
        /// <summary>
        /// Always true here; Android may return false or throw once content is set.
        /// </summary>
        public bool RequestFeature(WindowFeatures featureId)
        {
            return true;
        }
    }
}
