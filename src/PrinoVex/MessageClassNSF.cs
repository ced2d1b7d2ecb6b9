namespace PrinoVex
{
    /// <summary>
    /// State that NSFReader and the export screen share for the database being converted.
    /// </summary>
    public static class MessageClassNSF
    {
        public static bool checkCurrpted;
        public static string NsfName;
        public static string DestinationPath;
        public static string DestinationFoldertodelete;
        public static bool maintainFolderHierchies;
        public static bool Flage;
    }
}
