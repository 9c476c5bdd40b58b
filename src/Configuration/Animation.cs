/*
 * Animation section of the main configuration, which declares no settings.
 */
namespace StarTaker.Configuration
{
    public class Animation
    {
    }
}
