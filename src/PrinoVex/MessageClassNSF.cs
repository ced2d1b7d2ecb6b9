namespace PrinoVex
{
    /// <summary>
    /// State that NSFReader and the export screen share for the database being converted.
    /// A conversion sets and reads the thread-static fields on its own worker thread, so
    /// databases converting side by side keep their own folder and corrupt flag.
    /// </summary>
    public static class MessageClassNSF
    {
        [System.ThreadStatic]
        public static bool checkCurrpted;
        [System.ThreadStatic]
        public static string NsfName;
        [System.ThreadStatic]
        public static string DestinationPath;
        public static string DestinationFoldertodelete;
        public static bool maintainFolderHierchies;
        public static bool Flage;
    }
}
