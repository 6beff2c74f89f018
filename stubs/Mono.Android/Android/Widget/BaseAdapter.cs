// Stand-in for Mono.Android's Android.Widget.BaseAdapter.
using Android.Views;

namespace Android.Widget
{
    public abstract class BaseAdapter
    {
        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }
}
