// Stand-in for Mono.Android's Android.OS.Bundle.
namespace Android.OS
{
    public class Bundle
    {
    }
}
