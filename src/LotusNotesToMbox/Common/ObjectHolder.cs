namespace LotusNotesToMbox.Common
{
    /// <summary>
    /// The main form, set by FrmMain so that the export screen can reach its toolbar and menu.
    /// </summary>
    public static class ObjectHolder
    {
        public static FrmMain obj_MainForm;
    }

    /// <summary>
    /// One database to convert, handed to a pool thread.
    /// </summary>
    public class ThreadPoolData
    {
        public string m_NSFPath;
        public string m_DestPath;
        public PrinoVex.NSFReader m_objNSFReader;

        public ThreadPoolData(string nsfPath, string destPath, PrinoVex.NSFReader reader)
        {
            m_NSFPath = nsfPath;
            m_DestPath = destPath;
            m_objNSFReader = reader;
        }
    }

    public static class MessageClass
    {
        public static string checkMigrationAbort;
    }
}
