/*
 * Interface pairing subscribe and unsubscribe methods for implementers to define.
 */
namespace Assets.Source.Utilities
{
    public interface IMessaging
    {
        void subscribe();
        void unsubscribe();
    }
}
