// Stand-in for Mono.Android's Android.App.FragmentTransaction: Replace, then Commit attaches the fragment.
namespace Android.App
{
    public class FragmentTransaction
    {
        FragmentManager mManager;
        int mContainerViewId;
        Fragment mFragment;

        internal FragmentTransaction(FragmentManager manager)
        {
            mManager = manager;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            mContainerViewId = containerViewId;
            mFragment = fragment;
            return this;
        }

        public int Commit()
        {
            mManager.Replace(mContainerViewId, mFragment);
            // This stub gives 0; Android gives a negative number without AddToBackStack.
            return 0;
        }
    }
}
