/*
 * Shows a single-choice list of every supported language and pre-checks the one in the shared
 * configuration. When the select button is pressed, it writes the picked language back. Writing
 * the configuration raises its change event, and the dialog closes only once an item is checked.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using POE_CurrencyInfomation.Data;

namespace POE_CurrencyInfomation.Dialog
{
    public class DlgLanguage : DialogFragment
    {
        ListView listLanguageItems;

        Activity mActivity = null;

        List<string> mLanguages = new List<string>();
        public static DlgLanguage NewInstance(Bundle bundle)
        {
            DlgLanguage fragment = new DlgLanguage();
            fragment.Arguments = bundle;

            return fragment;
        }


        /// <summary>
        /// Fills the list in a fixed order from the LANGUAGE names. The save handler turns the
        /// checked position back into an enum through this same list, so both rely on these
        /// strings.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = null;
            view = inflater.Inflate(Resource.Layout.dialog_language, container, false);

            listLanguageItems = view.FindViewById<ListView>(Resource.Id.listview_dlg_lang_items);


            mLanguages.Add(LANGUAGE.KR.ToString());
            mLanguages.Add(LANGUAGE.US.ToString());
            mLanguages.Add(LANGUAGE.TW.ToString());
            mLanguages.Add(LANGUAGE.RU.ToString());
            mLanguages.Add(LANGUAGE.BR.ToString());
            mLanguages.Add(LANGUAGE.TH.ToString());
            mLanguages.Add(LANGUAGE.FR.ToString());
            mLanguages.Add(LANGUAGE.DE.ToString());
            mLanguages.Add(LANGUAGE.SP.ToString());

            ArrayAdapter<string> aa = new ArrayAdapter<string>(Dialog.Context, Android.Resource.Layout.SimpleListItemSingleChoice, mLanguages);
            listLanguageItems.Adapter = aa;
            listLanguageItems.ItemsCanFocus = false;
            listLanguageItems.ChoiceMode = ChoiceMode.Single; //아이템을 하나만 선택할 수 있도록

            // Matches by enum name, since the list holds ToString values.
            int pos = System.Array.FindIndex(mLanguages.ToArray(), x => x == SingleTone<MainData>.Instance.Config.Language.ToString());
            listLanguageItems.SetItemChecked(pos, true);

            Button button_select = view.FindViewById<Button>(Resource.Id.btn_dlg_lang_item_sel);
            button_select.Click += OnSave_Click;

            Dialog.SetTitle("Select Language");

            return view;
        }

        /// <summary>
        /// Parses the checked name back to LANGUAGE; assigning it to Config.Language raises
        /// ConfigValueChanged only when the value differs. With nothing checked, a toast asks for a
        /// choice and the dialog stays open.
        /// </summary>
        void OnSave_Click(object sender, System.EventArgs e)
        {
            int pos = listLanguageItems.CheckedItemPosition;
            if (pos >= 0)
            {
                SingleTone<MainData>.Instance.Config.Language = (LANGUAGE)System.Enum.Parse(typeof(LANGUAGE), mLanguages[pos]);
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
        /// Stores the activity the caller passes for this dialog.
        /// </summary>
        public void SetData(Activity activity)
        {
            mActivity = activity;
        }
    }
}
