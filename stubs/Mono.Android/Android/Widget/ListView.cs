// Stand-in for Mono.Android's Android.Widget.ListView: adapter and single choice.
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Widget
{
    public class ListView : AdapterView
    {
        int mCheckedItemPosition = -1;

        public ListView(Context context) : base(context)
        {
        }

        public BaseAdapter Adapter { get; set; }
        public Drawable Divider { get; set; }
        public bool ItemsCanFocus { get; set; }
        public ChoiceMode ChoiceMode { get; set; }
        public int CheckedItemPosition => mCheckedItemPosition;

        public void SetSelector(int resID)
        {
        }

        public void SetItemChecked(int position, bool value)
        {
            // ChoiceMode is ignored; Android does nothing here when ChoiceMode is None.
            mCheckedItemPosition = value ? position : -1;
        }
    }
}
