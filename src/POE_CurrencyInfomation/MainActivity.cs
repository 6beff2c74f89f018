/*
 * Hosts the app's single screen: a category list and a content frame that shows one of seventeen
 * screens. OnCreate initializes the MainData singleton, loads four language files from the assets
 * and hooks three events, which OnDestroy unhooks. It builds every screen once, wires the category
 * list and the language and league buttons, then shows the first screen before starting the data
 * load. A league change runs that load again. Events raised through MainData reach the views only
 * via RunOnUiThread.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using POE_CurrencyInfomation.Data;
using POE_CurrencyInfomation.Dialog;

namespace POE_CurrencyInfomation
{
    [Activity(Label = "POE Currency Information", MainLauncher = true)]
    public class MainActivity : Activity
    {
        private MainData _Main;

        // 화면은 한 번만 만듭니다 (각 화면이 rootView 를 보관).
        private Fragment[] mScreens;
        /// <summary>
        /// Kept in the same order and count as mScreens, because a tapped row's position indexes
        /// that array: position 7, "Divination Card", opens DivinationCardView.
        /// </summary>
        private string[] mScreenNames = { "Fragment", "Essence", "Incubator", "Scarab", "Fossil", "Resonator", "Prophecy", "Divination Card", "Map", "Unique Map", "Skill Gem", "Base Type", "Unique Jewel", "Unique Flask", "Unique Weapon", "Unique Armour", "Unique Accessory" };

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_main);

            _Main = SingleTone<MainData>.Instance;
            _Main.Init();
            _Main.CurrencyLangItems.LoadXmlStream(Assets.Open("CurrencyLang.xml"));
            _Main.SkillGemLangItems.LoadXmlStream(Assets.Open("SkillGemLang.xml"));
            _Main.BasetypeLangItems.LoadXmlStream(Assets.Open("BaseTypeLang.xml"));
            _Main.UniqueLangItems.LoadXmlStream(Assets.Open("UniqueLang.xml"));

            _Main.UniqueItemView += Main_UniqueItemView;
            _Main.ToastMessageEvent += Main_ToastMessageEvent;
            _Main.Config.LeagueValueChanged += Config_LeagueValueChanged;

            mScreens = new Fragment[] { FragmentView.NewInstance(), EssenceView.NewInstance(), IncubatorView.NewInstance(), ScarabView.NewInstance(), FossilView.NewInstance(), ResonatorView.NewInstance(), ProphecyView.NewInstance(), DivinationCardView.NewInstance(), MapView.NewInstance(), UniqueMapView.NewInstance(), SkillGemView.NewInstance(), BaseTypeItemView.NewInstance(), UniqueJewelView.NewInstance(), UniqueFlaskView.NewInstance(), UniqueWeaponView.NewInstance(), UniqueArmourView.NewInstance(), UniqueAccessoryView.NewInstance() };

            ListView listCategory = FindViewById<ListView>(Resource.Id.list_category);
            listCategory.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, mScreenNames);
            listCategory.ItemClick += (sender, e) => SetScreen(e.Position);

            FindViewById<Button>(Resource.Id.btn_language).Click += (sender, e) =>
            {
                // Each tap makes a new dialog; SetData passes this activity before Show, and the
                // second argument is the dialog's tag.
                DlgLanguage dlg = DlgLanguage.NewInstance(null);
                dlg.SetData(this);
                dlg.Show(FragmentManager, "Language");
            };
            FindViewById<Button>(Resource.Id.btn_league).Click += (sender, e) =>
            {
                DlgLeague dlg = DlgLeague.NewInstance(null);
                dlg.SetData(this);
                dlg.Show(FragmentManager, "League");
            };

            SetScreen(0);
            _Main.InitNinjaData();
        }

        // 싱글톤에 건 처리기는 액티비티가 없어질 때 풉니다 (다시 만들어진 액티비티가 새로 겁니다).
        protected override void OnDestroy()
        {
            base.OnDestroy();

            _Main.UniqueItemView -= Main_UniqueItemView;
            _Main.ToastMessageEvent -= Main_ToastMessageEvent;
            _Main.Config.LeagueValueChanged -= Config_LeagueValueChanged;
        }

        /// <summary>
        /// RunOnUiThread moves the dialog work onto the UI thread, whichever thread raised the
        /// event; the item's name serves as the dialog's tag.
        /// </summary>
        private void Main_UniqueItemView(object sender, PoeItem item)
        {
            RunOnUiThread(() =>
            {
                DlgUniqueItemView dlg = DlgUniqueItemView.NewInstance(null);
                dlg.SetData(this, item);
                dlg.Show(FragmentManager, item.Name);
            });
        }

        private void Main_ToastMessageEvent(object sender, string msg)
        {
            RunOnUiThread(() => Toast.MakeText(this, msg, ToastLength.Short).Show());
        }

        /// <summary>
        /// Unlike the first call in OnCreate, this reload passes true.
        /// </summary>
        private void Config_LeagueValueChanged(object sender, System.EventArgs e)
        {
            _Main.InitNinjaData(true);
        }

        private void SetScreen(int position)
        {
            // Reuses the instance from mScreens, so switching back to a category shows the same
            // fragment object rather than a new one.
            FragmentManager.BeginTransaction().Replace(Resource.Id.content_frame, mScreens[position]).Commit();
        }
    }
}
