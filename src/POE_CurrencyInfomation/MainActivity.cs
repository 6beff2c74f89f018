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

            _Main.UniqueItemView += (sender, item) => RunOnUiThread(() =>
            {
                DlgUniqueItemView dlg = DlgUniqueItemView.NewInstance(null);
                dlg.SetData(this, item);
                dlg.Show(FragmentManager, item.Name);
            });
            _Main.ToastMessageEvent += (sender, msg) => RunOnUiThread(() => Toast.MakeText(this, msg, ToastLength.Short).Show());
            _Main.Config.LeagueValueChanged += (sender, e) => _Main.InitNinjaData(true);

            mScreens = new Fragment[] { FragmentView.NewInstance(), EssenceView.NewInstance(), IncubatorView.NewInstance(), ScarabView.NewInstance(), FossilView.NewInstance(), ResonatorView.NewInstance(), ProphecyView.NewInstance(), DivinationCardView.NewInstance(), MapView.NewInstance(), UniqueMapView.NewInstance(), SkillGemView.NewInstance(), BaseTypeItemView.NewInstance(), UniqueJewelView.NewInstance(), UniqueFlaskView.NewInstance(), UniqueWeaponView.NewInstance(), UniqueArmourView.NewInstance(), UniqueAccessoryView.NewInstance() };

            ListView listCategory = FindViewById<ListView>(Resource.Id.list_category);
            listCategory.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, mScreenNames);
            listCategory.ItemClick += (sender, e) => SetScreen(e.Position);

            FindViewById<Button>(Resource.Id.btn_language).Click += (sender, e) =>
            {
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

        private void SetScreen(int position)
        {
            FragmentManager.BeginTransaction().Replace(Resource.Id.content_frame, mScreens[position]).Commit();
        }
    }
}
