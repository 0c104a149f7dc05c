using System;
using System.IO;
using Torderel.Framework.PresentationModel.Workspaces;
using System.Windows.Forms;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    public class Helper
    {
        /// <summary>
        /// 16384 bytes per read in CopyStream.
        /// </summary>
        private const int CHUNKSIZE = 16384;

        /// <summary>
        /// private constructor, da alle Methoden statisch sind.
        /// </summary>
        private Helper()
        {
        }

        #region OpenRead

        /// <summary>
        /// Öffnet einen FileStream mit Rechten, um die Datei zu Lesen.
        /// Ein Write ist nicht möglich. 
        /// (andere Prozesse bekommen auch nur r Rechte).
        /// </summary>
        /// <param name="fi">Datei, die geöffnet werden soll.</param>
        /// <returns>FileStream oder null wenn die Datei nicht vorhanden ist.</returns>
        public static FileStream OpenRead(FileInfo fi)
        {
            // A null FileInfo yields null instead of throwing; a missing file still throws from
            // FileStream.
            if (fi != null)
            {
                // Read-only access, and other processes may only open the file for reading while
                // it stays open.
                return new FileStream(
                    fi.FullName,
                    FileMode.Open,
                    FileAccess.Read,
                    FileShare.Read);
            }

            return null;
        }


        #endregion

        #region ClearControlCollection

        /// <summary>
        /// Entfernt alle Controls aus einem Control. Die Controls werden auch bereinigt (disposed).
        /// </summary>
        /// <param name="parent">Control, dessen Kinder entfernt und entsorgt werden sollen.</param>
        public static void ClearControlsCollectionWithDispose(Control parent)
        {
            if (parent != null)
            {
                // Suspending layout keeps each removal from triggering a relayout of the parent.
                parent.SuspendLayout();
            }
            try
            {
                if (parent != null)
                {
                    Control.ControlCollection ctls = parent.Controls;
                    // Always takes index 0, because clearing Parent removes the control from the
                    // collection and shifts the rest down.
                    while (ctls.Count > 0)
                    {
                        Control ctl = ctls[0];
                        ctl.Parent = null;
                        ctl.Dispose();
                    }
                }
            }
            finally
            {
                if (parent != null)
                {
                    // Runs in finally so layout is resumed even when a Dispose throws.
                    parent.ResumeLayout();
                }
            }
        }
        #endregion

        #region Copy Streams

        /// <summary>
        /// Kopiert einen Stream in eine Datei.
        /// </summary>
        /// <param name="sourcestream">Kopierquelle.</param>
        /// <param name="fileinfo">Ziel FileInfo.</param>
        public static void CopyStream(Stream sourcestream, FileInfo fileinfo)
        {
            // With a null FileInfo the inner copy receives a null target and copies nothing; using
            // tolerates the null stream.
            using (FileStream file = fileinfo != null ? fileinfo.Create() : null)
            {
                CopyStream(sourcestream, file);
            }
        }

        /// <summary>
        /// Kopiert eine Datei in einen Stream.
        /// </summary>
        /// <param name="fileinfo">Quell FileInfo.</param>
        /// <param name="deststream">Zielstream.</param>
        public static void CopyStream(FileInfo fileinfo, Stream deststream)
        {
            // OpenRead returns null for a null FileInfo, and the copy then does nothing.
            using (FileStream file = Helper.OpenRead(fileinfo))
            {
                CopyStream(file, deststream);
            }
        }

        /// <summary>
        /// Kopiert einen Stream in einen anderen
        /// </summary>
        /// <param name="sourcestream">Quell Stream.</param>
        /// <param name="deststream">Ziel Stream.</param>
        public static void CopyStream(Stream sourcestream, Stream deststream)
        {
            int l = 0;
            byte[] buffer = new byte[CHUNKSIZE];
            // Either stream null makes this a silent no-op with zero bytes copied.
            if (deststream != null && sourcestream != null)
            {
                // Read returns 0 only at end of stream, so a short read keeps the loop going; l
                // bytes are written each pass.
                while ((l = sourcestream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    deststream.Write(buffer, 0, l);
                }
            }
        }
        #endregion

        #region Chunk Replacement

        /// <summary>
        /// Liest Zeichen von einem Reader und kopiert alle Zeichen zum schreiben.
        /// Platzhalter für den Text steht direkt auf dem Stream.
        /// bei einem Wert wird der neuValue geschrieben.
        /// </summary>
        /// <param name="input">Der Eingabe Reader für den Lesevorgang.</param>
        /// <param name="output">Der Ausgabe StreamWriter</param>
        /// <param name="oldValue">Alter Wert der ersetzt werden soll.</param>
        /// <param name="newValue">Neuer Wert der geschrieben werden soll.</param>
        /// <returns>Anzahl der Ersetzungen.</returns>
        public static int CopyStreamAndReplaceValue(
            StreamReader input, StreamWriter output,
            string oldValue, string newValue)
        {
            char charFromStream; // aktuelles Zeichen
            int anzValue = 0;  // Anzahl der gefundenen Werte
            // Counts how many leading characters of oldValue have matched so far.
            int curOldValuePos = 0;  // aktuelle Position im oldValue
            int curOldValueLen = 0;
            if (oldValue != null)
            {
                curOldValueLen = oldValue.Length;
            }
            // Null reader or writer skips the loop, and the method returns 0.
            while (input != null
                && output != null
                && !input.EndOfStream)
            {
                charFromStream = (char)input.Read();
                // Matching is greedy without backtracking: for oldValue "aab" and input "aaab" the
                // third 'a' breaks the match, "aa" is written, and the overlapping occurrence is
                // not found.
                if ((oldValue != null) 
                    && (curOldValuePos < curOldValueLen) 
                    && (charFromStream == oldValue[curOldValuePos]))
                {
                    curOldValuePos += 1;
                }
                else
                {
                    // On a mismatch the pending partial or full match is flushed before the
                    // current character.
                    if (curOldValuePos > 0 && oldValue != null)
                    {
                        // A full match is only recognised on the character after it, or at end of
                        // stream.
                        if (curOldValuePos == curOldValueLen)
                        {   // den neuen Wert schreiben!
                            output.Write(newValue);
                            anzValue += 1;
                        } 
                        else
                        {
                            output.Write(oldValue.Substring(0, curOldValuePos));
                        }
                        curOldValuePos = 0;
                    }
                    
                    // The mismatching character is retried as the start of a new match and
                    // otherwise written as is.
                    if (oldValue != null
                        && curOldValueLen > 0
                        && charFromStream == oldValue[0])
                    {
                        curOldValuePos = 1;
                    }
                    else
                    {
                        output.Write(charFromStream);
                    }
                }
            }
            // am Ende des Streams noch offene Zeichen schreiben
            if (curOldValuePos > 0 && oldValue != null && output != null)
            {
                // Flushes a match still pending when input ends, e.g. input ending in exactly
                // oldValue.
                if (curOldValuePos == curOldValueLen)
                {
                    output.Write(newValue);
                    anzValue += 1;
                }
                else
                {
                    output.Write(oldValue.Substring(0, curOldValuePos));
                }
            }
            return anzValue;
        }
        #endregion

        #region Active Window
        /// <summary>
        /// Sucht von oben in der Hierarchie nach einem gültigen TopWindow.
        /// </summary>
        /// <returns>Das gefundene TopWindow.</returns>
        public static IWin32Window GetActiveTopWindow(object activWindow)
        {
            // Order of fallback: the object itself, the workspace's active smart part, the shell
            // main window, then the active form.
            IWin32Window wnd = activWindow as IWin32Window;
            if (wnd == null)
            {
                IWorkspace ws = activWindow as IWorkspace;
                if (ws != null)
                {
                    wnd = ws.ActiveSmartPart as IWin32Window;
                }
                if (wnd == null)
                {
                    // Only reached with a non-null ws when its active smart part is not a window.
                    IShellWorkspace ss = ws as IShellWorkspace;
                    if (ss != null)
                    {
                        wnd = ss.MainWindow.PlatformObject as IWin32Window;
                    }
                }
            }
            if (wnd == null)
            {
                // May still be null when no form of the application is active.
                wnd = Form.ActiveForm;
            }
            return wnd;
        }

        #endregion

        #region dispose

        /// <summary>
        /// Prüft ob ein Objekt IDisposable ist und entsorgt dies.
        /// </summary>
        /// <param name="o">Zu prüfendes Objekt.</param>
        /// <returns>true wenn dispose gerufen wurde.</returns>
        public static bool DisposeIDisposable(object o)
        {
            IDisposable dp = o as IDisposable;
            if (dp != null)
            {
                dp.Dispose();
                return true;
            }
            return false;
        }

        #endregion
    }
}
