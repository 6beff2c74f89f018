// Stand-in for Mono.Android's Android.App.ActivityAttribute: marks the activity that the host launches.
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }
}
