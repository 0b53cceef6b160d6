/*
 * Gives the add-in its texts through one shared instance whose ResourceManager looks each key up
 * in the assembly's Strings resources for the current UI culture; a key that is missing gives
 * null.
 */
using System.Resources;

namespace SOLROTIA_Export_for_PowerPoint
{
    /// <summary>
    /// Gives the add-in's texts from its string resource, Strings.resx.
    /// </summary>
    public class LocaleManager
    {
        private static readonly LocaleManager instance = new LocaleManager();
        private readonly ResourceManager resources = new ResourceManager("SOLROTIA_Export_for_PowerPoint.Strings", typeof(LocaleManager).Assembly);

        public static LocaleManager Instance
        {
            get
            {
                return instance;
            }
        }

        public string GetString(string key)
        {
            return resources.GetString(key);
        }
    }
}
