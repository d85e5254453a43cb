/*
 * Single-method sink for log text, with no level or category.
 */
namespace VelriBex.Core.Services
{
    public interface ILogService
    {
        void Log(string input);
    }
}
