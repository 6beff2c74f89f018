// Stand-in for Mono.Android's Android.Views.LayoutInflater: builds views from the app's Resources/layout/<name>.axml.
using System;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Widget;

namespace Android.Views
{
    public class LayoutInflater
    {
        static XNamespace sAndroid = "http://schemas.android.com/apk/res/android";
        Context mContext;

        internal LayoutInflater(Context context)
        {
            mContext = context;
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            string name = ResourceTable.GetName("Layout", resource);
            // Root and attachToRoot are ignored, and the new view comes back unattached. Android,
            // with attachToRoot true, adds the view to root and returns root.
            return Create(XElement.Load(ResourceTable.GetPath("Resources", "layout", name + ".axml")));
        }

        // 요소 이름 → 뷰 클래스 (없으면 ViewGroup), android:id → Resource.Id, android:text
        View Create(XElement element)
        {
            Type type = typeof(View).Assembly.GetType("Android.Widget." + element.Name.LocalName) ?? typeof(ViewGroup);
            View view = (View)Activator.CreateInstance(type, mContext);
            string id = (string)element.Attribute(sAndroid + "id");
            if (id != null)
                view.Id = ResourceTable.GetId("Id", id.Substring(id.IndexOf('/') + 1));
            TextView text = view as TextView;
            if (text != null)
                text.Text = (string)element.Attribute(sAndroid + "text") ?? "";
            foreach (XElement child in element.Elements())
                ((ViewGroup)view).AddView(Create(child));
            return view;
        }
    }
}
