/*
 * Android fragment showing a filtered list of TradeInfo rows from
 * _Main.Ninja.RealTime_Unique_Weapon_Info.FindItem, and opening the PoeDb entry for a tapped
 * unique-item row. OnFind_Click is the single place the adapter is built. RefreshView, triggered
 * by OnResume, config changes and the weapon data's DownloadComplete, reaches it by clicking
 * btnSearch on the UI thread. The layout and its handlers are set up once per instance, while the
 * weapon and config subscriptions are added per OnCreateView and dropped in OnDestroyView.
 */
using Android.App;
using Android.Views;
using System;
using Android.Content.Res;
using Android.OS;
using POE_CurrencyInfomation.Adapter;
using POE_CurrencyInfomation.Data;
using Android.Graphics;
using Android.Text;
using Android.Widget;

namespace POE_CurrencyInfomation
{
    public class UniqueWeaponView : Fragment
    {
        /// <summary>
        /// MainData singleton giving access to the weapon data source, config, language strings and
        /// PoeDb.
        /// </summary>
        private MainData _Main;

        /// <summary>
        /// Non-null after the first OnCreateView, which makes the setup block below run once per
        /// instance.
        /// </summary>
        private View rootView;

        private ListView m_listView;

        private EditText txtSearch;
        private TextView txtFindHeader;

        private ImageButton btnSearch;

        public static Android.App.Fragment NewInstance()
        {
            Android.App.Fragment fragment = new UniqueWeaponView();
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _Main = SingleTone<MainData>.Instance;

            if(rootView == null)
            {
                // Uses the UniqueAccessoryView layout, which must define listView, txtFindHeader,
                // txtSearch and btnSearch.
                this.rootView = inflater.Inflate(Resource.Layout.UniqueAccessoryView, container, false);

                RefreshCompleted += Activity_RefreshCompleted;

                m_listView = rootView.FindViewById<ListView>(Resource.Id.listView);

                m_listView.ItemClick += OnListItemClick;

                m_listView.ItemLongClick += OnListItemLongClick;

                m_listView.SetSelector(Android.Resource.Color.Transparent);

                m_listView.Divider = null;
           

                // No first search runs here; the list is filled when OnResume calls RefreshView.
                InitSearchBar();
            }

            // Added on every OnCreateView and removed in OnDestroyView, so handlers do not pile up
            // across view recreations.
            _Main.Ninja.RealTime_Unique_Weapon_Info.DownloadComplete += RealTime_Unique_Weapon_Info_DownloadComplete;
            _Main.Config.ConfigValueChanged += Config_ConfigValueChanged;

            return rootView;
        }

        private void InitSearchBar()
        {
            var start = 0;
            txtFindHeader = rootView.FindViewById<TextView>(Resource.Id.txtFindHeader);
            SpannableStringBuilder sSB = new SpannableStringBuilder();

            sSB.Append(_Main.GetStringLanguage(STRING_ID.FIND_WORD));
            // With a 6-character FIND_WORD, the bold and white spans cover 0 to 6; the exclusive
            // flags keep the next append out of them.
            sSB.SetSpan(new Android.Text.Style.StyleSpan(TypefaceStyle.Bold), start, sSB.Length(), SpanTypes.ExclusiveExclusive);
            sSB.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.White), start, sSB.Length(), SpanTypes.ExclusiveExclusive);

            // The following segment begins at 6, so a 9-character FIND_EX gets bold-italic light
            // gray over 6 to 15.
            start = sSB.Length();
            sSB.Append(_Main.GetStringLanguage(STRING_ID.FIND_EX));
            sSB.SetSpan(new Android.Text.Style.StyleSpan(TypefaceStyle.BoldItalic), start, sSB.Length(), SpanTypes.ExclusiveExclusive);
            sSB.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.LightGray), start, sSB.Length(), SpanTypes.ExclusiveExclusive);

            txtFindHeader.SetText(sSB, TextView.BufferType.Spannable);

            txtSearch = rootView.FindViewById<EditText>(Resource.Id.txtSearch);
            txtSearch.Hint = _Main.GetStringLanguage(STRING_ID.FIND_WORD_HINT);

            btnSearch = rootView.FindViewById<ImageButton>(Resource.Id.btnSearch);
            btnSearch.Click += OnFind_Click;
        }

        private void OnFind_Click(object sender, EventArgs e)
        {
            // Taken before posting to the UI thread, so the query matches the text at click time.
            var find = txtSearch.Text;

            try
            {
                Activity.RunOnUiThread(() =>
                {
                    // Each search swaps in a new TradeViewAdapter; the item click handler depends
                    // on the adapter being of this type.
                    m_listView.Adapter = new TradeViewAdapter(Activity, _Main.Ninja.RealTime_Unique_Weapon_Info.FindItem(find));
                });
            }
            catch { }
        }

        /// <summary>
        /// Re-applies header and hint text after a config change or resume, using views set by
        /// InitSearchBar.
        /// </summary>
        private void ChangeMainUIControl()
        {
            var start = 0;
            SpannableStringBuilder sSB = new SpannableStringBuilder();

            sSB.Append(_Main.GetStringLanguage(STRING_ID.FIND_WORD));
            sSB.SetSpan(new Android.Text.Style.StyleSpan(TypefaceStyle.Bold), start, sSB.Length(), SpanTypes.ExclusiveExclusive);
            sSB.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.White), start, sSB.Length(), SpanTypes.ExclusiveExclusive);

            start = sSB.Length();
            sSB.Append(_Main.GetStringLanguage(STRING_ID.FIND_EX));
            sSB.SetSpan(new Android.Text.Style.StyleSpan(TypefaceStyle.BoldItalic), start, sSB.Length(), SpanTypes.ExclusiveExclusive);
            sSB.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.LightGray), start, sSB.Length(), SpanTypes.ExclusiveExclusive);

            txtFindHeader.SetText(sSB, TextView.BufferType.Spannable);

            txtSearch.Hint = _Main.GetStringLanguage(STRING_ID.FIND_WORD_HINT);
        }

        private void Config_ConfigValueChanged(object sender, EventArgs e)
        {
            RefreshView();

            ChangeMainUIControl();
        }

        private void RefreshView()
        {
            // Events can arrive after the fragment has left its Activity; they are ignored then.
            if (Activity == null)
                return;

            Activity.RunOnUiThread(() =>
            {
                // The refresh goes through btnSearch, so OnFind_Click reruns FindItem with the
                // present filter.
                btnSearch.PerformClick();
            });
        }

        private void RealTime_Unique_Weapon_Info_DownloadComplete(object sender, EventArgs e)
        {
            RefreshView();
        }

        public override void OnResume()
        {
            base.OnResume();

            RefreshView();
            ChangeMainUIControl();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            // Undoes the OnCreateView subscriptions so the weapon data and config no longer
            // reference this fragment once its view is gone.
            _Main.Ninja.RealTime_Unique_Weapon_Info.DownloadComplete -= RealTime_Unique_Weapon_Info_DownloadComplete;
            _Main.Config.ConfigValueChanged -= Config_ConfigValueChanged;
        }

        private event EventHandler RefreshCompleted = delegate {};

        private void Activity_RefreshCompleted(object sender, EventArgs e)
        {
        }

        private void OnListItemLongClick(object sender, Android.Widget.AdapterView.ItemLongClickEventArgs e)
        {
            ListView lv = sender as ListView;
        }

        protected void OnListItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            //Item is Selected
            ListView lv = sender as ListView;
            TradeViewAdapter tradeList = lv.Adapter as TradeViewAdapter;
            TradeInfo item = tradeList[e.Position];

            // Rows that are not UNIQUE_ITEM end the handler without any action.
            if (item.findType != FIND_TYPE.UNIQUE_ITEM)
            {
                return;
            }

            // The name is mapped through GetName for its find type, and the result is searched in
            // PoeDb.
            PoeItem findItem = _Main.PoeDb.FindItem(_Main.GetName(item.name, item.findType));

            if(findItem == null)
            {
                var error = _Main.GetStringLanguage(STRING_ID.ERROR_FIND);

                // While PoeDb is downloading, a miss is reported with DOWNLOADING instead of
                // ERROR_FIND.
                if (_Main.PoeDb.IsDownloading)
                {
                    error = _Main.GetStringLanguage(STRING_ID.DOWNLOADING);
                }

                Toast.MakeText(Activity, error, ToastLength.Short).Show();
                return;
            }

            _Main.ShowUniqueItem(findItem);
        }
    }
}
