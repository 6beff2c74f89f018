// Stand-in for Mono.Android's Android.Widget.Toast: Show records the text for the host's screen.
using System.Collections.Generic;
using Android.Content;

namespace Android.Widget
{
    public class Toast
    {
        internal static List<string> sShown = new List<string>();
        string mText;

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast { mText = text };
        }

        public void Show()
        {
            lock (sShown)
                sShown.Add(mText);
        }
    }
}
