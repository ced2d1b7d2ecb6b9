/*
 * Builds an mbox archive one message at a time: the constructor opens or creates the target file,
 * AddMailFromPath runs once per EML file, and SaveMBox closes the file last. Each message is
 * loaded into a mail COM object and written as a "From " separator line followed by its MIME text
 * in UTF-8. When that text cannot be produced or written, WriteBinary copies the source file raw
 * under the same separator. Errors are logged and handed back as strings rather than thrown. Every
 * write goes through the shared oMBoxFile and oSW.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Text;
using System.Security.AccessControl;
using log4net;

namespace MBoxLibrary
{
    public class MBoxWriter
    {
        #region Variables

        internal FileStream oMBoxFile;
        /// <summary>
        /// Only byte arrays are passed to it, so it writes raw bytes with no length prefix.
        /// </summary>
        internal BinaryWriter oSW;

        private static log4net.ILog m_objLogFile;

        /// <summary>
        /// AddMailFromPath resets this to empty on each call, so empty means the latest message was
        /// written.
        /// </summary>
        private string sErrorMessage;
        public string ErrorMessage
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return sErrorMessage; }
        }

        #endregion

        #region Constructor

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static MBoxWriter()
        {
            m_objLogFile = log4net.LogManager.GetLogger(typeof(MBoxWriter));
        }

        /// <summary>
        /// MBoxWriter Constructor to Create/Append MBox Converter
        /// </summary>
        /// <param name="sMBoxFilePath">MBoxFilePath</param>
        /// <param name="oMode">MBoxMode</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MBoxWriter(string sMBoxFilePath, MBoxMode oMode)
        {
            try
            {
                // Create truncates or makes the file. Append opens it for writing at its end and
                // creates it if absent.
                if (oMode == MBoxMode.Create) { oMBoxFile = new FileStream(sMBoxFilePath, FileMode.Create); }
                if (oMode == MBoxMode.Append) { oMBoxFile = new FileStream(sMBoxFilePath, FileMode.Append, FileAccess.Write); }

                oSW = new BinaryWriter(oMBoxFile);

            }
            catch (Exception ex)
            {
                try
                {
                    // A failure above, such as a path longer than the classic Win32 limit, is
                    // retried through CreateFile with the \\?\ extended-length prefix, which needs
                    // an absolute path.
                    string sPath = "\\\\?\\" + sMBoxFilePath;
                    
                    // Append opens an existing archive (OpenAlways) and writes after its end; Create
                    // replaces it (CreateAlways).
                    Microsoft.Win32.SafeHandles.SafeFileHandle sfh = FilePathCreation.CreateFile(sPath, FilePathCreation.EFileAccess.GenericWrite, FilePathCreation.EFileShare.None, IntPtr.Zero, oMode == MBoxMode.Append ? FilePathCreation.ECreationDisposition.OpenAlways : FilePathCreation.ECreationDisposition.CreateAlways, 0, IntPtr.Zero);
                    int iErrorCode = System.Runtime.InteropServices.Marshal.GetLastWin32Error();

                    // An invalid handle is only logged and both fields stay null. Each later
                    // AddMailFromPath then fails its writes and returns the error text.
                    if (sfh.IsInvalid) { m_objLogFile.Error("Path too long error. Exceptions handled programatically also."); }
                    else
                    {
                        if (oMode == MBoxMode.Create) { oMBoxFile = new FileStream(sfh, FileAccess.Write); }
                        // A FileStream over a freshly opened handle starts at offset 0, so Append
                        // seeks to the end to keep existing messages. CreateAlways has already
                        // truncated, so Create needs no seek.
                        if (oMode == MBoxMode.Append) { oMBoxFile = new FileStream(sfh, FileAccess.Write); oMBoxFile.Seek(0, SeekOrigin.End); }

                        oSW = new BinaryWriter(oMBoxFile);
                    }

                    
                }
                catch (Exception ex2)
                {
                    m_objLogFile.Error("MBoxWriter::MBoxWriter: " + ex2.Message);
                    m_objLogFile.Error("MBoxWriter::MBoxWriter::Trace: " + ex2.StackTrace);
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// MBoxWriter Method to Add a mail directly from file path
        /// </summary>
        /// <param name="sEMLPath">file path</param>
        /// <returns>Success/Failure Message in case of failure</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string AddMailFromPath(string sEMLPath)
        {
            CHILKATMAILLib2.ChilkatEmail2 oMail = null;
            string sMailData = "";
            string sBuffer = null;

            try
            {
                sErrorMessage = string.Empty;

                oMail = new CHILKATMAILLib2.ChilkatEmail2Class();

                int Success;

                try
                {
                    // A throw from the first load gets exactly one retry. A throw from the retry
                    // reaches the outermost catch.
                    Success = oMail.LoadEml(sEMLPath);
                }
                catch (Exception ex) { Success = oMail.LoadEml(sEMLPath); }

                // A zero result becomes an exception carrying the library's LastErrorText, which
                // is then returned as the error.
                if (Success == 0)
                {
                    m_objLogFile.Debug("Mail(EML) is corrupt or is not in correct format.");
                    throw new Exception(oMail.LastErrorText);
                }

                StringBuilder sFromLine = new StringBuilder("From ");
                // The line reads "From <address> <Ddd> <Mmm> <day> <time> <year>". The DayOfWeek
                // enum name gives the English day in any culture. The day is not zero-padded (5,
                // not 05). TimeSpan.ToString prints hh:mm:ss and adds a fraction only when there
                // is one.
                sFromLine = sFromLine.Append(oMail.FromAddress).Append(" ").Append(oMail.LocalDate.DayOfWeek.ToString().Substring(0, 3)).Append(" ");
                // The month is the invariant culture's English name cut to three letters, as mbox
                // readers expect whatever the machine's culture.
                sFromLine = sFromLine.Append(oMail.LocalDate.ToString("MMMM", System.Globalization.CultureInfo.InvariantCulture).Substring(0, 3)).Append(" ").Append(oMail.LocalDate.Day).Append(" ").Append(oMail.LocalDate.TimeOfDay.ToString()).Append(" ").Append(oMail.LocalDate.Year);

                try
                {
                    // Only exact lowercase td tags are uppercased: in the HTML body if one exists,
                    // otherwise in the plain body.
                    if (oMail.HasHtmlBody() == 1)
                    {
                        string sHTMLBody = oMail.GetHtmlBody().Replace("<td>", "<TD>").Replace("</td>", "</TD>");

                        oMail.SetHtmlBody(sHTMLBody);
                    }
                    else
                    {
                        oMail.Body = oMail.Body.Replace("<td>", "<TD>").Replace("</td>", "</TD>");
                    }

                    try
                    {
                        sMailData = null;

                        sMailData = oMail.GetMime();
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            // When the message cannot be turned back into MIME, the source file is
                            // copied line by line under the same separator instead; WriteBinary logs
                            // its own failure into sErrorMessage, which is returned.
                            WriteBinary(sEMLPath, sFromLine);
                            return sErrorMessage;
                        }
                        catch (Exception innerEx)
                        {
                            sErrorMessage = ex.Message;
                            m_objLogFile.Error("MBoxWriter::AddMailFromPath: " + ex.Message);
                            m_objLogFile.Error("MBoxWriter::AddMailFromPath::Trace: " + ex.StackTrace);
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.Debug(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Namespace + "::" + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                    m_objLogFile.Error("Loaded Mail of ChilkatEmail, Error in processing Encoding:" + ex.Message);
                    m_objLogFile.Error("Loaded Mail of ChilkatEmail, Error in processing Encoding: Trace: " + ex.StackTrace);
                }

                // This block is also reached after the encoding catch above. sMailData is then
                // still empty, so Substring with start -2 throws and the raw copy takes over. MIME
                // text shorter than two characters does the same.
                try
                {
                    //Added to remove extra line at the end.
                    if (sMailData.Substring(sMailData.Length - 2, 2) == "\r\n")
                    {
                        sMailData = sMailData.Substring(0, sMailData.Length - 2);
                    }

                    //Add Mailheader to the Email content
                    sBuffer = sFromLine.ToString() + Environment.NewLine + sMailData + Environment.NewLine;

                    //Write mail data to binary writer to create the mbox file
                    oSW.Write(System.Text.Encoding.UTF8.GetBytes(sBuffer));
                }
                catch (Exception ex)
                {
                    try
                    {
                        // Any trimming or writing failure falls back to the raw copy. WriteBinary
                        // catches its own errors into sErrorMessage, which this method returns.
                        WriteBinary(sEMLPath, sFromLine);
                    }
                    catch (Exception innerEx)
                    {
                        m_objLogFile.Debug(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Namespace + "::" + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                        sErrorMessage = innerEx.Message;
                        m_objLogFile.Error("MBoxWriter::AddMailFromPath: " + innerEx.Message);
                        m_objLogFile.Error("MBoxWriter::AddMailFromPath::Trace: " + innerEx.StackTrace);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when loading throws twice or returns zero. Nothing is written for this
                // message, and its error text becomes the return value.
                m_objLogFile.Debug(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Namespace + "::" + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                sErrorMessage = ex.Message;
                m_objLogFile.Error("MBoxWriter::AddMailFromPath: " + ex.Message);
                m_objLogFile.Error("MBoxWriter::AddMailFromPath::Trace: " + ex.StackTrace);
            }
            finally
            {
                // Only a COM object is released; any other mail object is left to the collector.
                if (System.Runtime.InteropServices.Marshal.IsComObject(oMail)) { System.Runtime.InteropServices.Marshal.ReleaseComObject(oMail); }
                //Free up dll references
                if (oMail != null) { oMail = null; }
                sMailData = null;
                sBuffer = null;
            }

            // An empty string means success, including a successful raw-copy fallback.
            return sErrorMessage;
        }

        /// <summary>
        /// Writes the separator, then the EML file re-read line by line, then one empty line. Every
        /// line ends in Environment.NewLine whatever its original ending. StreamReader decodes with
        /// UTF-8 and byte-order-mark detection, and the text is re-encoded as UTF-8. Errors are
        /// caught here into sErrorMessage with the stack trace appended, and bytes written before a
        /// failure stay in the archive.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void WriteBinary(string sEMLPath, StringBuilder sFromLine)
        {
            try
            {
                this.oSW.Write(System.Text.Encoding.UTF8.GetBytes(sFromLine.ToString()));
                this.oSW.Write(System.Text.Encoding.UTF8.GetBytes(Environment.NewLine));

                string line;
                StreamReader file = new StreamReader(sEMLPath);
                try
                {
                    while ((line = file.ReadLine()) != null)
                    {
                        oSW.Write(System.Text.Encoding.UTF8.GetBytes(line + Environment.NewLine));
                    }
                }
                finally { file.Close(); }
                // The empty line closes the copied message before the next separator.
                this.oSW.Write(System.Text.Encoding.UTF8.GetBytes(Environment.NewLine));
            }
            catch (Exception ex)
            {
                sErrorMessage = ex.Message + ex.StackTrace;
                m_objLogFile.Error("MBoxWriter::WriteBinary: " + ex.Message);
                m_objLogFile.Error("MBoxWriter::AddMailFromPath::Trace: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Finalize method to close the open streams etc.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SaveMBox()
        {
            try
            {
                // Closing the FileStream flushes its buffer to disk. oSW writes straight through
                // to it and is not closed separately. Nulling the field makes a second call do
                // nothing, and any later AddMailFromPath fails its writes.
                if (oMBoxFile != null) { oMBoxFile.Close(); oMBoxFile = null; }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("MBoxWriter::SaveMBox: " + ex.Message);
                m_objLogFile.Error("MBoxWriter::AddMailFromPath::Trace: " + ex.StackTrace);
            }
        }

        #endregion
    }
}
