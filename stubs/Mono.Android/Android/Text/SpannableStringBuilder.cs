// Stand-in for Mono.Android's Android.Text.SpannableStringBuilder: text and the spans set on it.
using System.Collections.Generic;
using System.Text;
using Java.Lang;

namespace Android.Text
{
    public class SpannableStringBuilder : ICharSequence
    {
        StringBuilder mText = new StringBuilder();
        internal List<(object What, int Start, int End)> mSpans = new List<(object What, int Start, int End)>();

        public SpannableStringBuilder Append(string text)
        {
            mText.Append(text);
            return this;
        }

        public void SetSpan(object what, int start, int end, SpanTypes flags)
        {
            // Flags are ignored and bounds go unchecked; Android throws for spans past the end.
            mSpans.Add((what, start, end));
        }

        public int Length()
        {
            return mText.Length;
        }

        public override string ToString()
        {
            return mText.ToString();
        }
    }
}
