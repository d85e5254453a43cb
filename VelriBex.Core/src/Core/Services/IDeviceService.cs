/*
 * Platform-dependent device operations; OperatingSystems numbers Android 1 and iOS 2, leaving 0
 * unnamed.
 */
namespace VelriBex.Core.Services
{
    public interface IDeviceService
    {
        void OpenURI(string uri);
        OperatingSystems GetOS();
        double GetScreenHeight();
        void KillApp();
    }

    public enum OperatingSystems
    {
        Android = 1,
        iOS = 2
    }
}
