/*
 * Shows a searchable list of essence prices in an Android fragment, built from the shared MainData
 * singleton. OnCreateView inflates the list layout once and keeps it in rootView. It then
 * subscribes to the essence download event and the config change event each time the view is
 * created, and OnDestroyView removes both. A finished download, a config change or OnResume each
 * go through RefreshView, which clicks the search button in code so OnFind_Click rebuilds the list
 * adapter from the current search text. Config changes and OnResume also rebuild the localized
 * search header and hint.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using POE_CurrencyInfomation.Data;
using POE_CurrencyInfomation.Adapter;

namespace POE_CurrencyInfomation
{
    public class EssenceView : Fragment
    {
        /// <summary>
        /// Shared app state taken from MainData.Instance in OnCreateView. Every other method reads
        /// it, so they depend on OnCreateView having run first.
        /// </summary>
        private MainData _Main;

        /// <summary>
        /// Kept across view recreations, so the layout is inflated and its controls wired only the
        /// first time OnCreateView runs.
        /// </summary>
        private View rootView;

        private ListView m_listView;
        private EditText txtSearch;
        private TextView txtFindHeader;
        private ImageButton btnSearch;

        /// <summary>
        /// Starts with an empty delegate, so raising it needs no null check.
        /// </summary>
        private event EventHandler RefreshCompleted = delegate { };

        public static Fragment NewInstance()
        {

            Fragment fragment = new EssenceView();
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _Main = MainData.Instance;

            // The null check keeps a recreated view from inflating the layout again and from
            // attaching the ItemClick, ItemLongClick and Click handlers a second time.
            if (rootView == null)
            {
                rootView = inflater.Inflate(Resource.Layout.ListLayout, container, false); ;
                RefreshCompleted += Activity_RefreshCompleted;


                m_listView = rootView.FindViewById<ListView>(Resource.Id.ListView);
                m_listView.ItemClick += OnListItemClick;
                m_listView.ItemLongClick += OnListItemLongClick;
                m_listView.SetSelector(Android.Resource.Color.Transparent);
                m_listView.Divider = null;

                InitSearchBar();
            }

            // These subscriptions sit outside the null check because OnDestroyView removes them
            // each time the view is torn down. They must be added again on each creation so every
            // add stays paired with one removal.
            _Main.Ninja.RealTime_Essence_Info.DownloadComplete += RealTime_Info_DownloadComplete;
            _Main.Config.ConfigValueChanged += Config_ConfigValueChanged;

            return rootView;
        }
        /// <summary>
        /// Builds a two-part header: FIND_WORD in bold white, then FIND_EX in bold italic light
        /// gray. nLastSpanLength marks where the second part starts. With a 4-character first
        /// string and a 6-character second, the spans cover 0–4 and 4–10. ExclusiveExclusive keeps
        /// each style from spreading onto text inserted at its edges.
        /// </summary>
        private void InitSearchBar()
        {
            int nLastSpanLength = 0;

            txtFindHeader = rootView.FindViewById<TextView>(Resource.Id.findHeader);
            SpannableStringBuilder ssbHeader = new SpannableStringBuilder();
            ssbHeader.Append(_Main.GetStringLanguage(STRING_ID.FIND_WORD));
            ssbHeader.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), nLastSpanLength, ssbHeader.Length(), SpanTypes.ExclusiveExclusive);
            ssbHeader.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.White), nLastSpanLength, ssbHeader.Length(), SpanTypes.ExclusiveExclusive);

            nLastSpanLength = ssbHeader.Length();
            ssbHeader.Append(_Main.GetStringLanguage(STRING_ID.FIND_EX));
            ssbHeader.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.BoldItalic), nLastSpanLength, ssbHeader.Length(), SpanTypes.ExclusiveExclusive);
            ssbHeader.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.LightGray), nLastSpanLength, ssbHeader.Length(), SpanTypes.ExclusiveExclusive);

            txtFindHeader.SetText(ssbHeader, TextView.BufferType.Spannable);

            txtSearch = rootView.FindViewById<EditText>(Resource.Id.findString);
            txtSearch.Hint = _Main.GetStringLanguage(STRING_ID.FIND_WORD_HINT);
            btnSearch = rootView.FindViewById<ImageButton>(Resource.Id.btnFind);
            btnSearch.Click += OnFind_Click;
        }

        /// <summary>
        /// Reads the search text and replaces the whole list adapter with what FindItem returns for
        /// it. Because the search is rerun from scratch, the list shows the essence data held at
        /// the time of the call.
        /// </summary>
        private void OnFind_Click(object sender, EventArgs e)
        {
            string find = txtSearch.Text;

            try
            {
                // RunOnUiThread runs the action at once when called on the UI thread, as from a
                // real click, and posts it to the UI thread otherwise.
                Activity.RunOnUiThread(() =>
                {
                    m_listView.Adapter = new TradeViewAdapter(Activity, _Main.Ninja.RealTime_Essence_Info.FindItem(find));
                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Repeats InitSearchBar's header and hint setup with the current language strings. It uses
        /// txtFindHeader and txtSearch, so it must not run before InitSearchBar has found them.
        /// </summary>
        private void ChangeMainUIControl()
        {
            int nLastSpanLength = 0;

            SpannableStringBuilder ssbHeader = new SpannableStringBuilder();
            ssbHeader.Append(_Main.GetStringLanguage(STRING_ID.FIND_WORD));
            ssbHeader.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), nLastSpanLength, ssbHeader.Length(), SpanTypes.ExclusiveExclusive);
            ssbHeader.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.White), nLastSpanLength, ssbHeader.Length(), SpanTypes.ExclusiveExclusive);

            nLastSpanLength = ssbHeader.Length();
            ssbHeader.Append(_Main.GetStringLanguage(STRING_ID.FIND_EX));
            ssbHeader.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.BoldItalic), nLastSpanLength, ssbHeader.Length(), SpanTypes.ExclusiveExclusive);
            ssbHeader.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.LightGray), nLastSpanLength, ssbHeader.Length(), SpanTypes.ExclusiveExclusive);

            txtFindHeader.SetText(ssbHeader, TextView.BufferType.Spannable);

            txtSearch.Hint = _Main.GetStringLanguage(STRING_ID.FIND_WORD_HINT);
        }

        /// <summary>
        /// Every refresh goes through the search button, so the current search text and the adapter
        /// code in OnFind_Click are reused. Activity is null while the fragment is detached, and
        /// the early return avoids calling it then.
        /// </summary>
        private void RefreshView()
        {
            if (Activity == null)
                return;
            Activity.RunOnUiThread(() =>
            {
                btnSearch.PerformClick();
            });
        }

        private void RealTime_Info_DownloadComplete(object sender, EventArgs e)
        {
            RefreshView();
        }

        private void Config_ConfigValueChanged(object sender, EventArgs e)
        {
            RefreshView();
            ChangeMainUIControl();
        }

        /// <summary>
        /// OnResume comes after OnCreateView in the fragment lifecycle, so the controls exist here.
        /// The list and header are redone each time the fragment comes back to the foreground.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            RefreshView();
            ChangeMainUIControl();
        }

        /// <summary>
        /// These removals pair with the subscriptions in OnCreateView, so the shared download and
        /// config objects stop calling this fragment once its view is gone.
        /// </summary>
        public override void OnDestroyView()
        {
            base.OnDestroyView();

            _Main.Ninja.RealTime_Essence_Info.DownloadComplete -= RealTime_Info_DownloadComplete;
            _Main.Config.ConfigValueChanged -= Config_ConfigValueChanged;
        }

        private void Activity_RefreshCompleted(object sender, EventArgs eventArgs)
        {
        }

        private void OnListItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            var lv = sender as ListView;
        }

        protected void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        }
    }
}
