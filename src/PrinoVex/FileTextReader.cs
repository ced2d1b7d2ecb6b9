using System.Collections;

namespace PrinoVex
{
    /// <summary>
    /// Base of the readers that convert a mail database into files of an EmailFormat.
    /// </summary>
    public abstract class FileTextReader
    {
        public enum EmailFormat
        {
            EML
        }

        public abstract bool Convert(string SourceFileName, string DestFolderPath, EmailFormat TypeToConvert, ArrayList MigrationOption, bool considerFolder, string P_strDestPath);
    }
}
