/*
 * Interface with one method, singleton, that implementers define; no return value.
 */
namespace Assets.Source.Utilities
{
    public interface ISingleton
    {
        void singleton();
    }
}
