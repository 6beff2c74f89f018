// Stand-in for Android's main looper (Mono.Android): the UI thread and the actions posted to it, run by the host.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace Android.App
{
    internal static class UiQueue
    {
        static Thread sUiThread;
        static BlockingCollection<Action> sQueue = new BlockingCollection<Action>();

        internal static void SetUiThread()
        {
            sUiThread = Thread.CurrentThread;
        }

        internal static void Run(Action action)
        {
            if (Thread.CurrentThread == sUiThread)
                action();
            else
                sQueue.Add(action);
        }

        // 큐에 쌓인 작업을 ms 동안 실행합니다 (0 이면 쌓여 있는 것만).
        internal static void RunFor(int ms)
        {
            Stopwatch watch = Stopwatch.StartNew();
            Action action;
            while (sQueue.TryTake(out action, (int)Math.Max(0, ms - watch.ElapsedMilliseconds)))
                action();
        }
    }
}
