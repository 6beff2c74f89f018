/*
 * Shows a list of FragmentTradeInfo records in an Android list view, one row each. GetView fills
 * each row's name, pay, receive and chaos-equivalent texts from its record, and takes the names
 * and labels from the MainData instance held by SingleTone.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using POE_CurrencyInfomation.Data;

namespace POE_CurrencyInfomation.Adapter
{
    public class FragmentViewAdapter : BaseAdapter<FragmentTradeInfo>
    {
        private Activity mActivity;
        private List<FragmentTradeInfo> mItems;

        public FragmentViewAdapter(Activity activity, List<FragmentTradeInfo> items)
        {
            mActivity = activity;
            mItems = items;
        }

        public override FragmentTradeInfo this[int position] => mItems[position];

        public override int Count => mItems.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            MainData main = SingleTone<MainData>.Instance;
            FragmentTradeInfo item = mItems[position];
            // A recycled convertView is refilled in place, and list_item_fragment is inflated only
            // when there is none. attachToRoot is false because the list adds the row itself.
            View view = convertView ?? mActivity.LayoutInflater.Inflate(Resource.Layout.list_item_fragment, parent, false);

            view.FindViewById<TextView>(Resource.Id.txt_name).Text = main.GetName(item.currencyTypeName, item.findType);
            // A side with no offer shows "-" after its label.
            view.FindViewById<TextView>(Resource.Id.txt_pay).Text = main.GetPay() + " : " + (item.pay != null ? item.pay.value.ToString() : "-");
            view.FindViewById<TextView>(Resource.Id.txt_get).Text = main.GetGet() + " : " + (item.receive != null ? item.receive.value.ToString() : "-");
            view.FindViewById<TextView>(Resource.Id.txt_chaos).Text = item.chaosEquivalent;
            return view;
        }
    }
}
