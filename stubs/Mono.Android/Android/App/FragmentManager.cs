// Stand-in for Mono.Android's Android.App.FragmentManager: one fragment a container.
using System.Collections.Generic;
using Android.Views;

namespace Android.App
{
    public class FragmentManager
    {
        internal Activity mActivity;
        Dictionary<int, Fragment> mFragments = new Dictionary<int, Fragment>();

        internal FragmentManager(Activity activity)
        {
            mActivity = activity;
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        // 이전 프래그먼트는 뷰를 없애고 (OnDestroyView) 떼어 내고 (Activity == null), 새 프래그먼트의 뷰를 컨테이너에 넣습니다.
        internal void Replace(int containerViewId, Fragment fragment)
        {
            // Does all its work synchronously, whereas Android's commit only schedules the
            // replacement on the main thread.
            ViewGroup container = mActivity.FindViewById<ViewGroup>(containerViewId);
            Fragment old;
            if (mFragments.TryGetValue(containerViewId, out old))
            {
                old.OnDestroyView();
                old.Activity = null;
            }
            fragment.Activity = mActivity;
            View view = fragment.OnCreateView(mActivity.LayoutInflater, container, null);
            container.RemoveAllViews();
            container.AddView(view);
            mFragments[containerViewId] = fragment;
            fragment.OnResume();
        }
    }
}
