/*
 * Exposes the agent's resource strings through one shared instance, whose properties look each
 * string up by name through ResourceStrings.
 */
using BackupAgent.Resources.Constants.Language;

namespace BackupAgent.Resources
{
    /// <summary>
    /// Named access to the agent's resource strings.
    /// </summary>
    public class BAResources
    {
        private static readonly BAResources instance = new BAResources();

        public static BAResources Instance
        {
            get { return instance; }
        }

        public string Title
        {
            // Looked up on every read; nothing is cached here.
            get { return ResourceStrings.GetString("Title"); }
        }
    }
}
