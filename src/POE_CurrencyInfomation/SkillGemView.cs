/*
 * Displays skill gem entries from RealTime_SkillGem_Info on the shared MainData singleton in a
 * list filtered by a search box, and updates it when data or settings change. OnCreateView
 * inflates and wires the layout only once, and subscribes to the download-complete and
 * config-changed events on every call. OnDestroyView removes both subscriptions. All refreshes go
 * through RefreshView, which clicks the search button so OnFind_Click sets a new TradeViewAdapter
 * from FindItem. ChangeMainUIControl reapplies the localized header and hint.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;


// 다국어
using POE_CurrencyInfomation.Adapter;
using POE_CurrencyInfomation.Data;

namespace POE_CurrencyInfomation
{
    public class SkillGemView : Fragment
    {
        // Global Variables

        // 다국어지원
        private MainData _Main;
        /// <summary>
        /// Retained view: recreation returns this instance, so inflation and listener wiring are
        /// not repeated.
        /// </summary>
        private View rootView;

        /// <summary>
        /// Factory producing a fresh fragment without arguments.
        /// </summary>
        public static Fragment NewInstance() { return new SkillGemView { }; }

        /// <summary>
        /// The empty starting delegate means raising the event never meets a null invocation list.
        /// </summary>
        private event EventHandler RefreshCompleted = new EventHandler((e, v) => { });

        // 메인 뷰
        private ListView m_listView;

        // 서브 뷰
        private EditText txtSearch;
        private TextView txtFindHeader;
        private ImageButton btnSearch;


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _Main = SingleTone<MainData>.Instance;

            // The one-time block guards handler attachment; running it twice would make each click
            // fire OnFind_Click and the list handlers more than once.
            if (rootView == null)
            {
                rootView = inflater.Inflate(Resource.Layout.fragment_item_view, container, false);

                RefreshCompleted += Activity_RefreshCompleted;


                // 메인 뷰 리스터 초기화
                m_listView = rootView.FindViewById<ListView>(Resource.Id.listViewTrade);
                m_listView.ItemClick += OnListItemClick;
                m_listView.ItemLongClick += OnListItemLongClick;
                // No selector highlight and no divider between list rows.
                m_listView.SetSelector(Android.Resource.Color.Transparent);
                m_listView.Divider = null;

                InitSearchBar();
            }

            // Subscribed per OnCreateView and removed per OnDestroyView, keeping one live
            // subscription to each event while the view exists.
            _Main.Ninja.RealTime_SkillGem_Info.DownloadComplete += RealTime_SkillGem_Info_DownloadComplete;
            _Main.Config.ConfigValueChanged += Config_ConfigValueChanged;

            return rootView;
        }

        private void InitSearchBar()
        {
            int base_index = 0;
            int ex_index = 0;


            // 검색 헤더 텍스트 뷰
            txtFindHeader = rootView.FindViewById<TextView>(Resource.Id.tvHeaderFind);
            // The header combines the localized search word and example text in one spannable,
            // each run with its own style.
            var Text_Span = new Android.Text.SpannableStringBuilder();

            // base
            Text_Span.Append(_Main.GetStringLanguage(STRING_ID.FIND_WORD));
            Text_Span.SetSpan(new Android.Text.Style.StyleSpan(Android.Graphics.TypefaceStyle.Bold), base_index, Text_Span.Length(), Android.Text.SpanTypes.ExclusiveExclusive);
            Text_Span.SetSpan(new Android.Text.Style.ForegroundColorSpan(Android.Graphics.Color.White), base_index, Text_Span.Length(), Android.Text.SpanTypes.ExclusiveExclusive);

            // The example span begins at the current length. With a 3-character word and a
            // 12-character example, the ranges are 0–3 and 3–15.
            ex_index = Text_Span.Length();

            // ex
            Text_Span.Append(_Main.GetStringLanguage(STRING_ID.FIND_EX));
            Text_Span.SetSpan(new Android.Text.Style.StyleSpan(Android.Graphics.TypefaceStyle.BoldItalic), ex_index, Text_Span.Length(), Android.Text.SpanTypes.ExclusiveExclusive);
            Text_Span.SetSpan(new Android.Text.Style.ForegroundColorSpan(Android.Graphics.Color.LightGray), ex_index, Text_Span.Length(), Android.Text.SpanTypes.ExclusiveExclusive);
            txtFindHeader.SetText(Text_Span, TextView.BufferType.Spannable);

            // 검색
            txtSearch = rootView.FindViewById<EditText>(Resource.Id.txtSearchText);
            txtSearch.Hint = _Main.GetStringLanguage(STRING_ID.FIND_WORD_HINT);

            btnSearch = rootView.FindViewById<ImageButton>(Resource.Id.btnSearch);
            btnSearch.Click += OnFind_Click;
        }

        private void OnFind_Click(object sender, EventArgs e)
        {
            // Filtering uses the text present at click time, including clicks made in code by
            // RefreshView.
            var find = txtSearch.Text;

            // 메인 뷰에 어댑터를 넣는다.
            try
            {
                // The list gets a new adapter on the UI thread for each search; a thrown exception
                // is ignored and the prior list remains.
                Activity.RunOnUiThread(() =>
                {
                    m_listView.Adapter = new TradeViewAdapter(Activity, _Main.Ninja.RealTime_SkillGem_Info.FindItem(find));
                });
            }
            catch
            { }
        }

        /// <summary>
        /// Regenerates the header and hint for the current language on widgets from InitSearchBar,
        /// which must have run first.
        /// </summary>
        private void ChangeMainUIControl()
        {
            int base_index = 0;
            int ex_index = 0;

            // 검색 헤더 텍스트 뷰
            var Text_Span = new Android.Text.SpannableStringBuilder();

            // base
            Text_Span.Append(_Main.GetStringLanguage(STRING_ID.FIND_WORD));
            Text_Span.SetSpan(new Android.Text.Style.StyleSpan(Android.Graphics.TypefaceStyle.Bold), base_index, Text_Span.Length(), Android.Text.SpanTypes.ExclusiveExclusive);
            Text_Span.SetSpan(new Android.Text.Style.ForegroundColorSpan(Android.Graphics.Color.White), base_index, Text_Span.Length(), Android.Text.SpanTypes.ExclusiveExclusive);

            ex_index = Text_Span.Length();

            // ex
            Text_Span.Append(_Main.GetStringLanguage(STRING_ID.FIND_EX));
            Text_Span.SetSpan(new Android.Text.Style.StyleSpan(Android.Graphics.TypefaceStyle.BoldItalic), ex_index, Text_Span.Length(), Android.Text.SpanTypes.ExclusiveExclusive);
            Text_Span.SetSpan(new Android.Text.Style.ForegroundColorSpan(Android.Graphics.Color.LightGray), ex_index, Text_Span.Length(), Android.Text.SpanTypes.ExclusiveExclusive);
            txtFindHeader.SetText(Text_Span, TextView.BufferType.Spannable);

            // 검색
            txtSearch.Hint = _Main.GetStringLanguage(STRING_ID.FIND_WORD_HINT);
        }

        private void Config_ConfigValueChanged(object sender, EventArgs e)
        {
            // Updates the gem list, then the labels, after a settings change.
            RefreshView();
            ChangeMainUIControl();
        }


        private void RefreshView()
        {
            // No Activity means the fragment is detached, so the refresh is dropped.
            if (Activity == null)
                return;

            Activity.RunOnUiThread(() =>
            {
                // Triggering the search button keeps every refresh on the same path as a user
                // search.
                btnSearch.PerformClick();
            });
        }

        private void RealTime_SkillGem_Info_DownloadComplete(object sender, EventArgs e)
        {
            // Shows freshly downloaded gem data by re-running the current search.
            RefreshView();
        }

        public override void OnResume()
        {
            base.OnResume();

            // Rebuilds the list and labels when the fragment returns to the foreground.
            RefreshView();
            ChangeMainUIControl();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            // Undoes the OnCreateView subscriptions, so the shared singleton no longer refers to
            // this destroyed view.
            _Main.Ninja.RealTime_SkillGem_Info.DownloadComplete -= RealTime_SkillGem_Info_DownloadComplete;
            _Main.Config.ConfigValueChanged -= Config_ConfigValueChanged;
        }

        private void Activity_RefreshCompleted(object sender, EventArgs e)
        {

        }

        private void OnListItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            var listView = sender as ListView;
        }

        protected void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        }

    }

}
