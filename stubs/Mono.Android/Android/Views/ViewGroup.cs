// Stand-in for Mono.Android's Android.Views.ViewGroup: a view with children.
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.Views
{
    public class ViewGroup : View
    {
        internal List<View> mChildren = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        /// <summary>
        /// Unlike Android, adding a child that already has a parent does not throw.
        /// </summary>
        internal void AddView(View child)
        {
            mChildren.Add(child);
        }

        internal void RemoveAllViews()
        {
            mChildren.Clear();
        }

        internal override View Find(int id)
        {
            return base.Find(id) ?? mChildren.Select(x => x.Find(id)).FirstOrDefault(x => x != null);
        }
    }
}
