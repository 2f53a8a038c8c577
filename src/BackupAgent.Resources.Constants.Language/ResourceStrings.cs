using System.Resources;

namespace BackupAgent.Resources.Constants.Language
{
    /// <summary>
    /// Reads the strings of ResourceStrings.resx by name.
    /// </summary>
    public static class ResourceStrings
    {
        private static readonly ResourceManager resourceManager = new ResourceManager(typeof(ResourceStrings));

        public static string GetString(string id)
        {
            return resourceManager.GetString(id);
        }
    }
}
