/*
 * Lists unique flask entries from _Main.Ninja.RealTime_Unique_Flask_Info in a fragment and opens
 * item details when a row is tapped. OnCreateView inflates and wires the layout once, then
 * subscribes to the download and config events on each call; OnDestroyView unsubscribes both.
 * RefreshView is the single refresh path: it clicks the search button so OnFind_Click swaps in a
 * new adapter built from the search box text. A tap looks the row's name up in _Main.PoeDb, then
 * passes the match to ShowUniqueItem or shows a toast.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using POE_CurrencyInfomation.Adapter;
using POE_CurrencyInfomation.Data;
using static POE_CurrencyInfomation.Data.MainData;

namespace POE_CurrencyInfomation
{
    public class UniqueFlaskView : Fragment
    {
        private MainData _Main;
        private View rootView;
        private event EventHandler RefreshCompleted = delegate { };
        private ListView m_listView;

        private EditText txtSearch;
        private TextView txtFindHeader;
        private ImageButton btnSearch;
        public static Fragment NewInstance()
        {
            return new UniqueFlaskView();
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _Main = SingleTone<MainData>.Instance;
            // Inflation and one-time wiring happen only while rootView is null; later calls hand
            // back the same view.
            if (rootView == null)
            {
                rootView = inflater.Inflate(Resource.Layout.fragment_itemInfo, container, false);

                this.RefreshCompleted += Activity_RefreshCompleted;

                m_listView = rootView.FindViewById<ListView>(Resource.Id.listView);
                m_listView.ItemClick += OnListItemClick;
                m_listView.ItemLongClick += OnListItemLongClick;
                m_listView.SetSelector(Android.Resource.Color.Transparent);
                m_listView.Divider = null;

                InitSearchBar();
            }

            // These run on every call, outside the null check, and are balanced by the removals in
            // OnDestroyView.
            _Main.Ninja.RealTime_Unique_Flask_Info.DownloadComplete += RealTime_Unique_Flask_Info_DownloadComplete;
            _Main.Config.ConfigValueChanged += Config_ConfigValueChanged;

            return rootView;
        }
        private void InitSearchBar()
        {
            // spanStart marks where the second localized piece begins. Bold white covers [0, first
            // length), and italic light gray covers the rest. With pieces of 6 and 8 characters,
            // the spans are [0,6) and [6,14).
            int spanStart = 0;
            txtFindHeader = rootView.FindViewById<TextView>(Resource.Id.txt_find_header);
            var formattedText = new SpannableStringBuilder();
            formattedText.Append(_Main.GetStringLanguage(STRING_ID.FIND_WORD));
            formattedText.SetSpan(new Android.Text.Style.StyleSpan(Android.Graphics.TypefaceStyle.Bold), spanStart, formattedText.Length(), SpanTypes.ExclusiveExclusive);
            formattedText.SetSpan(new Android.Text.Style.ForegroundColorSpan(Android.Graphics.Color.White), spanStart, formattedText.Length(), SpanTypes.ExclusiveExclusive);

            spanStart = formattedText.Length();

            formattedText.Append(_Main.GetStringLanguage(STRING_ID.FIND_EX));
            formattedText.SetSpan(new Android.Text.Style.StyleSpan(Android.Graphics.TypefaceStyle.Italic), spanStart, formattedText.Length(), SpanTypes.ExclusiveExclusive);
            formattedText.SetSpan(new Android.Text.Style.ForegroundColorSpan(Android.Graphics.Color.LightGray), spanStart, formattedText.Length(), SpanTypes.ExclusiveExclusive);

            txtFindHeader.SetText(formattedText, TextView.BufferType.Spannable);

            txtSearch = rootView.FindViewById<EditText>(Resource.Id.edt_find);
            txtSearch.Hint = _Main.GetStringLanguage(STRING_ID.FIND_WORD_HINT);

            btnSearch = rootView.FindViewById<ImageButton>(Resource.Id.btn_find);
            btnSearch.Click += OnFind_Click;
        }

        /// <summary>
        /// Captures the query, then replaces the adapter on the UI thread with one built over
        /// FindItem's matches. Errors raised while posting are discarded.
        /// </summary>
        void OnFind_Click(object sender, EventArgs e)
        {
            string find = txtSearch.Text;
            try
            {
                Activity.RunOnUiThread(() =>
                {
                    m_listView.Adapter = new TradeViewAdapter(Activity, _Main.Ninja.RealTime_Unique_Flask_Info.FindItem(find));
                }
                );
            }
            catch  { }
        }

        /// <summary>
        /// Re-reads both header strings and the hint, so language changes from config appear on the
        /// existing controls.
        /// </summary>
        private void ChangeMainUIControl()
        {
            int spanStart = 0;
            var formattedText = new SpannableStringBuilder();
            formattedText.Append(_Main.GetStringLanguage(STRING_ID.FIND_WORD));
            formattedText.SetSpan(new Android.Text.Style.StyleSpan(Android.Graphics.TypefaceStyle.Bold), spanStart, formattedText.Length(), SpanTypes.ExclusiveExclusive);
            formattedText.SetSpan(new Android.Text.Style.ForegroundColorSpan(Android.Graphics.Color.White), spanStart, formattedText.Length(), SpanTypes.ExclusiveExclusive);

            spanStart = formattedText.Length();

            formattedText.Append(_Main.GetStringLanguage(STRING_ID.FIND_EX));
            formattedText.SetSpan(new Android.Text.Style.StyleSpan(Android.Graphics.TypefaceStyle.Italic), spanStart, formattedText.Length(), SpanTypes.ExclusiveExclusive);
            formattedText.SetSpan(new Android.Text.Style.ForegroundColorSpan(Android.Graphics.Color.LightGray), spanStart, formattedText.Length(), SpanTypes.ExclusiveExclusive);

            txtFindHeader.SetText(formattedText, TextView.BufferType.Spannable);
            txtSearch.Hint = _Main.GetStringLanguage(STRING_ID.FIND_WORD_HINT);
        }

        private void Config_ConfigValueChanged(object sender, EventArgs e)
        {
            RefreshView();
            ChangeMainUIControl();
        }

        private void RefreshView()
        {
            // Skips the work when the fragment is detached, since Activity is then null and there
            // is nothing to post to.
            if (Activity == null)
                return;

            Activity.RunOnUiThread(() =>
            {
                // Clicking in code routes every refresh through OnFind_Click with the current
                // search text.
                btnSearch.PerformClick();
            });
        }

        private void RealTime_Unique_Flask_Info_DownloadComplete(object sender, EventArgs e)
        {
            RefreshView();
        }

        public override void OnResume()
        {
            base.OnResume();
            RefreshView();
            ChangeMainUIControl();

        }

        /// <summary>
        /// Unsubscribes what OnCreateView subscribed, so the shared MainData no longer reaches this
        /// view.
        /// </summary>
        public override void OnDestroyView()
        {
            base.OnDestroyView();

            _Main.Ninja.RealTime_Unique_Flask_Info.DownloadComplete -= RealTime_Unique_Flask_Info_DownloadComplete;
            _Main.Config.ConfigValueChanged -= Config_ConfigValueChanged;
        }

        void Activity_RefreshCompleted(object sender, EventArgs e)
        {
        }

        void OnListItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            ListView lv = sender as ListView;
        }

        /// <summary>
        /// The adapter indexer maps e.Position to its TradeInfo. This assumes the list holds a
        /// TradeViewAdapter, the only kind OnFind_Click sets.
        /// </summary>
        protected void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            ListView lv = sender as ListView;
            TradeViewAdapter adapter = lv.Adapter as TradeViewAdapter;
            TradeInfo item = adapter[e.Position];


            // Only UNIQUE_ITEM rows lead to a detail view; other find types are ignored.
            if (item.findType != FIND_TYPE.UNIQUE_ITEM)
            {
                return;
            }


            // GetName turns the row name and its findType into the name used for the PoeDb lookup.
            PoeItem poe_item = _Main.PoeDb.FindItem(_Main.GetName(item.name, item.findType));

            // When there is no match, a short toast appears: the DOWNLOADING text while
            // PoeDb.IsDownloading is true, otherwise ERROR_FIND.
            if (poe_item == null)
            {
                string err_string = _Main.GetStringLanguage(STRING_ID.ERROR_FIND);
                if (_Main.PoeDb.IsDownloading)
                {
                    err_string = _Main.GetStringLanguage(STRING_ID.DOWNLOADING);
                }

                Toast.MakeText(Activity, err_string, ToastLength.Short).Show();
                return;
            }
            _Main.ShowUniqueItem(poe_item);
        }
    }
}
