// Stand-in for Mono.Android's Android.App.Dialog: only the members the app calls.
using Android.Content;
using Android.Views;

namespace Android.App
{
    public class Dialog : IDialogInterface
    {
        internal View mView;
        internal string mTitle;

        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public Window Window { get; } = new Window();

        public void SetTitle(string title)
        {
            mTitle = title;
        }
    }
}
