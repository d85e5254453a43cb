/*
 * Opens a map at a latitude and longitude given as strings.
 */
namespace VelriBex.Core.Services
{
    public interface IMapsService
    {
        void OpenMaps(string latitude, string longitude);
    }
}
