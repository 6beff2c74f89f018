// Stand-in for Mono.Android's Android.Graphics.Drawables.Drawable: an image loaded from an address.
namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        internal string mSource;
        internal int mSize;

        public override string ToString()
        {
            return "image " + mSource + " (" + mSize + " bytes)";
        }
    }
}
