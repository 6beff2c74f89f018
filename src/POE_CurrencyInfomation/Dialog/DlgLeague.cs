/*
 * Lets the user pick the active league from the league names already fetched into the shared data,
 * reusing the language dialog's layout and view ids. The current league is pre-checked. Saving
 * stores the chosen name in the configuration, which fires its change events when the value
 * differs.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using POE_CurrencyInfomation.Data;

namespace POE_CurrencyInfomation.Dialog
{
    public class DlgLeague : DialogFragment
    {
        ListView listLeagueItems;

        MainData _Main;
        List<string> mLeague = new List<string>();

        Activity mActivity = null;

        public static DlgLeague NewInstance(Bundle bundle)
        {
            DlgLeague fragment = new DlgLeague();
            fragment.Arguments = bundle;

            return fragment;
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = null;
            view = inflater.Inflate(Resource.Layout.dialog_language, container, false);

            listLeagueItems = view.FindViewById<ListView>(Resource.Id.listview_dlg_lang_items);


            _Main = SingleTone<MainData>.Instance;

            // Copies the fetched league names when the view is created; if none were fetched, the
            // list is empty and saving only shows the toast.
            mLeague.AddRange(_Main.Ninja.LeagueInfo.Leagues.ToArray());

            ArrayAdapter<string> aa = new ArrayAdapter<string>(Dialog.Context, Android.Resource.Layout.SimpleListItemSingleChoice, mLeague);
            listLeagueItems.Adapter = aa;
            listLeagueItems.ItemsCanFocus = false;
            listLeagueItems.ChoiceMode = ChoiceMode.Single; //아이템을 하나만 선택할 수 있도록

            // Compares names exactly and case-sensitively against the configured league.
            int pos = System.Array.FindIndex(mLeague.ToArray(), x => x == SingleTone<MainData>.Instance.Config.League);
            listLeagueItems.SetItemChecked(pos, true);

            Button button_select = view.FindViewById<Button>(Resource.Id.btn_dlg_lang_item_sel);
            button_select.Click += OnSave_Click;

            Dialog.SetTitle("Select League");

            return view;
        }

        /// <summary>
        /// Assigning Config.League raises ConfigValueChanged and then LeagueValueChanged
        /// synchronously, so their handlers run before Dismiss is called.
        /// </summary>
        void OnSave_Click(object sender, System.EventArgs e)
        {
            int pos = listLeagueItems.CheckedItemPosition;
            if (pos >= 0)
            {
                SingleTone<MainData>.Instance.Config.League = mLeague[pos];
            }
            else
            {
                Toast.MakeText(Dialog.Context, "Please, Select Flag!", ToastLength.Long).Show();
                return;
            }

            Dismiss();
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
        }


        /// <summary>
        /// Stores the activity given by the caller.
        /// </summary>
        public void SetData(Activity activity)
        {
            mActivity = activity;
        }
    }
}
