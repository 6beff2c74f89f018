// Stand-in for Mono.Android's Android.Widget.ChoiceMode.
namespace Android.Widget
{
    public enum ChoiceMode
    {
        None,
        Single,
        Multiple,
    }
}
