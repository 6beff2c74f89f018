// Stand-in for Mono.Android's Android.Content.IDialogInterface.
namespace Android.Content
{
    public interface IDialogInterface
    {
    }
}
