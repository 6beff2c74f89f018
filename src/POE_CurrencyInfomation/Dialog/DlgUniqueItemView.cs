/*
 * Shows one unique item's name, icon and description lines in a dialog, with each description line
 * colored by its role. SetData must supply the item before the view is created. The name is broken
 * after its closing parenthesis, and the lines are appended one by one to a styled text buffer.
 * Picasso fetches the icon when an image path is present, and the close button dismisses the
 * dialog.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Square.Picasso;
using POE_CurrencyInfomation.Data;

namespace POE_CurrencyInfomation.Dialog
{
    public class DlgUniqueItemView : DialogFragment
    {
        View view;
        Activity mActivity;
        PoeItem item;

        public static DlgUniqueItemView NewInstance(Bundle bundle)
        {
            DlgUniqueItemView fragment = new DlgUniqueItemView();
            fragment.Arguments = bundle;

            return fragment;
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // 시스템이 다시 만든 대화 상자에는 SetData 가 불리지 않아 보여 줄 아이템이 없습니다.
            if (item == null)
            {
                Dismiss();
                return null;
            }

            view = inflater.Inflate(Resource.Layout.dialog_item_view, container, false);

            // Moves text after a closing parenthesis onto a new line: "Foo (Bar) Baz" becomes "Foo
            // (Bar)Baz" and then "Foo (Bar)\r\nBaz".
            string ItemName_Replace = item.Name.Replace(") ", ")");
            ItemName_Replace = ItemName_Replace.Replace(")", ")\r\n");
            view.FindViewById<TextView>(Resource.Id.txt_item_name).Text = ItemName_Replace;
            view.FindViewById<Button>(Resource.Id.button_dlg_close).Click += UniqueItemView_Click;

            int Color_Property = ContextCompat.GetColor(view.Context, Resource.Color.Color_50);
            int Color_Base = ContextCompat.GetColor(view.Context, Resource.Color.Color_99);
            int Color_Mod = ContextCompat.GetColor(view.Context, Resource.Color.Color_Mod);
            int Color_Selected_Mod = ContextCompat.GetColor(view.Context, Resource.Color.Color_SelectedMod);
 

            // startPos marks where the next appended line begins, so each line's spans cover only
            // that line.
            SpannableStringBuilder spanableNameBuilder = new SpannableStringBuilder();
            int startPos = 0;
            // Once a line starting with "*" is seen, isSelect stays true, so later lines keep the
            // selected color unless they start with a space.
            bool isSelect = false;

            Color color = new Color(Color_Mod);
            spanableNameBuilder.SetSpan(new StyleSpan(TypefaceStyle.BoldItalic), startPos, spanableNameBuilder.Length(), SpanTypes.ExclusiveExclusive);
            spanableNameBuilder.SetSpan(new ForegroundColorSpan(color), startPos, spanableNameBuilder.Length(), SpanTypes.ExclusiveExclusive);
            startPos = spanableNameBuilder.Length();

            // A first line containing ":" is a property, a leading space marks a mod, and a
            // leading "*" or any line after one is selected; the rest are base text. For the lines
            // "Level: 5", "abc", "*def" and "ghi", the colors run property, base, selected,
            // selected.
            for (int i = 0; i < item.Descriptions.Count; i++)
            {
                // Appending "\r\n" before testing means even an empty description has a first
                // character for Substring.
                string mods = item.Descriptions[i] +"\r\n";

                if( i==0 && mods.IndexOf(":") >= 0)
                {
                    color = new Color(Color_Property);
                }
                else if(mods.Substring(0, 1) == " ")
                {
                    color = new Color(Color_Mod);
                }
                else if(mods.Substring(0, 1) == "*" || isSelect)
                {
                    color = new Color(Color_Selected_Mod);
                    isSelect = true;
                }
                else
                {
                    color = new Color(Color_Base);
                }
                spanableNameBuilder.Append(mods);
                spanableNameBuilder.SetSpan(new StyleSpan(TypefaceStyle.Normal), startPos, spanableNameBuilder.Length(), SpanTypes.ExclusiveExclusive);
                spanableNameBuilder.SetSpan(new ForegroundColorSpan(color), startPos, spanableNameBuilder.Length(), SpanTypes.ExclusiveExclusive);
                startPos = spanableNameBuilder.Length();
            }
            // Errors while setting the text or starting the image load are swallowed, and the
            // dialog stays as far as it got.
            try
            {
                TextView textView = view.FindViewById<TextView>(Resource.Id.txt_item_info);
                textView.SetText(spanableNameBuilder, TextView.BufferType.Spannable);


                ImageView imageViewUnique = view.FindViewById<ImageView>(Resource.Id.imageview_item);
                if (!string.IsNullOrWhiteSpace(item.ImagePath))
                    Picasso.With(this.Context).Load(item.ImagePath).Into(imageViewUnique);
            }
            catch
            {

            }



            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);// NoTitle


            Dialog.SetTitle(this.Tag);

            return view;
        }
        /// <summary>
        /// Splits a name on parentheses. With exactly three parts, as "Foo (Bar)" gives "Foo ",
        /// "Bar" and "", the outer parts are bold and the middle becomes " (Bar)" plus a line break
        /// at 70% size, all in the description color. Any other shape is shown whole in bold. It
        /// reads the color through view, so the view must already exist.
        /// </summary>
        SpannableStringBuilder GetItemName(string itemName)
        {
            SpannableStringBuilder spanId = new SpannableStringBuilder();
            int color_value = ContextCompat.GetColor(view.Context, Resource.Color.Color_register_description);
            Color color_code_2 = new Color(color_value);

            char[] delimiterChars = { '(', ')' };
            string[] names = itemName.Split(delimiterChars);
            if( names.Length== 3)
            {
                int startPos = 0;
                for (int i=0;i < names.Length; i++)
                {
                    string name = names[i].Trim();
                    switch(i)
                    {
                        case 1:
                            spanId.Append(" (" + name + ")\r\n");
                            spanId.SetSpan(new StyleSpan(TypefaceStyle.Normal), startPos, spanId.Length(), SpanTypes.ExclusiveExclusive);
                            spanId.SetSpan(new ForegroundColorSpan(color_code_2), startPos, spanId.Length(), SpanTypes.ExclusiveExclusive);
                            spanId.SetSpan(new RelativeSizeSpan(0.7f), startPos, spanId.Length(), SpanTypes.InclusiveInclusive);
                            startPos = spanId.Length();
                            break;
                        default:
                            spanId.Append(name);
                            spanId.SetSpan(new StyleSpan(TypefaceStyle.Bold), startPos, spanId.Length(), SpanTypes.ExclusiveExclusive);
                            spanId.SetSpan(new ForegroundColorSpan(color_code_2), startPos, spanId.Length(), SpanTypes.ExclusiveExclusive);
                            startPos = spanId.Length();
                            break;
                    }
                   
                }
            }
            else
            {
                int startPos = 0;
                spanId.Append(itemName);
                spanId.SetSpan(new StyleSpan(TypefaceStyle.Bold), startPos, spanId.Length(), SpanTypes.ExclusiveExclusive);
                spanId.SetSpan(new ForegroundColorSpan(color_code_2), startPos, spanId.Length(), SpanTypes.ExclusiveExclusive);
                startPos = spanId.Length();
            }

            return spanId;
        }

        private void UniqueItemView_Click(object sender, EventArgs e)
        {
            Dismiss();
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
        }

        /// <summary>
        /// Must be called before the dialog is shown, since OnCreateView dismisses the dialog when
        /// no item is set.
        /// </summary>
        public void SetData(Activity activity, PoeItem item)
        {
            this.mActivity = activity;
            this.item = item;
        }
    }
}
