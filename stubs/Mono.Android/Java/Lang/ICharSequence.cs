// Stand-in for Mono.Android's Java.Lang.ICharSequence.
namespace Java.Lang
{
    public interface ICharSequence
    {
        int Length();
    }
}
