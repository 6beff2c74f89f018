// Stand-in for Mono.Android's Android.Text.SpanTypes.
namespace Android.Text
{
    public enum SpanTypes
    {
        InclusiveInclusive = 18,
        ExclusiveExclusive = 33,
    }
}
