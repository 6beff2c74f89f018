// Stand-in for Mono.Android's Android.Text.Style.RelativeSizeSpan.
namespace Android.Text.Style
{
    public class RelativeSizeSpan
    {
        public RelativeSizeSpan(float proportion)
        {
        }
    }
}
