/*
 * Initialization result callbacks: success or failure.
 */
namespace DRARITEC.Purchasing
{
    public interface IInitializationListener
    {
        void InitSucceeded();
        void InitFailed();
    }
}
