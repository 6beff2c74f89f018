// Stand-in for the Square.Picasso binding: With(context).Load(url).Into(imageView).
using Android.Content;

namespace Square.Picasso
{
    public class Picasso
    {
        public static Picasso With(Context context)
        {
            // Makes a new object on each call; Picasso returns a singleton.
            return new Picasso();
        }

        public RequestCreator Load(string path)
        {
            return new RequestCreator(path);
        }
    }
}
