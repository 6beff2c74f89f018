// Stand-in for Mono.Android's Android.Widget.Button.
using Android.Content;

namespace Android.Widget
{
    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }
}
