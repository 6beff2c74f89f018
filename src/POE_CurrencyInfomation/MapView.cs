/*
 * Shows the map price list in a fragment with a search bar above it. The list is filled only
 * through the search path: the search button passes the typed text to the map data's FindItem and
 * wraps the result in a new TradeViewAdapter. A finished download, a config change and OnResume
 * all reuse that path by clicking the button in code, so each refresh runs the current search text
 * again. OnCreateView subscribes to the two shared events and OnDestroyView removes them, while
 * the inflated view is kept and reused between those calls.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

using POE_CurrencyInfomation.Adapter;
using POE_CurrencyInfomation.Data;

using Android.Graphics;
using Android.Content;
using Android.Text;
using Android.Text.Style;

using Android.Graphics.Drawables;

using Square.Picasso;

namespace POE_CurrencyInfomation
{
    public class MapView : Fragment
    {
        /// <summary>
        /// Shared MainData singleton, fetched in OnCreateView; it supplies the localized strings,
        /// the config-change event and the downloaded map data.
        /// </summary>
        private MainData _Main;
        /// <summary>
        /// Inflated layout kept for the fragment's lifetime; while it is non-null, OnCreateView
        /// returns it unchanged instead of inflating again.
        /// </summary>
        private View rootView;
        private event EventHandler RefreshCompleted = delegate { };

        private ListView m_listView;
        private EditText txtSearch;
        private TextView txtFindHeader;
        private ImageButton btnSearch;

        /// <summary>
        /// Factory used in place of the constructor; the fragment takes no arguments.
        /// </summary>
        public static Fragment NewInstance()
        {
            Fragment frag = new MapView();
            return frag;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _Main = SingleTone<MainData>.Instance;

            // Layout, list settings and search bar are set up only on the first call, so a later
            // OnCreateView after OnDestroyView hands back the same view with its handlers still
            // attached once.
            if (rootView == null)
            {
                rootView = inflater.Inflate(Resource.Layout.ExampleListView, container, false);

                RefreshCompleted += Activity_RefreshCompleted;

                m_listView = rootView.FindViewById<ListView>(Resource.Id.ExampleListView);
                m_listView.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(OnListItemClick);
                m_listView.ItemLongClick += new EventHandler<AdapterView.ItemLongClickEventArgs>(OnListItemLongClick);
                m_listView.SetSelector(Android.Resource.Color.Transparent);
                m_listView.Divider = null;

                InitSearchBar();
            }

            // Unlike the setup above, these run on every OnCreateView; OnDestroyView removes both,
            // which keeps the subscriptions balanced as long as each create is paired with a
            // destroy.
            _Main.Ninja.RealTime_Map_Info.DownloadComplete += RealTime_Map_Info_DownloadComplete;
            _Main.Config.ConfigValueChanged += Config_ConfigValueChanged;

            return rootView;
        }
        //========================================================================================
        private void InitSearchBar()
        {
            // The header is one spannable string in two parts. spanStart marks where the second
            // part begins: if the find word is 4 characters, the first spans cover 0 to 4, and the
            // second spans run from 4 to the total length.
            int spanStart = 0;

            txtFindHeader           = rootView.FindViewById<TextView>(Resource.Id.txtFindHeader);
            SpannableStringBuilder find = new SpannableStringBuilder();
            find.Append(_Main.GetStringLanguage(STRING_ID.FIND_WORD));
            // ExclusiveExclusive stops the span from growing over text inserted at its edges, so
            // the appended example text does not take on bold white.
            find.SetSpan(new StyleSpan(TypefaceStyle.Bold), spanStart, find.Length(), SpanTypes.ExclusiveExclusive);
            find.SetSpan(new ForegroundColorSpan(Color.White), spanStart, find.Length(), SpanTypes.ExclusiveExclusive);

            spanStart = find.Length();
            find.Append(_Main.GetStringLanguage(STRING_ID.FIND_EX));
            find.SetSpan(new StyleSpan(TypefaceStyle.BoldItalic), spanStart, find.Length(), SpanTypes.ExclusiveExclusive);
            find.SetSpan(new ForegroundColorSpan(Color.LightGray), spanStart, find.Length(), SpanTypes.ExclusiveExclusive);
            txtFindHeader.SetText(find, TextView.BufferType.Spannable);

            txtSearch = rootView.FindViewById<EditText>(Resource.Id.txtFindEdit);
            txtSearch.Hint = _Main.GetStringLanguage(STRING_ID.FIND_WORD_HINT);

            btnSearch = rootView.FindViewById<ImageButton>(Resource.Id.btnFind);
            // txtSearch and btnSearch are used later by OnFind_Click, RefreshView and
            // ChangeMainUIControl, so this method must run before any of them.
            btnSearch.Click += OnFind_Click;
        }

        private void OnFind_Click(object sender, EventArgs e)
        {
            // The text is read before posting, so the search uses what was typed when the click
            // happened.
            string find = txtSearch.Text;

            try
            {
                Activity.RunOnUiThread(() =>
                {
                    // Each search builds a fresh adapter from FindItem's result and replaces the
                    // list shown before; empty text is passed to FindItem as is.
                    m_listView.Adapter = new TradeViewAdapter(this.Activity, _Main.Ninja.RealTime_Map_Info.FindItem(find));
                });
            }
            catch { }
        }

        private void ChangeMainUIControl()
        {
            int spanStart = 0;

            // Same header build as InitSearchBar, run again so a language change in the config
            // shows up.
            SpannableStringBuilder find = new SpannableStringBuilder();
            find.Append(_Main.GetStringLanguage(STRING_ID.FIND_WORD));
            find.SetSpan(new StyleSpan(TypefaceStyle.Bold), spanStart, find.Length(), SpanTypes.ExclusiveExclusive);
            find.SetSpan(new ForegroundColorSpan(Color.White), spanStart, find.Length(), SpanTypes.ExclusiveExclusive);

            spanStart = find.Length();
            find.Append(_Main.GetStringLanguage(STRING_ID.FIND_EX));
            find.SetSpan(new StyleSpan(TypefaceStyle.BoldItalic), spanStart, find.Length(), SpanTypes.ExclusiveExclusive);
            find.SetSpan(new ForegroundColorSpan(Color.LightGray), spanStart, find.Length(), SpanTypes.ExclusiveExclusive);
            txtFindHeader.SetText(find, TextView.BufferType.Spannable);


            txtSearch.Hint = _Main.GetStringLanguage(STRING_ID.FIND_WORD_HINT);
        }
        //========================================================================================
        //========================================================================================
        private void Config_ConfigValueChanged(object sender, EventArgs e)
        {
            // The list is refreshed first, then the labels are rebuilt in the current language.
            RefreshView();
            ChangeMainUIControl();
        }
        //========================================================================================
        private void RefreshView()
        {
            // Activity is null while the fragment is detached, so an event arriving then refreshes
            // nothing.
            if (Activity == null)
            {
                return;
            }

            // Going through RunOnUiThread lets the event handlers call this from any thread.
            // Clicking the search button in code reruns OnFind_Click, so the list reloads with the
            // current search text.
            Activity.RunOnUiThread(() =>
            {
                btnSearch.PerformClick();
            });
        }
        //========================================================================================
        private void RealTime_Map_Info_DownloadComplete(object sender, EventArgs e)
        {
            RefreshView();
        }
        //========================================================================================
        public override void OnResume()
        {
            base.OnResume();

            // Each time the fragment comes back, the list and labels are rebuilt, which also
            // covers events skipped while it was detached.
            RefreshView();
            ChangeMainUIControl();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            // Removes the handlers added in OnCreateView, so the shared singleton stops calling
            // into this fragment once its view is gone. rootView is kept for reuse.
            _Main.Ninja.RealTime_Map_Info.DownloadComplete -= RealTime_Map_Info_DownloadComplete;
            _Main.Config.ConfigValueChanged -= Config_ConfigValueChanged;
        }
        //========================================================================================
        private void Activity_RefreshCompleted(object sender, EventArgs e)
        {
        }
        //========================================================================================
        private void OnListItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            var listView = sender as ListView;
        }
        //========================================================================================
        protected void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        }
    }
}
