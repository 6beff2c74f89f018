// Stand-in for Mono.Android's Android.Views.View: only the members the app calls.
using System;
using Android.Content;

namespace Android.Views
{
    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        /// <summary>
        /// Ids that are never set are 0 here; Android uses NO_ID (-1).
        /// </summary>
        public int Id { get; internal set; }

        public event EventHandler Click;

        public bool PerformClick()
        {
            if (Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Find(id) as T;
        }

        internal virtual View Find(int id)
        {
            return Id == id ? this : null;
        }
    }
}
