// Stand-in for Android itself: launches the activity marked MainLauncher = true from the app's assembly (the first argument),
// takes a person's taps and typing as commands on standard input and prints the screen after each.
// The app's own log lines go to standard error, as they would to logcat.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;

namespace Host
{
    class Program
    {
        static TextWriter sScreen;
        static Activity sActivity;
        static Dictionary<ListView, (BaseAdapter Adapter, Dictionary<int, View> Rows)> sRows = new Dictionary<ListView, (BaseAdapter, Dictionary<int, View>)>();

        static void Main(string[] args)
        {
            sScreen = Console.Out;
            Console.SetOut(Console.Error);
            Assembly app = Assembly.LoadFrom(Path.GetFullPath(args[0]));
            Type launcher = app.GetTypes().First(x => x.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            sActivity = (Activity)Activator.CreateInstance(launcher);
            // Only OnCreate is called; Android would follow it with OnStart and OnResume.
            sActivity.Create();
            Show("start");

            string line;
            while ((line = Console.In.ReadLine()) != null && line.Trim() != "quit")
            {
                try
                {
                    Run(line.Trim().Split(' ', 3));
                }
                catch (Exception e)
                {
                    sScreen.WriteLine("error: " + e.Message);
                }
                Show(line.Trim());
            }
        }

        // screen, click <id>, type <id> <text>, item <id> <row>, check <id> <row>, wait <ms>
        static void Run(string[] words)
        {
            switch (words[0])
            {
                case "screen":
                    break;
                case "click":
                    Find(words[1]).PerformClick();
                    break;
                case "type":
                    ((TextView)Find(words[1])).Text = words.Length > 2 ? words[2] : "";
                    break;
                case "item":
                    ((AdapterView)Find(words[1])).PerformItemClick(null, int.Parse(words[2]), int.Parse(words[2]));
                    break;
                case "check":
                    ((ListView)Find(words[1])).SetItemChecked(int.Parse(words[2]), true);
                    break;
                case "wait":
                    UiQueue.RunFor(int.Parse(words[1]));
                    break;
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }
        }

        // 대화 상자가 열려 있으면 그 안에서 먼저 찾습니다.
        static View Find(string name)
        {
            int id = ResourceTable.GetId("Id", name);
            // With a dialog open, ids that are not in it still reach the activity's views, while
            // on Android the dialog keeps taps from reaching them.
            View view = sActivity.mDialog?.Dialog.mView.FindViewById<View>(id) ?? sActivity.ContentView.FindViewById<View>(id);
            return view ?? throw new ArgumentException("no view " + name);
        }

        static void Show(string command)
        {
            UiQueue.RunFor(0);
            sScreen.WriteLine("> " + command);
            Print(sActivity.ContentView, "");
            if (sActivity.mDialog != null)
            {
                sScreen.WriteLine("dialog: " + sActivity.mDialog.Dialog.mTitle);
                Print(sActivity.mDialog.Dialog.mView, "  ");
            }
            lock (Toast.sShown)
            {
                foreach (string text in Toast.sShown)
                    sScreen.WriteLine("toast: " + text);
                Toast.sShown.Clear();
            }
            sScreen.Flush();
        }

        static void Print(View view, string indent)
        {
            string name = view.Id != 0 ? ResourceTable.GetName("Id", view.Id) + ": " : "";
            ListView list = view as ListView;
            if (list != null)
            {
                sScreen.WriteLine(indent + name + (list.Adapter == null ? "(no adapter)" : list.Adapter.Count + " rows"));
                for (int i = 0; list.Adapter != null && i < list.Adapter.Count; i++)
                    sScreen.WriteLine(indent + "  [" + i + "]" + (list.CheckedItemPosition == i ? "(x) " : " ") + string.Join(" | ", GetTexts(GetRow(list, i)).Where(x => x != "")));
            }
            else if (view is ViewGroup)
            {
                if (name != "") sScreen.WriteLine(indent + name.TrimEnd());
                foreach (View child in ((ViewGroup)view).mChildren)
                    Print(child, name != "" ? indent + "  " : indent);
            }
            else
            {
                sScreen.WriteLine(indent + name + GetTexts(view).First().Replace("\n", "\n" + indent + "  "));
            }
        }

        // 어댑터가 바뀌지 않은 동안은 행 뷰를 다시 씁니다 (Picasso 가 나중에 이미지를 넣기 때문).
        static View GetRow(ListView list, int position)
        {
            if (!sRows.ContainsKey(list) || sRows[list].Adapter != list.Adapter)
                sRows[list] = (list.Adapter, new Dictionary<int, View>());
            Dictionary<int, View> rows = sRows[list].Rows;
            if (!rows.ContainsKey(position))
                rows[position] = list.Adapter.GetView(position, null, list);
            return rows[position];
        }

        static IEnumerable<string> GetTexts(View view)
        {
            if (view is ViewGroup)
                return ((ViewGroup)view).mChildren.SelectMany(GetTexts);
            if (view is ImageView)
                return new[] { ((ImageView)view).mDrawable?.ToString() ?? "" };
            TextView text = (TextView)view;
            if (text.mSpanned != null)
                return new[] { GetSpannedText(text.mSpanned) };
            return new[] { text.Text != "" || text.Hint == null ? text.Text : "(" + text.Hint + ")" };
        }

        // 색이 있는 부분마다 [#AARRGGBB]글자
        static string GetSpannedText(SpannableStringBuilder spanned)
        {
            string text = spanned.ToString();
            return string.Concat(spanned.mSpans.Where(x => x.What is ForegroundColorSpan && x.Start < x.End)
                .Select(x => "[" + ((ForegroundColorSpan)x.What).mColor + "]" + text.Substring(x.Start, x.End - x.Start).Replace("\r\n", "\n"))).TrimEnd();
        }
    }
}
