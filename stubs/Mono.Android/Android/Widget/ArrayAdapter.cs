// Stand-in for Mono.Android's Android.Widget.ArrayAdapter<T>: one text row an item.
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        Context mContext;
        IList<T> mObjects;

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            mContext = context;
            mObjects = objects;
        }

        public override T this[int position] => mObjects[position];
        public override int Count => mObjects.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Ignores convertView and the row layout id; Android inflates that layout and reuses
            // convertView.
            TextView view = new TextView(mContext);
            view.Text = mObjects[position].ToString();
            return view;
        }
    }
}
