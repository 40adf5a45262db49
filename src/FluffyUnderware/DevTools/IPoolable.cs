/*
 * Callbacks for objects kept in a pool, run around push and pop.
 */
namespace FluffyUnderware.DevTools
{
    public interface IPoolable
    {
        void OnBeforePush();
        void OnAfterPop();
    }
}
