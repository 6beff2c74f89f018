// Stand-in for Mono.Android's Android.Text.Style.StyleSpan.
using Android.Graphics;

namespace Android.Text.Style
{
    public class StyleSpan
    {
        /// <summary>
        /// The style is discarded, unlike Android's GetStyle.
        /// </summary>
        public StyleSpan(TypefaceStyle style)
        {
        }
    }
}
