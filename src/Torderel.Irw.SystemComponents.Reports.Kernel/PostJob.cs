namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
  using System;
  using System.Collections.Generic;
  using System.Threading;
  using System.Windows.Forms;

  /// <nodocumentation/>
  public class PostJob : IDisposable
  {
    /// <typeparam name="T">nur für compilertypsicherheit.</typeparam>
    /// <nodocumentation/>
    public delegate void DelegateParam<T>(T param1);

    /// <typeparam name="T1">nur für compilertypsicherheit.</typeparam>
    /// <typeparam name="T2">nur für compilertypsicherheit.</typeparam>
    /// <nodocumentation/>
    public delegate void Delegate2Param<T1, T2>(T1 param1, T2 param2);

    /// <nodocumentation/>
    public delegate void DelegateNoParam();

    #region Constructor
    #endregion

    #region Methods
    /// <summary>
    /// Kept sorted by descending priority, then by arrival order; all access goes through a lock on
    /// this list.
    /// </summary>
    private List<JobDescriptor> m_Jobs = new List<JobDescriptor>();

    private int m_Current = 0;

    private readonly SynchronizationContext m_Context = SynchronizationContext.Current;

    #region Öffentlich
    /// <param name="funktion">param can be DelegateParam or DelegateParam[]</param>
    /// <param name="prio">the higher, the earlier</param>
    /// <param name="param">parameterlist</param>
    /// <param name="distinct">true, wenn dieser Job mit diesem Delegaten nur einmal in der Liste sein soll</param>
    /// <nodocumentation/>
    public void Add(Delegate funktion, int prio, bool distinct, params object[] param)
    {
      // ohne try, weil es sonst den ganzen Thread zerschiesst.
      lock (m_Jobs)
      {
        // The running number records arrival order and keeps equal-priority jobs first-in,
        // first-out.
        var job = new JobDescriptor(funktion, m_Current++, prio, param);

        var pos = 0;
        var replaced = false;
        // A distinct job replaces an earlier queued job with the same delegate and priority in
        // place, keeping that job's position but taking the new parameters and arrival number.
        if (distinct)
        {
          // wo ist dieser Job schon eingeschoben
          if ((pos = m_Jobs.IndexOf(job)) >= 0)
          {
            // usch, da hat ein Delegat den selben Quehltext, aber hätte auch immer schon einmal gewaltet
            m_Jobs[pos] = job;

            replaced = true;
          }
        }

        if (!replaced)
        {
          // sortierung bestimmen, noch keine Job gefunden
          m_Jobs.Add(job);
          // Priority 5 runs before 0; among equal priorities the lower arrival number runs first.
          m_Jobs.Sort((j1, j2) =>
                          {
                            var v = j2.m_Prio - j1.m_Prio;
                            if (v == 0)
                            {
                              // numer bestimmt den Anmeldungszeitpunkt
                              v = j1.m_Number - j2.m_Number;
                            }

                            return v;
                          });
        }

        // Idle-Handler registrieren, wenn es den noch nicht gibt.
        if (m_Context != null && SynchronizationContext.Current != m_Context)
        {
          m_Context.Post(s =>
                           {
                             Application.Idle -= new EventHandler(this.Application_Idle);
                             Application.Idle += new EventHandler(this.Application_Idle);
                           }, null);
        }
        else
        {
          Application.Idle -= new EventHandler(this.Application_Idle);
          Application.Idle += new EventHandler(this.Application_Idle);
        }
      }
    }

    public void Add(Delegate funktion, bool distinct)
    {
      this.Add(funktion, 0, distinct, null);
    }

    public void Add(Delegate funktion, int prio)
    {
      this.Add(funktion, prio, false, null);
    }

    /// <param name="funktion">param can be DelegateParam or DelegateParam[]</param>
    /// <nodocumentation/>
    public void Add(Delegate funktion)
    {
      this.Add(funktion, false);
    }

    /// <summary>
    /// Dequeues before invoking, so a throwing job is not retried and a job queued from inside the
    /// running job is kept.
    /// </summary>
    private void DoNextJob()
    {
      if (m_Jobs.Count > 0)
      {
        JobDescriptor jd = m_Jobs[0];
        m_Jobs.RemoveAt(0);
        jd.Invoke();
      }
    }

    public void RemoveAllJobs()
    {
      lock (m_Jobs)
      {
        Application.Idle -= new EventHandler(this.Application_Idle);
        m_Jobs.RemoveAll(j => true);
      }
    }

    #endregion

    #region Nicht öffentlich
    /// <summary>
    /// Runs at most one job per idle event, so the UI stays responsive between jobs; once the queue
    /// is empty it unsubscribes until the next Add.
    /// </summary>
    private void Application_Idle(object sender, EventArgs e)
    {
      try
      {
        lock (m_Jobs)
        {
          if (m_Jobs.Count > 0)
          {
            this.DoNextJob();
          }
          else
          {
            Application.Idle -= new EventHandler(this.Application_Idle);
          }
        }
      }
      catch (Exception ex)
      {
        Helper.TraceError(ReportsOPCodes.Common, ex);
      }
    }

    internal class JobDescriptor : IDisposable
    {
      internal Delegate m_Funktion = null;

      internal object[] m_Param = null;

      internal int m_Prio = 0;

      internal int m_Number = 0;

      internal JobDescriptor(Delegate funktion, int number, int prio, object[] param)
      {
        m_Funktion = funktion;
        m_Param = param;
        m_Prio = prio;
        m_Number = number;
      }

      /// <summary>
      /// Equality is delegate plus priority only, which is what makes distinct replacement ignore
      /// parameters.
      /// </summary>
      public override bool Equals(object o)
      {
        var jd = o as JobDescriptor;

        return jd.m_Funktion == m_Funktion && jd.m_Prio == m_Prio;
      }

      public override int GetHashCode()
      {
        return base.GetHashCode();
      }

      public override string ToString()
      {
        return base.ToString() + " " + m_Funktion + " " + m_Param;
      }

      /// <nodocumentation/>
      public void Invoke()
      {
        m_Funktion.DynamicInvoke(m_Param);
      }

      /// <nodocumentation/>
      public void Dispose()
      {
        m_Funktion = null;
        m_Param = null;
      }
    }
    #endregion

    #region IDisposable Members

    public void Dispose()
    {
      // ohne try, weil es sonst den ganzen Thread zerschiesst.
      lock (m_Jobs)
      {
        Application.Idle -= new EventHandler(this.Application_Idle);
        m_Jobs.RemoveAll(j => true);
      }
    }

    #endregion

    #region Static   

    /// <param name="d">the method to invoke.</param>
    /// <nodocumentation/>
    public static void InvokeRequire(Control c, System.Windows.Forms.MethodInvoker d)
    {
      // A null control means the method is not run at all; otherwise it runs on the control's UI
      // thread, blocking the caller until done.
      if (c != null)
      {
        if (c.InvokeRequired)
        {
          c.Invoke(d);
        }
        else
        {
          d.Invoke();
        }
      }
    }

    #endregion
    #endregion
  }
}
