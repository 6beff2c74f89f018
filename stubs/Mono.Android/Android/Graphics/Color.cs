// Stand-in for Mono.Android's Android.Graphics.Color: an ARGB value.
namespace Android.Graphics
{
    public struct Color
    {
        int mArgb;

        public Color(int argb)
        {
            mArgb = argb;
        }

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color LightGray => new Color(unchecked((int)0xFFD3D3D3));

        public override string ToString()
        {
            return "#" + mArgb.ToString("X8");
        }
    }
}
