// Stand-in for Mono.Android's Android.Widget.ImageView: holds the image that Picasso loads.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        internal Drawable mDrawable;
        internal object mRequest;
    }
}
