/*
 * Measures elapsed time between captured DateTime values and reports it in message boxes or as
 * lines appended to StopWatch.log in the temp directory. Every output is gated by flags from
 * StopWatchManagerSetup, which the configuration framework injects. Until Setup is set, every flag
 * reads false: CaptureTime returns the current time without prompting, spans are zero and strings
 * are empty. The display and file methods format spans through GetTimeSpanString, which builds
 * text from the hour, minute, second and millisecond parts.
 */
#region Using directives

using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

#endregion

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{

  [Service(typeof(IStopWatchManager), AddOnDemand = true)]
  public sealed class StopWatchManager : IStopWatchManager
  {
    private const string logFileName = "StopWatch.log";
    /// <summary>
    /// Path.GetTempPath ends with a directory separator, so plain concatenation gives a full file
    /// path.
    /// </summary>
    private readonly string logFile = Path.GetTempPath() + logFileName;

    /// <summary>
    /// Only the first non-null assignment is kept. A null assignment leaves it open for a later
    /// one, and any later value is ignored.
    /// </summary>
    private StopWatchManagerSetup setup;

    [ConfigurationDependency(typeof(StopWatchManagerSetup), ConfigurationContextKey = "Torderel.IrwBasis.SystemComponents.AppFrame.PlugIn", NotPresentBehavior = NotPresentBehavior.CreateNew)]
    public StopWatchManagerSetup Setup
    {
      get
      {
        return setup;
      }
      set
      {
        if (setup == null)
        {
          setup = value;

          // Reads the setup just stored, so rotation follows the new configuration.
          if (WriteToFileEnabled)
          {
            if (File.Exists(logFile))
            {
              try
              {
                // The copy overwrites any earlier StopWatchLog.old in the same directory. A
                // failing copy skips the delete, and the exception is only traced, so new lines
                // then append to the existing log.
                File.Copy(logFile, logFile.Replace(logFileName, "StopWatchLog.old"), true);
                File.Delete(logFile);
              }
              catch (Exception ex)
              {
                RealTimeTraceHelpers.DumpException(ex);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Master switch: WriteToFileEnabled and DisplayEnabled also require it.
    /// </summary>
    public bool Enabled
    {
      get
      {
        if (setup == null)
        {
          return false;
        }
        else
        {
          return setup.Enabled;
        }
      }
    }

    /// <inheritDoc/>
    public bool WriteToFileEnabled
    {
      get
      {
        if (setup == null)
        {
          return false;
        }
        else
        {
          return setup.Enabled && setup.WriteFileEnabled;
        }
      }
    }

    public bool DisplayEnabled
    {
      get
      {
        if (setup == null)
        {
          return false;
        }
        else
        {
          return setup.Enabled && setup.MessageBoxEnabled;
        }
      }
    }

    public string LogFile
    {
      get
      {
        return logFile;
      }
    }

    /// <summary>
    /// Capture a time to calculate time difference
    /// </summary>
    public DateTime CaptureTime(bool showMessage)
    {
      return (this.CaptureTime(showMessage, string.Empty));
    }

    /// <summary>
    /// Capture a time to calculate time difference
    /// </summary>
    public DateTime CaptureTime(bool showMessage, string infoString)
    {
      DateTime curTime = DateTime.Now;

      if (this.Enabled == true)
      {
        if (showMessage == true)
        {
          string messageString = string.Empty;
          if (!string.IsNullOrEmpty(infoString))
          {
            messageString = infoString + "\n\n";
          }

          messageString += "Current captured time: " + curTime.ToLongTimeString();

          MessageBox.Show(messageString, "StopWatchManager - Captured Time", MessageBoxButtons.OK, MessageBoxIcon.Information);
          // The time is read again after the modal box closes, so the returned value excludes the
          // time the box was open.
          curTime = DateTime.Now;
        }
      }

      return (curTime);
    }

    /// <summary>
    /// Display elapsed time about the overall process (based on the two given times)
    /// </summary>
    public void DisplayElapsedTime(DateTime capturedTime1, DateTime capturedTime2, string infoString)
    {
      // Requires both Enabled and MessageBoxEnabled in the setup.
      if (this.DisplayEnabled == true)
      {
        string messageString = string.Empty;
        if (!string.IsNullOrEmpty(infoString))
        {
          messageString = infoString + "\n\n";
        }
        messageString += this.GetTimeSpanString(capturedTime1, capturedTime2);

        MessageBox.Show(messageString, "StopWatchManager - Elapsed time", MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
    }

    /// <summary>
    /// Display elapsed time about the overall process (based on given time till DateTime.Now)
    /// </summary>
    public void DisplayElapsedTime(DateTime capturedTime, string infoString)
    {
      if (this.DisplayEnabled == true)
      {
        string messageString = string.Empty;
        if (!string.IsNullOrEmpty(infoString))
        {
          messageString = infoString + "\n\n";
        }
        messageString += this.GetTimeSpanString(capturedTime, System.DateTime.Now);

        MessageBox.Show(messageString, "StopWatchManager - Elapsed time", MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
    }

    public void WriteElapsedTimeToFile(DateTime capturedTime, string infoString)
    {
      // An empty or null infoString writes nothing.
      if (this.WriteToFileEnabled == true && !string.IsNullOrEmpty(infoString))
      {
        this.WriteElapsedTimeToFile(capturedTime, System.DateTime.Now, infoString);
      }
    }

    /// <summary>
    /// Write the fitting elapsed time to a logfile in the temp directory
    /// </summary>
    public void WriteElapsedTimeToFile(DateTime capturedTime1, DateTime capturedTime2, string infoString)
    {
      if (this.WriteToFileEnabled == true && !string.IsNullOrEmpty(infoString))
      {
        string logText;
        // The line starts with the time of writing, not with either captured time. Example:
        // "10:15:02: Load | 2 Seconds, 500 Milliseconds | (Time1: 10:15:00, Time2: 10:15:02)".
        // ToLongTimeString follows the current culture.
        logText = System.DateTime.Now.ToLongTimeString() + ": ";
        if (!string.IsNullOrEmpty(infoString))
        {
          logText = logText + infoString + " | ";
        }
        logText += string.Format(CultureInfo.InvariantCulture, "{0} | (Time1: {1}, Time2: {2})",
                                                               this.GetTimeSpanString(capturedTime1, capturedTime2), capturedTime1.ToLongTimeString(),
                                                               capturedTime2.ToLongTimeString());
        this.LogToFile(logText);
      }
    }

    /// <summary>
    /// Return a timespan about the overall process (based on given time till DateTime.Now)
    /// </summary>
    public TimeSpan GetTimeSpan(DateTime capturedTime)
    {
      return this.GetTimeSpan(capturedTime, System.DateTime.Now);
    }

    /// <summary>
    /// Return a timespan about the overall process (based on the two given times)
    /// </summary>
    public TimeSpan GetTimeSpan(DateTime time1, DateTime time2)
    {
      TimeSpan endTime = TimeSpan.Zero;

      if (this.Enabled == true)
      {
        // Gives the absolute difference, so argument order does not matter. Example: 12:00:05 and
        // 12:00:02 both give 3 seconds in either order.
        if (DateTime.Compare(time1, time2) > 0)
        {
          endTime = time1.Subtract(time2);
        }
        else
        {
          endTime = time2.Subtract(time1);
        }

        return endTime;
      }

      // Zero when the manager is disabled.
      return endTime;
    }

    /// <summary>
    /// Get a timespan in string format about the overall process (based on given time till DateTime.Now)
    /// </summary>
    public string GetTimeSpanString(DateTime capturedTime)
    {
      if (this.Enabled == true)
      {
        return this.GetTimeSpanString(capturedTime, System.DateTime.Now);
      }

      return string.Empty;
    }

    /// <summary>
    /// Get a timespan in string format about the overall process (based on the two given times)
    /// </summary>
    public string GetTimeSpanString(DateTime time1, DateTime time2)
    {
      if (this.Enabled == true)
      {
        TimeSpan endTime = this.GetTimeSpan(time1, time2);
        StringBuilder textBuilder = new StringBuilder();

        // Uses the component parts of the span, where Hours runs 0–23, so days do not appear.
        // Example: 1:02:00.250 gives "1 Hour, 2 Minutes, 250 Milliseconds".
        if (endTime.Hours > 0)
        {
          textBuilder.Append(endTime.Hours.ToString(CultureInfo.InvariantCulture));
          textBuilder.Append(" Hour");
          if (endTime.Hours > 1)
          {
            textBuilder.Append("s");
          }
          textBuilder.Append(", ");
        }

        if (endTime.Minutes > 0)
        {
          textBuilder.Append(endTime.Minutes.ToString(CultureInfo.InvariantCulture));
          textBuilder.Append(" Minute");
          if (endTime.Minutes > 1)
          {
            textBuilder.Append("s");
          }
          textBuilder.Append(", ");
        }

        if (endTime.Seconds > 0)
        {
          textBuilder.Append(endTime.Seconds.ToString(CultureInfo.InvariantCulture));
          textBuilder.Append(" Second");
          if (endTime.Seconds > 1)
          {
            textBuilder.Append("s");
          }

          // A comma follows the seconds only when milliseconds come after them.
          if (endTime.Milliseconds > 0)
          {
            textBuilder.Append(", ");
          }
        }

        if (endTime.Milliseconds > 0)
        {
          textBuilder.Append(endTime.Milliseconds.ToString(CultureInfo.InvariantCulture));
          textBuilder.Append(" Millisecond");
          if (endTime.Milliseconds > 1)
          {
            textBuilder.Append("s");
          }
        }

        // Reached when all four parts are zero, for example for two identical times.
        if (textBuilder.Length == 0)
        {
          textBuilder.Append("In the range of milliseconds!");
        }

        return textBuilder.ToString();
      }

      return string.Empty;
    }

    private void LogToFile(string logText)
    {
      // File.AppendText creates the file if it is missing. Each call opens and closes the file, so
      // no handle stays open between entries.
      using (StreamWriter sw = File.AppendText(logFile))
      {
        // Replaces the two-character text of a backslash followed by n with " | ". Real newline
        // characters are not touched.
        logText = logText.Replace("\\n", " | ");
        sw.WriteLine(logText);
        sw.Flush();
      }
    }
  }
}
