/*
 * Opens an existing mbox file read-only and wraps it in a StreamReader exposed to the assembly
 * through two fields. Failures are logged rather than thrown, so a caller can get an instance
 * whose fields are null.
 */
using System;
using System.IO;
using log4net;

namespace MBoxLibrary
{
    /// <summary>
    /// Skeleton to read data from an mbox file
    /// </summary>
    internal class MBoxReader
    {
        #region Variables

        internal FileStream oMBoxFile;
        internal StreamReader oReader;

        /// <summary>
        /// One logger shared by every instance and set once by the static constructor.
        /// </summary>
        private static log4net.ILog m_objLogFile;

        #endregion

        #region Constructor

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static MBoxReader()
        {
            m_objLogFile = log4net.LogManager.GetLogger(typeof(MBoxReader));
        }

        /// <summary>
        /// Constructor of MBoxReader
        /// </summary>
        /// <param name="sMBoxFilePath">MBoxFilePath</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MBoxReader(string sMBoxFilePath)
        {
            try
            {
                // FileMode.Open needs the file to exist, so a missing file or denied access lands
                // in the catch with both fields left null.
                oMBoxFile = new FileStream(sMBoxFilePath, FileMode.Open, FileAccess.Read);
                oReader = new StreamReader(oMBoxFile);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("MBoxReader::MBoxReader: " + ex.Message);
                m_objLogFile.Error("MBoxWriter::AddMailFromPath::Trace: " + ex.StackTrace);
            }
        }

        #endregion
    }
}
