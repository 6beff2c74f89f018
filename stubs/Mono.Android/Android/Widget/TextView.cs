// Stand-in for Mono.Android's Android.Widget.TextView: text, hint and spannable text.
using Android.Content;
using Android.Text;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    public class TextView : View
    {
        string mText = "";
        internal SpannableStringBuilder mSpanned;

        public TextView(Context context) : base(context)
        {
        }

        public string Text
        {
            get => mText;
            set
            {
                mText = value ?? "";
                mSpanned = null;
            }
        }

        public string Hint { get; set; }

        public void SetText(ICharSequence text, BufferType type)
        {
            Text = text.ToString();
            // BufferType is ignored, and spans are kept only from a SpannableStringBuilder, while
            // Android keeps the spans of any Spanned text.
            mSpanned = text as SpannableStringBuilder;
        }

        public enum BufferType
        {
            Normal,
            Spannable,
            Editable,
        }
    }
}
