// Stand-in for Mono.Android's Android.Text.Style.ForegroundColorSpan: the colour of a part of a text.
using Android.Graphics;

namespace Android.Text.Style
{
    public class ForegroundColorSpan
    {
        internal Color mColor;

        public ForegroundColorSpan(Color color)
        {
            mColor = color;
        }
    }
}
