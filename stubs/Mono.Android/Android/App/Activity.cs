// Stand-in for Mono.Android's Android.App.Activity: only the members the app calls.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Activity : Context
    {
        View mContent;
        internal DialogFragment mDialog;

        public Activity()
        {
            UiQueue.SetUiThread();
            ResourceTable.SetApp(GetType().Assembly);
            LayoutInflater = new LayoutInflater(this);
            FragmentManager = new FragmentManager(this);
        }

        public LayoutInflater LayoutInflater { get; }
        public FragmentManager FragmentManager { get; }

        /// <summary>
        /// The base is empty here, so an override that skips base.OnCreate still works, while
        /// Android throws SuperNotCalledException.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnDestroy()
        {
        }

        internal void Create()
        {
            OnCreate(null);
        }

        internal View ContentView => mContent;

        public void SetContentView(int layoutResID)
        {
            mContent = LayoutInflater.Inflate(layoutResID, null, false);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return mContent.FindViewById<T>(id);
        }

        public void RunOnUiThread(Action action)
        {
            UiQueue.Run(action);
        }
    }
}
