namespace MSGDuplicatesRemover
{
    using System.IO;

    /// <summary>
    /// Starts the OPIM output files: the mbox text file of a folder that the messages are then appended to.
    /// </summary>
    public static class OpimLogger
    {
        public static void WriteOPIM(string path, OPIMType type)
        {
            File.WriteAllText(path, string.Empty);
        }
    }
}
