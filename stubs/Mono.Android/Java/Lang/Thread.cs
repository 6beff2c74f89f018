// Stand-in for Mono.Android's Java.Lang.Thread: Sleep.
namespace Java.Lang
{
    public class Thread
    {
        public static void Sleep(long millis)
        {
            System.Threading.Thread.Sleep((int)millis);
        }
    }
}
