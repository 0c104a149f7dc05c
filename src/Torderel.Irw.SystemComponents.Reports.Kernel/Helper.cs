/*
 * Static helpers for the report kernel: tracing that is gated by a settable level, stream and file
 * copying, streaming text replacement, finding an owner window, clearing WinForms controls,
 * loading images, and checking e-mail syntax. The tracing methods all write through TraceEvent.
 * Exception text is split into slices, and verbose text that is too long goes to a temporary file,
 * so no single trace message grows past a fixed size. The other helpers are independent and share
 * no state.
 */
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.PresentationModel.Workspaces;

using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
    public static class Helper
    {
        /// <summary>
        /// The values rise from Error to Verbose, and TraceInfo and TraceVerbose compare them with
        /// "&lt;", so each level also lets through everything below it. The default level is Error
        /// (0).
        /// </summary>
        public enum TraceLevelType
        {
            Error = 0,
            Info,
            Verbose
        }


        #region "Ki's"
        public static TraceLevelType TraceLevel { get; set; }

        public static void TraceException(OPCode opCode, Exception ex)
        {
            Helper.TraceError(opCode, ex);
        }

        /// <summary>
        /// The exception is first traced as a whole, then its full text is sent again in
        /// 3000-character slices. For example, 7000 characters go out as 3000, 3000 and 1000.
        /// </summary>
        public static void TraceError(OPCode opCode, Exception ex)
        {
            TraceEvent.TraceError(opCode, ex);
            var text = ex.ToString();
            const int WORKAROUND_MAX_MESSAGELENGTH = 3000; //geändert von 4000 auf 3000. Mit dem neuen Datacollector ist es möglich bis zu 65535 Zeichen auf einmal zu senden
            for (int i = 0; i < text.Length; i += WORKAROUND_MAX_MESSAGELENGTH)
                TraceEvent.Trace(opCode, text.Substring(i, Math.Min(text.Length - i, WORKAROUND_MAX_MESSAGELENGTH)));
        }
        /// <summary>
        /// Unlike TraceInfo and TraceVerbose, neither TraceError overload checks TraceLevel.
        /// </summary>
        public static void TraceError(OPCode opCode, string error)
        {
            TraceEvent.Trace(opCode, error);
        }
        public static void TraceInfo(OPCode opCode, string info)
        {
            if (TraceLevel < TraceLevelType.Info)
                return;

            TraceEvent.Trace(opCode, info);
        }

        public static void TraceVerbose(OPCode opCode, string stuff)
        {
            if (TraceLevel < TraceLevelType.Verbose) return;

            const int WORKAROUND_MAX_MESSAGELENGTH = 4000;

            // Text over 4000 characters is written to a temporary file, and only that file's name
            // is traced.
            if (stuff.Length > WORKAROUND_MAX_MESSAGELENGTH)
            {
                var filename = ReportTempFiles.CreateTempFile("Dump " + DateTime.Now.ToString("dd/MM hh/ss/mm") + ".xml", true).FullName;
                File.WriteAllText(filename, stuff);
                TraceEvent.Trace(opCode, "File: " + filename);
                return;
            }

            TraceEvent.Trace(opCode, stuff);
        }
        #endregion

        #region con'd methods
        /// <summary>
        /// The first attempt fails if another handle already holds write access. The retry also
        /// shares ReadWrite, so a file that is still being written can be read; an exception from
        /// the retry propagates.
        /// </summary>
        public static FileStream OpenRead( System.IO.FileInfo fi )
        {
          try
          {
            return new FileStream( fi.FullName, FileMode.Open, FileAccess.Read, FileShare.Read );
          }
          catch
          {
            return new FileStream( fi.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite );
          }
        }

        public static void ClearControlsCollectionWithDispose(Control parent)
        {
            parent.SuspendLayout();
            try
            {
                Control.ControlCollection collection = parent.Controls;
                // Setting Parent to null removes the control from the collection, so index 0 moves
                // to the next control and Count reaches zero.
                while (collection.Count > 0)
                {
                    Control ctrl = collection[0];
                    ctrl.Parent = null;
                    ctrl.Dispose();
                }
            }
            finally
            {
                parent.ResumeLayout();
            }
        }

        /// <summary>
        /// The destination file is created or truncated and disposed here; the source stream stays
        /// owned by the caller.
        /// </summary>
        public static void CopyStream(Stream sourcestream, FileInfo fileinfo)
        {
            using (var deststream = fileinfo.Create())
                CopyStream(sourcestream, deststream);
        }
        public static void CopyStream(FileInfo fileinfo, Stream deststream)
        {
            using (FileStream sourcestream = OpenRead(fileinfo))
                CopyStream(sourcestream, deststream);
        }
        public static void CopyStream(Stream sourcestream, Stream deststream)
        {
            sourcestream.CopyTo(deststream);
        }

        /// <summary>
        /// Copies input to output and replaces oldValue by newValue as it streams, returning the
        /// number of replacements. actpos counts how many characters of oldValue have matched so
        /// far. On a mismatch the partial match is written out unchanged, and the current character
        /// may start a new match. Example: oldValue "ab" and input "aab" give "a" plus newValue and
        /// return 1. An empty oldValue copies the input unchanged and returns 0.
        /// </summary>
        public static int CopyStreamAndReplaceValue(StreamReader input, StreamWriter output, string oldValue, string newValue)
        {
            int nrReplaces = 0;
            char readChar;
            int actpos = 0;
            int length = oldValue.Length;
            while (!input.EndOfStream)
            {
                readChar = (char)input.Read();
                if (actpos < length && readChar == oldValue[actpos])
                {
                    actpos++;
                    continue;
                }
                if (actpos > 0)
                {
                    if (actpos == length)
                    {
                        //Replace Value
                        output.Write(newValue);
                        nrReplaces++;
                    }
                    else
                    {
                        output.Write(oldValue.Substring(0, actpos));
                    }
                    actpos = 0;
                    if (length > 0 && readChar == oldValue[0])
                    {
                        actpos = 1;
                        continue;
                    }
                }
                //Copy actual Char
                output.Write(readChar);
            }
            // A match still pending at the end of the stream is written out here.
            if (actpos > 0)
            {
                if (actpos == length)
                {
                    output.Write(newValue);
                    nrReplaces++;
                }
                else
                {
                    output.Write(oldValue.Substring(0, actpos));
                }
            }
            return nrReplaces;
        }
        #endregion

        #region "Functions for UIWorkItem or WorkItemBase"

        /// <summary>
        /// Tries, in order: the object itself, the workspace's ActiveSmartPart, the shell's main
        /// window, and finally Form.ActiveForm, which may also be null.
        /// </summary>
        public static IWin32Window GetActiveTopWindow( object activWindow )
        {
          IWin32Window window = activWindow as IWin32Window;
          if( window == null )
          {
            IWorkspace w_awd = activWindow as IWorkspace;
            if( w_awd != null )
              window = w_awd.ActiveSmartPart as IWin32Window;
            if( window == null )
            {
              IShellWorkspace isw = w_awd as IShellWorkspace;
              if( isw != null )
                window = isw.MainWindow.PlatformObject as IWin32Window;
            }
          }
          if( window == null )
            window = Form.ActiveForm;
          return window;
        }

        #endregion

        #region auxiliary methods

        /// <summary>
        /// Returns false for null or for objects that do not implement IDisposable.
        /// </summary>
        public static bool DisposeIDisposable( this object o )
        {
          if( o is IDisposable id )
          {
            id.Dispose();
            return true;
          }
          else
            return false;
        }

        public static Image LoadImage(String path)
        {
            return LoadImage(path, false);
        }

        /// <summary>
        /// The bytes are read into memory first, so the file is not held open. The MemoryStream is
        /// not disposed because the Image reads from it for its whole lifetime. Any failure is
        /// traced, and null is returned.
        /// </summary>
        public static Image LoadImage(String path, bool useEmbeddedColorManagement)
        {
            try
            {
                var data = File.ReadAllBytes(path);
                var memstream = new MemoryStream(data);
                return Image.FromStream(memstream, useEmbeddedColorManagement);
            }
            catch (Exception exp)
            {
                Helper.TraceException(ReportsOPCodes.Common, exp);
            }
            return null;
        }
        #endregion

        #region CheckEmail
        private const string s_EmailExpressionMore = @"^([\w\.=-]+@[\w\.-]+\.[\w]{2,63}((\s*\;\s*)|(\s*$)))+$";
        private const string s_EmailExpressionOne = @" ^[\w\.=-]+@[\w\.-]+\.[\w]{2,63}$";


        internal static Regex s_RegexEmailOne = new Regex(s_EmailExpressionOne, RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Singleline);
        internal static Regex s_RegexEmailMore = new Regex(s_EmailExpressionMore, RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        public static bool CheckEmailSyntax(string email)
        {
            return s_RegexEmailMore.IsMatch(email);
        }

        public static bool CheckEmailSyntax1Adresse(string email)
        {
            return s_RegexEmailOne.IsMatch(email);
        }

        #endregion
    }
}
