/*
 * The work item that runs one command-line job against the data layer and then closes the shell.
 * On run start it provides an action source host and waits for the first idle of the message loop.
 * There, OnFirstIdle checks the arguments from DataAccessHostLauncher.Job, builds a client context
 * through Mandant and dispatches to the job method. Format errors set exit code 2 and other
 * failures exit code 1. The job methods, spread over several files, share the service dependencies
 * and the helpers Faelle, Beschreibe and Anzeigen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Messages;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.DataAccessDependent.Interface;
using SortOrder = Torderel.Framework.Data.StatementManager.SortOrder;

namespace DataAccessHost
{
    /// <summary>
    /// The host's work item, started by the profile: once the shell runs, it does the job of the command line on the
    /// cases (TmVerwaltung) of a client's fiscal year through the data layer and prints what it found:
    /// <c>liste</c> reads them through a statement with a filter, through the cache and as a virtual list in portions,
    /// and picks them by a list of numbers in a temporary table; <c>sperren</c> takes the year for editing (an access
    /// permit), shows the lock screen with the access rights held and keeps the permit until that window is closed;
    /// when another program holds the year, it shows the conflict and opens the screen that ends the holder's
    /// connection; <c>buchen</c> posts in posting sessions: two users in one session, their processing marks, an
    /// aborted session that only a cleanup may enter.
    /// </summary>
    [WorkItem("DataAccessHost.DatenWorkItem")]
    public partial class DatenWorkItem : WorkItemBase
    {
        /// <summary>The jobs of the command line.</summary>
        private static readonly string[] Jobs = { "liste", "sperren", "buchen", "schreiben", "virtuell", "filtern", "versionen", "zwischenspeichern", "asynchron", "anweisungen", "fremdzugriff", "datenpfad", "freigeben", "migrieren" };

        /// <summary>
        /// Set through the service dependency attribute; Anzeigen uses it to create the screens it
        /// shows.
        /// </summary>
        [ServiceDependency]
        public IWorkItemManager WorkItemManager { get; set; }

        [ServiceDependency]
        public IDataAccessService DataAccess { get; set; }

        [ServiceDependency]
        public IExtendedSqlStatementService Statements { get; set; }

        /// <summary>
        /// The action source host is added to this work item's services under its ID before any job
        /// runs.
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            this.Services.Add<IActionSourceHost>(this.Services.Get<IActionManager>().AddNewActionSourceHost(this.ID, this));
            // The job does not run here but at the first idle of the message loop, once the shell
            // is up.
            Application.Idle += this.OnFirstIdle;
        }

        private void OnFirstIdle(object sender, EventArgs e)
        {
            // Idle fires repeatedly, so the handler is removed first to make the job run exactly
            // once.
            Application.Idle -= this.OnFirstIdle;
            IList<string> job = DataAccessHostLauncher.Job;
            try
            {
                // The job name must be followed by at least three values: consultant, client and
                // fiscal year. Fewer values or an unknown name throw FormatException, which the
                // handler below reports as a usage error.
                if (job.Count < 4 || !Jobs.Contains(job[0]))
                {
                    throw new FormatException(string.Join(" ", job));
                }

                // Arguments 1 to 3 become consultant, client and fiscal year begin; anything after
                // them belongs to the job.
                Context context = this.Mandant(job.Skip(1).Take(3).ToArray());
                switch (job[0])
                {
                    case "sperren":
                        this.Sperren(context);
                        break;
                    case "schreiben":
                        this.Schreiben(context);
                        break;
                    case "filtern":
                        this.Filtern(context, job.Skip(4).ToList());
                        break;
                    case "versionen":
                        this.Versionen(context);
                        break;
                    case "zwischenspeichern":
                        this.Zwischenspeichern(context);
                        break;
                    case "asynchron":
                        this.Asynchron(context);
                        break;
                    case "anweisungen":
                        this.Anweisungen(context);
                        break;
                    case "fremdzugriff":
                        this.Fremdzugriff(context);
                        break;
                    case "migrieren":
                        this.Migrieren(context);
                        break;
                    case "freigeben":
                        this.Freigeben(context);
                        break;
                    case "datenpfad":
                        this.Datenpfad(context);
                        break;
                    case "virtuell":
                        this.Virtuell(context);
                        break;
                    case "buchen":
                        // Every further argument is an area number. A value that is not an integer
                        // throws FormatException and ends in the usage message.
                        this.Buchen(context, job.Skip(4).Select(b => int.Parse(b, CultureInfo.InvariantCulture)).ToArray());
                        break;
                    default:
                        // Only "liste" reaches this branch, since the job name was checked against
                        // Jobs. An optional fifth argument such as "12.50", parsed in invariant
                        // culture, becomes the minimum amount; without it the minimum is 0.
                        this.Liste(context, job.Count > 4 ? decimal.Parse(job[4], CultureInfo.InvariantCulture) : 0m);
                        break;
                }
            }
            catch (FormatException ex)
            {
                // The message in brackets is the offending command line or the unknown-client text
                // from Mandant.
                Console.Error.WriteLine("Usage: DataAccessHost " + string.Join("|", Jobs) + " BERATER MANDANT WJ [MINDESTBETRAG | BEREICH...] ({0})", ex.Message);
                DataAccessHostLauncher.ExitCode = 2;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Failed: " + ex);
                DataAccessHostLauncher.ExitCode = 1;
            }

            // Reached after the job or after either handler, so the shell is closed on success and
            // on caught failures alike.
            this.CloseShell();
        }

        /// <summary>The context of the client (consultant, client number) and its fiscal year begin.</summary>
        private Context Mandant(string[] args)
        {
            // The job's values are set on a clone, not on the work item's own Context.
            var context = (Context)this.Context.Clone();
            context.Consult = int.Parse(args[0], CultureInfo.InvariantCulture);
            context.Client = int.Parse(args[1], CultureInfo.InvariantCulture);
            context.WjBegin = int.Parse(args[2], CultureInfo.InvariantCulture);
            context.MdtId = this.DataAccess.GetMdtId(context.DatabaseInfo, context.Consult, context.Client, 0);
            Console.WriteLine("Mandant {0}/{1}, WJ {2}: MdtId {3}", context.Consult, context.Client, context.WjBegin, context.MdtId);
            // An MdtId of 0 means the consultant and client pair was not found; it is reported as
            // a usage error with exit code 2.
            if (context.MdtId == 0)
            {
                throw new FormatException("Mandant " + context.Consult + "/" + context.Client + " unbekannt");
            }

            return context;
        }

        /// <summary>The current cases of the context's year (the data layer adds client, year and version) with an amount of at least the given one.</summary>
        private IExtendedSelectStatement Faelle(Context context, decimal mindestbetrag)
        {
            // Every call builds a new statement, so conditions a caller adds, like the IN list in
            // Liste, do not reach the other reads. Example: a minimum of 100 keeps the cases with
            // Betrag of 100 or more, ordered by LfdNr.
            IExtendedSelectStatement select = this.Statements.CreateCompleteExtendedSelectStatement(context.DatabaseInfo, "TmVerwaltung");
            select.Where.And.Compare(context.DatabaseInfo, "TmVerwaltung", "Betrag", mindestbetrag, CompareType.GreaterEqual);
            select.SortFields.Add(this.Statements.CreateExtendedField(context.DatabaseInfo, "TmVerwaltung", "LfdNr"), SortOrder.Ascending);
            return select;
        }

        private static string Beschreibe(ITmVerwaltung fall)
        {
            // Without a period text the month and year are joined, for example "3/" followed by
            // the year.
            return string.Format(CultureInfo.InvariantCulture, "LfdNr {0}: {1}, {2:0.00}, {3}", fall.LfdNr, fall.Dateiname, fall.Betrag, fall.ZeitraumText ?? fall.ZeitraumMonat + "/" + fall.ZeitraumJahr);
        }

        private void Liste(Context context, decimal mindestbetrag)
        {
            ITmVerwaltungList liste = this.DataAccess.Read<ITmVerwaltungList>(context, this.Faelle(context, mindestbetrag));
            Console.WriteLine("Liste (Betrag >= {0:0.00}): {1} Fälle", mindestbetrag, liste.Count);
            foreach (ITmVerwaltung fall in liste)
            {
                Console.WriteLine("  " + Beschreibe(fall));
            }

            // The caching session's lifetime is one minute; reading twice through the same source
            // shows the first and the repeated count.
            using (ISpecificSqlSmartSource<ITmVerwaltungList, ITmVerwaltung> quelle = this.Services.Get<ICachingService>()
                .NewSqlSmartSession<ITmVerwaltungList, ITmVerwaltung, TmVerwaltungSmart>(this.Faelle(context, mindestbetrag), TimeSpan.FromMinutes(1)))
            {
                int erstes = quelle.Read(context).Count;
                Console.WriteLine("Zwischenspeicher: {0} Fälle, erneut gelesen {1}", erstes, quelle.Read(context).Count);
            }

            // A portion size of 2 makes the virtual list fetch the cases two at a time.
            var parameter = new VirtualListParams { Statement = this.Faelle(context, mindestbetrag), CustomPortionSize = 2 };
            parameter.ListInfo.ListType = ListType.SmartList;
            using (IExtendedVirtualList<ITmVerwaltung> virtuell = this.Services.Get<ISpecialDataAccessService>()
                .CreateVirtualList<ITmVerwaltungList, ITmVerwaltung>(context, parameter, null))
            {
                Console.WriteLine("Virtuelle Liste in Portionen zu 2: {0} Fälle", virtuell.Count);
                // Walking from the last index down asks for the portions in reverse order.
                for (int i = virtuell.Count - 1; i >= 0; i--)
                {
                    Console.WriteLine("  [{0}] {1}", i, Beschreibe(virtuell[i]));
                }
            }

            // The numbers of the cases asked for, more than an IN list takes: they go to a temporary table.
            List<object> nummern = liste.Select(f => (object)f.LfdNr).Concat(Enumerable.Range(1000, 25).Cast<object>()).ToList();
            // A minimum of 0 here, so the IN list alone decides which cases are read. Example:
            // three cases read above plus the 25 numbers 1000 to 1024 give 28 numbers.
            IExtendedSelectStatement gewaehlt = this.Faelle(context, 0m);
            IExtendedInCondition inCondition = this.Statements.CreateExtendedInCondition(this.Statements.CreateExtendedField(context.DatabaseInfo, "TmVerwaltung", "LfdNr"), nummern);
            gewaehlt.Where.And.Add(inCondition);
            // The temporary tables are activated after the condition joins the statement and
            // before the read. The finally block disposes them even when the read throws.
            inCondition.ActivateTempTables(context, this.DataAccess);
            try
            {
                Console.WriteLine("Temporäre Tabelle mit {0} Nummern: {1} Fälle", nummern.Count, this.DataAccess.Read<ITmVerwaltungList>(context, gewaehlt).Count);
            }
            finally
            {
                inCondition.DisposeTempTables();
            }
        }

        private void Sperren(Context context)
        {
            var accessManager = this.Services.Get<IAccessManager>();
            try
            {
                // Refusal raises AccessPermitException, which leads to the conflict branch below.
                IAccessPermit permit = accessManager.AddNewAccessPermit(Zugriffsrechte.Bearbeiten, context, this);
                Console.WriteLine("Zugriffsrecht {0}: Verbindung {1}, Recht {2}", Zugriffsrechte.Bearbeiten, permit.ConnectionId, permit.AccessPermitId);
                foreach (IAccessRightInfo recht in accessManager.GetCurrentAccessRightInfos(context.DatabaseInfo).Value)
                {
                    Console.WriteLine("  gesperrt: {0} ({1}, Zugriff {2}, abgelehnt {3}) von {4} an {5}", recht.LockObject, recht.StringKey, recht.Access, recht.Reject, recht.UserName, recht.ComputerName);
                }

                // Anzeigen returns only once the lock screen is closed, so the permit is held all
                // that time. It is disposed afterwards and the remaining locks are counted.
                this.Anzeigen(context, "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Workflow.DisplayAccessLocksWorkItem");
                permit.Dispose();
                Console.WriteLine("Zugriffsrecht freigegeben, gesperrt: {0}", accessManager.GetCurrentAccessRightInfos(context.DatabaseInfo).Value.Count);
            }
            catch (AccessPermitException ex)
            {
                Console.WriteLine("Zugriffsrecht verweigert: {0}", ex.MessageObject == null ? ex.Message : ex.MessageObject.TextWithReplacedParameters);
                // Opens the screen that ends the holder's connection.
                this.Anzeigen(context, "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Workflow.UnlockAccessLocksWorkItem");
            }
        }

        /// <summary>Shows a screen of the data-access-dependent components (a modal window: returns when it was closed).</summary>
        private void Anzeigen(Context context, string workItem)
        {
            // The screen runs in the job's client context, not in the work item's own.
            var screen = (WorkItemBase)this.WorkItemManager.GetWorkItem(this, workItem);
            screen.Context = context;
            screen.Run();
        }

        private void Buchen(Context context, int[] bereiche)
        {
            var manager = this.Services.Get<IBuchenSessionManager>();
            // The description is set on the context before any session is taken from it.
            context.TransactionDescription = "Buchen";
            // Both sessions come from the same context; their versions and IsNewSession flags show
            // how the second relates to the first.
            using (IBuchenSession anna = manager.GetBuchenSession(context))
            using (IBuchenSession bert = manager.GetBuchenSession(context))
            {
                Console.WriteLine("Buchungssitzung: Version {0} (neu {1}), zweiter Benutzer Version {2} (neu {3})", anna.InsVersion, anna.IsNewSession, bert.InsVersion, bert.IsNewSession);
                foreach (int bereich in bereiche)
                {
                    Console.WriteLine("  Bereich {0}: Vkz {1} (Version {2}), zweiter Benutzer Vkz {3}", bereich, anna.GetVkz(bereich), anna.GetVkzInsVersion(bereich), bert.GetVkz(bereich));
                }

                // The first user commits and the second only closes, then both are disposed.
                anna.Commit();
                bert.Close();
                Console.WriteLine("Beendet: letzter {0}, Version {1}", bert.IsLastInSession, bert.DelVersion);
            }

            Console.WriteLine("Abgebrochen: {0}", manager.IsSessionCrashed(context).Value);
            // A null session from the manager is printed as refused.
            Console.WriteLine("Neue Sitzung: {0}", manager.GetBuchenSession(context) == null ? "verweigert" : "erhalten");
            // The second argument true asks for the cleanup session. FirstOrDefault gives area 0
            // when no areas were passed.
            using (IBuchenSession bereinigung = manager.GetBuchenSession(context, true))
            {
                Console.WriteLine("Bereinigung: Version {0}, Vkz {1}", bereinigung.InsVersion, bereinigung.GetVkz(bereiche.FirstOrDefault()));
                bereinigung.Commit();
            }

            Console.WriteLine("Abgebrochen: {0}", manager.IsSessionCrashed(context).Value);
            // After the cleanup is committed, a normal session is requested again.
            using (IBuchenSession neu = manager.GetBuchenSession(context))
            {
                Console.WriteLine("Neue Sitzung: Version {0} (neu {1}), Vkz {2}", neu.InsVersion, neu.IsNewSession, neu.GetVkz(bereiche.FirstOrDefault()));
                neu.Commit();
                Console.WriteLine("Übernommen: letzter {0}, Version {1}", neu.IsLastInSession, neu.DelVersion);
            }
        }

        private void CloseShell()
        {
            // The as cast yields null if the workspace under that name is not an IShellWorkspace.
            var shellWorkspace = this.Workspaces["Torderel.Irw.ShellWorkspace"] as IShellWorkspace;
            this.Services.Get<IPresentationManager>().CloseShell(shellWorkspace);
        }
    }
}
