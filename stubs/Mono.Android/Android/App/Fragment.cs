// Stand-in for Mono.Android's Android.App.Fragment: only the members the app calls.
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Fragment
    {
        public Activity Activity { get; internal set; }
        public Context Context => Activity;
        public Bundle Arguments { get; set; }
        public string Tag { get; internal set; }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        /// <summary>
        /// Unlike Android, skipping this base call raises no SuperNotCalledException.
        /// </summary>
        public virtual void OnResume()
        {
        }

        public virtual void OnDestroyView()
        {
        }
    }
}
