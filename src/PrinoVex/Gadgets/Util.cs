/*
 * Holds small helpers shared by the forms: detecting a second running copy, showing message boxes,
 * reporting missing prerequisites and showing the About box. CheckPrerequisite probes each
 * required resource through private helpers, which log any failure through ExceptionLogger and
 * report it as false. It then gathers everything missing into a single alert. The alerts and
 * ShowAboutUs are thin wrappers over MessageBox and the app settings.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace PrinoVex.Gadgets
{
    /// <summary>
    /// Selects the buttons in ShowAlert: YESNO gives Yes and No, and any other value gives OK.
    /// </summary>
    public enum Choice
    {
        OK,
        YESNO
    }

    public enum IconType
    {
        ERROR
    }

    /// <summary>
    /// What Util.CheckPrerequisite is asked to check.
    /// </summary>
    public class Requisite
    {
        /// <summary>
        /// Each true flag adds one check to CheckPrerequisite, and NLSXBE and LotusNotes both lead
        /// to the same session test.
        /// </summary>
        public bool AccessToFileSystem;
        public bool NLSXBE;
        public bool LotusNotes;
    }

    public static class Util
    {
        /// <summary>
        /// True when another copy of this program is running.
        /// </summary>
        public static bool checkPrevInstance()
        {
            Process current = Process.GetCurrentProcess();
            foreach (Process process in Process.GetProcesses())
            {
                // Comparing Ids leaves out the current process itself. A match by process name or
                // by command line counts as another copy.
                if (process.Id != current.Id && (process.ProcessName == current.ProcessName || RunsProgram(process.Id, current.ProcessName)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Under Mono another copy is named after the runtime; its command line names the program.
        /// </summary>
        private static bool RunsProgram(int processId, string programName)
        {
            try
            {
                // The cmdline file holds the arguments separated by NUL characters, so an argument
                // "Prog.exe" yields "Prog". Where no such file exists, reading throws and the
                // catch gives false.
                foreach (string argument in File.ReadAllText("/proc/" + processId + "/cmdline").Split('\0'))
                {
                    if (Path.GetFileNameWithoutExtension(argument) == programName)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static DialogResult ShowAlert(string title, string message)
        {
            return MessageBox.Show(message, title);
        }

        /// <summary>
        /// This overload takes the message first and the title second, the reverse of the
        /// two-argument overload.
        /// </summary>
        public static DialogResult ShowAlert(string message, string title, Choice choice)
        {
            return MessageBox.Show(message, title, choice == Choice.YESNO ? MessageBoxButtons.YesNo : MessageBoxButtons.OK);
        }

        public static DialogResult ShowAlert(string title, string message, string heading, Choice choice, IconType icon)
        {
            // The heading goes on its own line above the message, and the error icon is shown
            // whatever icon value is passed.
            return MessageBox.Show(heading + Environment.NewLine + message, title, choice == Choice.YESNO ? MessageBoxButtons.YesNo : MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// The licence check. Nothing activates a full version, so this copy is the demo.
        /// </summary>
        public static bool IsFullVersion()
        {
            return false;
        }

        /// <summary>
        /// Alerts naming what is missing; from the Help menu (CheckOnce false) it also says when
        /// all is present.
        /// </summary>
        public static void CheckPrerequisite(Requisite requisite, bool CheckOnce)
        {
            // Every missing item is appended as its own line, so one alert lists them all.
            StringBuilder missing = new StringBuilder();
            if (requisite.AccessToFileSystem && !CanWriteProgramFolder())
            {
                missing.AppendLine("Write access to " + AppDomain.CurrentDomain.BaseDirectory);
            }
            if ((requisite.LotusNotes || requisite.NLSXBE) && !CanCreateNotesSession())
            {
                missing.AppendLine("Lotus Notes and its back-end classes (Domino.NotesSession)");
            }
            if (missing.Length > 0)
            {
                ShowAlert("Pre-requisite", "Missing:" + Environment.NewLine + missing);
            }
            else if (!CheckOnce)
            {
                ShowAlert("Pre-requisite", "All pre-requisites are present.");
            }
        }

        private static bool CanWriteProgramFolder()
        {
            try
            {
                // A new GUID in the name keeps the probe from touching an existing file, and
                // writing and then deleting it tests both rights at once.
                string probe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllText(probe, "");
                File.Delete(probe);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("Util", "CanWriteProgramFolder", ex);
                return false;
            }
        }

        private static bool CanCreateNotesSession()
        {
            try
            {
                // Creating the session is the test: when the classes cannot be created, the
                // constructor throws and the catch reports false.
                return new Domino.NotesSession() != null;
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("Util", "CanCreateNotesSession", ex);
                return false;
            }
        }

        public static void ShowAboutUs(string name, string versionKey, string textKey)
        {
            // A missing key gives null, which string concatenation treats as empty text, so the
            // box still shows.
            MessageBox.Show(name + " v-" + ConfigurationManager.AppSettings[versionKey] + Environment.NewLine + Environment.NewLine + ConfigurationManager.AppSettings[textKey], "About Us");
        }
    }
}
