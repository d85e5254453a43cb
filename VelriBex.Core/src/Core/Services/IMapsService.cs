namespace VelriBex.Core.Services
{
    public interface IMapsService
    {
        void OpenMaps(string ltd, string lng);
    }
}
