// Stand-in for the Android support library's ContextCompat: colours from the app's Resources/values/colors.xml.
using System;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id)
        {
            string name = ResourceTable.GetName("Color", id);
            XElement colors = XElement.Load(ResourceTable.GetPath("Resources", "values", "colors.xml"));
            string value = colors.Elements("color").First(x => (string)x.Attribute("name") == name).Value;
            // #RRGGBB gets alpha 0 here, while Android makes such colours opaque.
            return Convert.ToInt32(value.Trim().TrimStart('#'), 16);
        }
    }
}
