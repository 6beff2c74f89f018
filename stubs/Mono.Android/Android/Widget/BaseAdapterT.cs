// Stand-in for Mono.Android's Android.Widget.BaseAdapter<T>.
namespace Android.Widget
{
    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }
}
