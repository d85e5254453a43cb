/*
 * Three cases numbered 0 to 2, so PREVIOUSCLUB is the default value.
 */
namespace VelriBex.Core.Model
{
    public enum TVType
    {
        PREVIOUSCLUB,
        CURRENTCLUB,
        TEAM
    }
}
