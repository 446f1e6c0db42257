/*
 * Looks up localized text in the assembly's embedded resources for the current thread's UI
 * culture.
 */
using System.Resources;
using System.Threading;

namespace PMCommandTool
{
    class Resources
    {
        static readonly ResourceManager resourceManager = new ResourceManager("PMCommandTool.Resources", typeof(Resources).Assembly);

        public static string GetLocalizedString(string key)
        {
            // A missing key returns the key itself.
            return resourceManager.GetString(key, Thread.CurrentThread.CurrentUICulture) ?? key;
        }
    }
}
