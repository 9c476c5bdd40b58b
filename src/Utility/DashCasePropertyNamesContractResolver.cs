using Newtonsoft.Json.Serialization;

namespace StarTaker.Utility
{
    /// <summary>
    /// Reads and writes property names in dash-case (MaxSpeed as "max-speed"); dictionary keys are
    /// names from the data and stay exactly as written.
    /// </summary>
    public class DashCasePropertyNamesContractResolver : DefaultContractResolver
    {
        public DashCasePropertyNamesContractResolver()
        {
            NamingStrategy = new KebabCaseNamingStrategy();
        }
    }
}
