// Stand-in for Mono.Android's Android.App.DialogFragment: Show builds the dialog from OnCreateView, Dismiss closes it.
using Android.Content;

namespace Android.App
{
    public class DialogFragment : Fragment
    {
        public Dialog Dialog { get; private set; }

        public void Show(FragmentManager manager, string tag)
        {
            Activity = manager.mActivity;
            Tag = tag;
            Dialog = new Dialog(Activity);
            // The view is built at once here; Android creates it after the committed transaction
            // runs.
            Dialog.mView = OnCreateView(Activity.LayoutInflater, null, null);
            Activity.mDialog = this;
        }

        public void Dismiss()
        {
            Activity.mDialog = null;
            OnDismiss(Dialog);
        }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
        }
    }
}
