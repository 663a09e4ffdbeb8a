namespace MSGDuplicatesRemover.Properties
{
    /// <summary>
    /// The texts of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("MSGDuplicatesRemover.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string ProcessFinishedSaveText
        {
            get { return ResourceManager.GetString("ProcessFinishedSaveText"); }
        }

        internal static string ProcessFinishedNoSaveText
        {
            get { return ResourceManager.GetString("ProcessFinishedNoSaveText"); }
        }

        internal static string ReExtractAllTextInfo
        {
            get { return ResourceManager.GetString("ReExtractAllTextInfo"); }
        }

        internal static string ReExtractAllTextInfo2
        {
            get { return ResourceManager.GetString("ReExtractAllTextInfo2"); }
        }

        internal static string ReExtractAllTextInfo3
        {
            get { return ResourceManager.GetString("ReExtractAllTextInfo3"); }
        }

        internal static string ErrorsFileName
        {
            get { return ResourceManager.GetString("ErrorsFileName"); }
        }
    }
}
