// Stand-in for Mono.Android's Android.Graphics.TypefaceStyle.
namespace Android.Graphics
{
    public enum TypefaceStyle
    {
        Normal,
        Bold,
        Italic,
        BoldItalic,
    }
}
