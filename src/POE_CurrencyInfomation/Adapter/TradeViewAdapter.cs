/*
 * Binds a list of TradeInfo rows to list_item_trade views for a ListView. GetView reuses a
 * recycled row or inflates a new one. It fills six text fields from the item, using the MainData
 * singleton to translate the name and the "Corrupt" marker. It then hands three image addresses to
 * Picasso through SetImage. Item ids are simply the row positions.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using POE_CurrencyInfomation.Data;
using Square.Picasso;

namespace POE_CurrencyInfomation.Adapter
{
    public class TradeViewAdapter : BaseAdapter<TradeInfo>
    {
        private Activity mActivity;
        private List<TradeInfo> mItems;

        public TradeViewAdapter(Activity activity, List<TradeInfo> items)
        {
            mActivity = activity;
            mItems = items;
        }

        public override TradeInfo this[int position] => mItems[position];

        public override int Count => mItems.Count;

        public override long GetItemId(int position)
        {
            // The position doubles as the id, so ids follow row order and change when the list is
            // reordered.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            MainData main = SingleTone<MainData>.Instance;
            TradeInfo item = mItems[position];
            // Every field below is written on each call, so a recycled row keeps nothing from the
            // item it showed before.
            View view = convertView ?? mActivity.LayoutInflater.Inflate(Resource.Layout.list_item_trade, parent, false);

            view.FindViewById<TextView>(Resource.Id.txt_name).Text = main.GetName(item.name, item.findType);
            view.FindViewById<TextView>(Resource.Id.txt_value1).Text = item.value1;
            view.FindViewById<TextView>(Resource.Id.txt_value2).Text = item.value2;
            // Only the exact text "Corrupt" is replaced by the translated string; any other value3
            // is shown unchanged.
            view.FindViewById<TextView>(Resource.Id.txt_value3).Text = item.value3 == "Corrupt" ? main.GetStringLanguage(STRING_ID.CORRUPT) : item.value3;
            view.FindViewById<TextView>(Resource.Id.txt_chaos).Text = item.chaosValue;
            view.FindViewById<TextView>(Resource.Id.txt_exalted).Text = item.exaltedValue;

            SetImage(view.FindViewById<ImageView>(Resource.Id.img_icon), item.icon);
            SetImage(view.FindViewById<ImageView>(Resource.Id.img_chaos), main.GetChaosUrl());
            SetImage(view.FindViewById<ImageView>(Resource.Id.img_exalted), main.GetExaltedUrl());
            return view;
        }

        private void SetImage(ImageView imageView, string url)
        {
            // 주소가 없으면 Load(null) 로 다시 쓰는 행의 이전 이미지와 받는 중인 요청을 지웁니다.
            Picasso.With(mActivity).Load(string.IsNullOrWhiteSpace(url) ? null : url).Into(imageView);
        }
    }
}
