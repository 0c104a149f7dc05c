using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using Torderel.Framework.ActionModel;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.EventModel;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.Security;
using Torderel.Framework.Security.DataObjectLocking;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.AppFrame.InternalShares;
using Torderel.Framework;
using Torderel.Framework.ServiceModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Diese Klasse realisiert den UseCaseLockingManager.
    /// </summary>
    [ObfuscationAttribute(Feature = "controlflow", Exclude = false, ApplyToMembers = true)]
    [Service(typeof(IUseCaseLockingManager), AddOnDemand = true)]
    public class UseCaseLockingManager : ServiceBase, IUseCaseLockingManager, IUseCaseLockingManagerBase
    {
        #region constants


        /// <summary>
        /// Marker value for a MessageId in setup and on conditions. ApplySetup copies a MessageId
        /// onto a condition only when it differs from this token. The Build…Exception methods treat
        /// a MessageId equal to it as "use the generic message of this lock kind" and look up a
        /// fixed message id instead.
        /// </summary>
        private const string  DefaultMessageIdToken = "Default";
        #endregion

        #region constructors
        /// <summary>
        /// Erzeugt eine Instanz von UseCaseLockingManager.
        /// </summary>
        /// <param name="konfigurationsManager">Der Konfigurationsmanager.</param>
        /// <param name="messageManager">Der Meldungsmanager.</param>
        /// <param name="configurationManager">konfigurationsverwaltung</param>
        /// <param name="environmentService">Die SpezifischeUmgebung</param>
        /// <param name="keyIdentifierManager"></param>
        /// <param name="workItem">The work item.</param>
        [InjectionConstructor]
        public UseCaseLockingManager([ServiceDependency] IKonfigurationsManager konfigurationsManager, 
                                     [ServiceDependency] IMessageManager messageManager,
                                     [ServiceDependency] IConfigurationManager configurationManager,
                                     [ServiceDependency] ISpecificEnvironmentService environmentService, 
                                     [ServiceDependency] IKeyIdentifierManager keyIdentifierManager,
                                     [ServiceDependency] WorkItem workItem)
        {
            // The explicit cast requires the injected manager to also implement
            // IKonfigurationsManagerInternal; any other implementation makes construction fail
            // with an InvalidCastException. The internal interface supplies GetIAMId and
            // ExcludedActions, which the IAM and derivat checks use.
            this.konfigurationsManager = (IKonfigurationsManagerInternal)konfigurationsManager;
            this.messageManager = messageManager;
            this.configurationManager = configurationManager;
            this.environmentService = environmentService;
            this.keyIdentifierManager = keyIdentifierManager;
            this.workItem = workItem;
            // The principal is captured once, at construction, from the creating thread; if that
            // principal is not a TorderelPrincipal the field holds null.
            this.torderelPrincipal = Thread.CurrentPrincipal as TorderelPrincipal;
        }

        #endregion

        #region properties and fields

        /// <summary>
        /// verwaltet derivatbezogene Sperren
        /// </summary>
        private readonly Dictionary<int, DerivatLock> derivatLocks = new Dictionary<int, DerivatLock>();
        /// <summary>
        /// verwaltet verfügbarkeitsabhängige Sperren
        /// </summary>
        private readonly Dictionary<int, AvailableLock> availableLocks = new Dictionary<int, AvailableLock>();
        /// <summary>
        /// verwaltet ablaufabhängige Sperren
        /// </summary>
        private readonly List<WorkItemBase> runningWorkItems = new List<WorkItemBase>();
        /// <summary>
        /// Work item locks per action key identifier, each with its conditions and cached
        /// ActiveConditionKey; evaluated against runningWorkItems and, for context-property
        /// conditions, against contextObjects.
        /// </summary>
        private readonly Dictionary<int, WorkItemLock> workItemLocks = new Dictionary<int, WorkItemLock>();
        /// <summary>
        /// Used as a set of work item key identifiers that appear in at least one work item
        /// condition; the values stay null. ResetRelevantWorkItemLocks returns at once for a work
        /// item key not in here, so starting or disposing unrelated work items costs no scan.
        /// </summary>
        private readonly Dictionary<int, object> workItemLockConditions = new Dictionary<int, object>();
        /// <summary>
        /// verwaltet kontextabhängige Sperren
        /// </summary>
        private readonly Dictionary<int, ContextLock> contextLocks = new Dictionary<int, ContextLock>();
        /// <summary>
        /// Named context objects registered through RegisterContextObject; shared by context locks
        /// (looked up by ContextObjectKey) and by work item conditions (looked up by
        /// ContextObjectName). A later registration under the same name replaces the earlier
        /// object.
        /// </summary>
        private readonly Dictionary<string, object> contextObjects = new Dictionary<string, object>();
        /// <summary>
        /// Der aktuelle Derivatstring
        /// </summary>
        private string currentDerivat = string.Empty;
        private readonly Torderel.Framework.Messages.IMessageManager messageManager;
        private readonly IConfigurationManager configurationManager;
        /// <summary>
        /// Provides GetIAMId for the IAM check and ExcludedActions, which GetDerivatLock treats as
        /// locked before any derivat condition is consulted.
        /// </summary>
        private readonly IKonfigurationsManagerInternal konfigurationsManager;
        private readonly ISpecificEnvironmentService environmentService;
        private readonly TorderelPrincipal torderelPrincipal;
        private readonly IKeyIdentifierManager keyIdentifierManager;

        /// <summary>
        /// Static, so a Verify call on any instance of this class in the process blocks a
        /// concurrent call on another instance. Monitor locks are reentrant, so nested calls such
        /// as CurrentDerivat calling ResetAllDerivatLocks do not deadlock.
        /// </summary>
        private static readonly object LockObject = new object();
        /// <summary>
        /// Reused across IAM checks and refreshed with the current consultant and client on each
        /// GetIamLock call before any role query, so it never carries values from a previous
        /// context into a check.
        /// </summary>
        private ConsultantClientDescriptor globalDescriptor;
        /// <summary>
        /// Set after the first non-null Setup has been applied; later assignments to Setup are
        /// ignored, while OnComponentContextAdded still adds conditions through ApplySetup
        /// directly.
        /// </summary>
        private bool setupLoaded;
        private IExtendedSecurityManager extendedSecurityManagerFld;
        private readonly WorkItem workItem;

        /// <summary>
        /// Fallback lock statuses from the first Setup. ApplySetup substitutes them for conditions
        /// whose own LockStatus is LockStatus.Default, and iamDefaultLockStatus is the only status
        /// source for IAM locks in SetIamLockActionStatus.
        /// </summary>
        private LockStatus derivatDefaultLockStatus;
        private LockStatus availableDefaultLockStatus;
        private LockStatus workItemDefaultLockStatus;
        private LockStatus contextDefaultLockStatus;
        private LockStatus iamDefaultLockStatus;

        /// <summary>
        /// Descriptor instances for the IAM role checks, created on first use and then updated in
        /// place through SetNewContext; because they are shared mutable state, GetIamLock runs only
        /// inside LockObject.
        /// </summary>
        private ConsultantDescriptor consultDescriptor;
        private ConsultantClientDescriptor contextDescriptor;
        private ContextKostDescriptor contextKostDescriptor;
        private ContextWjBeginDescriptor contextWjBeginDescriptor;
        /// <summary>
        /// These fields cache the last ConsultClientSystem rights result together with the
        /// consultant, client, cost system and action id it was computed for.
        /// </summary>
        private string lastContextKostActionId;
        private int lastContextKostClient;
        private int lastContextKostConsult;
        private bool lastContextKostResult;
        private int lastContextKostSystem;

        /// <summary>
        /// Resolved lazily from the injected work item's services and then kept. While the work
        /// item is null or terminated the field stays null and the lookup is retried on the next
        /// access, so IAM checks running in that state reach IsInRole with a null manager and fail
        /// inside GetIamLock's try block.
        /// </summary>
        private IExtendedSecurityManager ExtendedSecurityManager
        {
            get
            {
                if (this.extendedSecurityManagerFld == null && this.workItem != null && this.workItem.Status != WorkItemStatus.Terminated)
                {
                    this.extendedSecurityManagerFld = this.workItem.Services.Get<IExtendedSecurityManager>();
                }
                return this.extendedSecurityManagerFld;
            }
        }
        #endregion

        #region setup

        /// <summary>
        /// Setzen des FunctionResolver-Setups
        /// </summary>
        [ConfigurationDependency(typeof(UseCaseLockingManagerSetup), NotPresentBehavior = NotPresentBehavior.Warn)]
        public UseCaseLockingManagerSetup Setup
        {
            // Applies only the first non-null setup; a null value or any later value is ignored,
            // so default lock statuses cannot change after startup through this property.
            set
            {
                // nur beim ersten Setup laden
                if (this.setupLoaded || value == null)
                {
                    return;
                }
                // The defaults are copied before ApplySetup runs because ApplySetup reads them
                // whenever a condition's LockStatus is LockStatus.Default.
                this.derivatDefaultLockStatus = value.DerivatDefaultLockStatus;
                this.availableDefaultLockStatus = value.AvailableDefaultLockStatus;
                this.workItemDefaultLockStatus = value.WorkItemDefaultLockStatus;
                this.contextDefaultLockStatus = value.ContextDefaultLockStatus;
                this.iamDefaultLockStatus = value.IamDefaultLockStatus;
                this.ApplySetup(value);
                this.setupLoaded = true;
            }
        }

        /// <summary>
        /// Turns each setup XML entry into a condition object and registers it through the
        /// Add…Condition methods, one section per lock kind. Conditions are added to whatever is
        /// already registered, so a setup that repeats an action key and condition key pair makes
        /// the matching Add method throw an IrwException and stops the rest of this setup from
        /// being applied.
        /// </summary>
        private void ApplySetup(UseCaseLockingManagerSetup setupToApply)
        {
            if (setupToApply == null)
            {
                return;
            }
            // DerivatLock einlesen
            foreach (DerivatLockConditionSetupXml conditionSetupXml in setupToApply.DerivatLockConditionsSetup)
            {
                // A LockStatus of Default in the XML is replaced by derivatDefaultLockStatus; any
                // other value is kept as configured.
                DerivatLockCondition condition = new DerivatLockCondition(conditionSetupXml.Key, 
                                                                          conditionSetupXml.ActionKey, 
                                                                          conditionSetupXml.Derivat, 
                                                                          conditionSetupXml.CompareOperator, 
                                                                          this.keyIdentifierManager)
                {
                    LockStatus = (conditionSetupXml.LockStatus != LockStatus.Default) ? conditionSetupXml.LockStatus : this.derivatDefaultLockStatus
                };
                // A MessageId equal to the token is not copied, leaving the condition's own
                // MessageId in place; BuildDerivatLockException later compares against the same
                // token to choose its message.
                if (conditionSetupXml.MessageId != UseCaseLockingManager.DefaultMessageIdToken)
                {
                    condition.MessageId = conditionSetupXml.MessageId;
                }
                // Registers the condition under its action key identifier; a second condition with
                // the same condition key for the same action throws from inside
                // AddDerivatLockCondition.
                this.AddDerivatLockCondition(condition);
            }
            // AvailableLock einlesen
            foreach (AvailableLockConditionSetupXml conditionSetupXml in setupToApply.AvailableLockConditionsSetup)
            {
                // The Derivate list is copied onto the condition; UpdateAvailableLock later skips
                // the condition when IsDerivatRelevant rejects that list for the current derivat.
                AvailableLockCondition condition = new AvailableLockCondition(conditionSetupXml.Key, 
                                                                          conditionSetupXml.ActionKey, 
                                                                          conditionSetupXml.ComponentId, 
                                                                          conditionSetupXml.CompareOperator, 
                                                                          conditionSetupXml.ComponentVersion, 
                                                                          this.keyIdentifierManager)
                {
                    LockStatus = conditionSetupXml.LockStatus != LockStatus.Default ? conditionSetupXml.LockStatus : this.availableDefaultLockStatus,
                    Derivate = conditionSetupXml.Derivate
                };
                if (conditionSetupXml.MessageId != UseCaseLockingManager.DefaultMessageIdToken)
                {
                    condition.MessageId = conditionSetupXml.MessageId;
                }
                this.AddAvailableLockCondition(condition);
            }
            // WorkItemLock einlesen
            foreach (WorkItemLockConditionSetupXml conditionSetupXml in setupToApply.WorkItemLockConditionsSetup)
            {
                // TopLevel is converted with Convert.ToBoolean using the invariant culture; it
                // decides whether GetRunningWorkItem matches a top-level or a nested running work
                // item for this condition.
                WorkItemLockCondition condition =
                        new WorkItemLockCondition(conditionSetupXml.Key, conditionSetupXml.ActionKey,
                                                  conditionSetupXml.WorkItemKey, Convert.ToBoolean(conditionSetupXml.TopLevel, CultureInfo.InvariantCulture),
                                                  this.keyIdentifierManager)
                        {
                            Derivate = conditionSetupXml.Derivate
                        };
                // The optional work item action key is resolved to an identifier only when
                // present; an identifier of 0 is what UpdateWorkItemLock reads as "match by work
                // item key alone".
                if (!string.IsNullOrEmpty(conditionSetupXml.WorkItemActionKey))
                {
                    condition.WorkItemActionKeyIdentifier = this.GetActionKeyIdentifier(conditionSetupXml.WorkItemActionKey);
                }
                // Unlike the other sections, LockStatus is set after construction, but the rule is
                // the same: Default falls back to workItemDefaultLockStatus.
                condition.LockStatus = (conditionSetupXml.LockStatus != LockStatus.Default) ? conditionSetupXml.LockStatus : this.workItemDefaultLockStatus;
                if (conditionSetupXml.MessageId != UseCaseLockingManager.DefaultMessageIdToken)
                {
                    condition.MessageId = conditionSetupXml.MessageId;
                }
                // ContextObjectEquals has the form name;properties. For example "MainContext;A|B"
                // sets ContextObjectName to "MainContext" and ContextObjectPropertyEquals to
                // "A|B", which VerifyWorkItemLockContextPropertyEquals later splits on '|'.
                if (!string.IsNullOrEmpty(conditionSetupXml.ContextObjectEquals))
                {
                    string[] conditions = conditionSetupXml.ContextObjectEquals.Split(';');
                    // Only a value with exactly one ';' is used; a string with no separator or
                    // with two or more separators leaves both properties unset, without a warning,
                    // and the condition then falls back to matching running work items by key.
                    if (conditions.Length == 2)
                    {
                        condition.ContextObjectName = conditions[0];
                        condition.ContextObjectPropertyEquals = conditions[1];
                    }
                }
                this.AddWorkItemLockCondition(condition);
            }
            // ContextLocks einlesen
            foreach (ContextLockConditionSetupXml conditionSetupXml in setupToApply.ContextLockConditionsSetup)
            {
                // Context conditions compare one property of a registered context object, found by
                // ContextObjectKey, against PropertyValue using CompareOperator; Default
                // LockStatus falls back to contextDefaultLockStatus.
                ContextLockCondition condition = new ContextLockCondition(conditionSetupXml.Key,
                                                                          conditionSetupXml.ActionKey,
                                                                          conditionSetupXml.ContextObjectKey,
                                                                          conditionSetupXml.PropertyName,
                                                                          conditionSetupXml.PropertyValue,
                                                                          conditionSetupXml.CompareOperator,
                                                                          this.keyIdentifierManager)
                {
                    LockStatus = ((conditionSetupXml.LockStatus != LockStatus.Default) ? conditionSetupXml.LockStatus : this.contextDefaultLockStatus),
                    Derivate = conditionSetupXml.Derivate
                };
                if (conditionSetupXml.MessageId != UseCaseLockingManager.DefaultMessageIdToken)
                {
                    condition.MessageId = conditionSetupXml.MessageId;
                }
                this.AddContextLockCondition(condition);
            }

        }
        #endregion

        #region KeyIdentifier
        /// <summary>
        /// Maps a textual key to the integer identifier used as dictionary key throughout this
        /// class. The Unspecific, Action and WorkItem identifier types are looked up separately, so
        /// equal strings of different types may map to different identifiers.
        /// </summary>
        private int GetActionKeyIdentifier(string actionKey)
        {
            return this.keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Action, actionKey);
        }

        private int GetWorkItemKeyIdentifier(string workItemKey)
        {
            return this.keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.WorkItem, workItemKey);
        }

        private int GetConditionKeyIdentifier(string conditionKey)
        {
            return this.keyIdentifierManager.GetKeyIdentifier(KeyIdentifierType.Unspecific, conditionKey);
        }

        /// <summary>
        /// Turns an ActiveConditionKey or condition key back into text for diagnostics and
        /// exception texts: -1 (undiscovered) becomes an empty string, 0 (evaluated, no lock)
        /// becomes "NoLock", and any other value is resolved through the key identifier manager.
        /// </summary>
        private string GetConditionKeyFromIdentifier(int conditionIdentifier)
        {
            if (conditionIdentifier == -1)
            {
                return string.Empty;
            }
            if (conditionIdentifier == 0)
            {
                return "NoLock";
            }
            return this.keyIdentifierManager.GetKeyFromIdentifier(KeyIdentifierType.Unspecific, conditionIdentifier);
        }
        #endregion

        #region IUseCaseLockingManager Members

        #region general

        /// <summary>
        /// prüft, ob der zu dem Aktionsschlüssel gehörende Vorgangsantrag einer bzw. mehrerer Sperrbedingungen entspricht
        /// </summary>
        /// <param name="actionKey">Der Aktionsschlüssel.</param>
        /// <param name="context">The context of the lock verification request.</param>
        public void VerifyLockWithException(string actionKey, Context context)
        {
            // Runs the five checks in order: derivat, availability, IAM, context, work item. The
            // first one that finds a lock throws its own exception type, so later checks are not
            // evaluated. The IAM step also rejects a null context with a guard exception.
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            this.VerifyDerivatLockWithException(actionKey);
            this.VerifyAvailableLockWithException(actionKey);
            this.VerifyIAMLockWithException(actionKey, context);
            this.VerifyContextLockWithException(actionKey);
            this.VerifyWorkItemLockWithException(actionKey);
        }

        /// <summary>
        /// Prüft, ob eine Sperrbedingung gegeben ist.
        /// </summary>
        /// <param name="actionKey">Der Schlüssel der geforderten Aktion.</param>
        /// <param name="context">The context to check for usage.</param>
        /// <param name="ignoreContextLocks">Sperren auf Geschäftsobjektebene werden ignoriert.</param>
        /// <param name="ignoreWorkItemLocks">Sperren von Vorgänge werden ignoriert.</param>
        /// <returns>True wenn eine Sperrbedingung zutrifft; ansonsten False.</returns>
        public bool VerifyLock(string actionKey, Context context, bool ignoreContextLocks, bool ignoreWorkItemLocks)
        {
            //Sperren System
            if (this.VerifyDerivatLock(actionKey))
            {
                return true;
            }
            // The order matters for cost and for caching: system-level locks (derivat,
            // availability, IAM) are checked before business-object and work item locks, and the
            // method returns at the first true, so later kinds keep their cached
            // ActiveConditionKey untouched.
            if (this.VerifyAvailableLock(actionKey))
            {
                return true;
            }
            if (this.VerifyIAMLock(actionKey, context))
            {
                return true;
            }
            //Sperren Geschäftsobjekte
            if (!ignoreContextLocks && this.VerifyContextLock(actionKey))
            {
                return true;
            }
            //Sperren Vorgänge
            if (!ignoreWorkItemLocks && this.VerifyWorkItemLock(actionKey))
            {
                return true;
            }
            // Wenn nix zutrifft, muss es erlaubt sein	
            return false;
        }

        /// <summary>
        /// Prüft, ob eine Sperrbedingung gegeben ist.
        /// </summary>
        /// <param name="actionKey">Der Schlüssel der geforderten Aktion.</param>
        /// <param name="context">The context to check for usage.</param>
        /// <returns>True wenn eine Sperrbedingung zutrifft; ansonsten False.</returns>
        public bool VerifyLock(string actionKey, Context context)
        {
            // This overload validates actionKey; the four-argument overload relies on the
            // individual Verify… methods to do so, and on VerifyIAMLock to reject a null context.
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            return this.VerifyLock(actionKey, context, false, false);
        }

        #endregion


        #region general with performance
        /// <summary>
        /// prüft, ob der zu dem Aktionsschlüssel gehörende Zustand einer bzw. mehrer Sperrbedingungen entspricht
        /// über einen Referenzparameter wird eine Performanceerhöhung erreicht
        /// </summary>
        /// <param name="actionKey"></param>
        /// <param name="context">The context to check for usage.</param>
        /// <param name="actionStatus"></param>
        /// <returns></returns>
        public bool VerfiyLock(string actionKey, Context context, CommandStatusQueryResult actionStatus)
        {
            // Both the key and actionStatus are validated here; the five-argument overload passes
            // actionStatus down so each lock kind can set visibility and executability for the
            // lock it finds.
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            Guard.ArgumentNotNull(actionStatus, "actionStatus");
            return this.VerfiyLock(actionKey, context, actionStatus, false, false);
        }


        /// <summary>
        /// prüft, ob der zu dem Aktionsschlüssel gehörende Zustand einer bzw. mehrer Sperrbedingungen entspricht
        /// über einen Referenzparameter wird eine Performanceerhöhung erreicht
        /// </summary>
        /// <param name="actionKey">Der Schlüssel der geforderten Aktion.</param>
        /// <param name="context">The context to check for usage.</param>
        /// <param name="actionStatus">Die Statusmeldung.</param>
        /// <param name="ignoreContextLocks">Sperren auf Geschäftsobjektebene werden ignoriert.</param>
        /// <param name="ignoreWorkItemLocks">Sperren von Vorgänge werden ignoriert.</param>
        /// <returns></returns>
        public bool VerfiyLock(string actionKey, Context context, CommandStatusQueryResult actionStatus, bool ignoreContextLocks, bool ignoreWorkItemLocks)
        {
            //Sperren System  
            if (this.VerifyDerivatLock(actionKey, actionStatus))
            {
                // Each sub-check with a status argument writes actionStatus itself: on a lock it
                // maps the matching condition's LockStatus, otherwise it resets actionStatus to
                // the default executable state before the next kind is tried.
                return true;
            }
            if (this.VerifyAvailableLock(actionKey, actionStatus))
            {
                return true;
            }
            if (this.VerifyIAMLock(actionKey, context, actionStatus))
            {
                return true;
            }
            //Sperren Geschäftsobjekte
            if (!ignoreContextLocks && this.VerifyContextLock(actionKey, actionStatus))
            {
                return true;
            }
            //Sperren Vorgänge
            if (!ignoreWorkItemLocks && this.VerifyWorkItemLock(actionKey, actionStatus))
            {
                return true;
            }
            // Wenn nix zutrifft, muss es erlaubt sein	
            SetDefaultActionStatus(actionStatus);
            // Reaching this point means no kind found a lock, so actionStatus has been reset to
            // visible, executable, not locked and not denied.
            return false;
        }


        /// <summary>
        /// The "not locked" status: visible and executable, with AccessDenied and Locked cleared.
        /// It is written on every negative outcome, so a status object reused across calls does not
        /// keep values from a previous locked result.
        /// </summary>
        private static void SetDefaultActionStatus(CommandStatusQueryResult statusResult)
        {
            statusResult.AccessDenied = false;
            statusResult.Executable = true;
            statusResult.Visible = true;
            statusResult.Locked = false;
        }

        #endregion

        #region derivat locks

        /// <summary>
        /// Prüft, ob eine vorgegebenes Derivat anhand des gesetztens aktuellen Derivats
        /// für die weitere Prüfung relevant ist.
        /// </summary>
        /// <param name="derivateAttribute">Das vorgebene Derivat.</param>
        /// <returns></returns>
        private bool IsDerivatRelevant(string derivateAttribute)
        {
            // A condition's derivat list is only filtered when both the list and the current
            // derivat are set. For example, with list "A;B" and current derivat "b" the
            // case-insensitive comparison matches and the method returns true; with current
            // derivat "C" it returns false.
            if (!String.IsNullOrEmpty(derivateAttribute) && !String.IsNullOrEmpty(this.currentDerivat))
            {
                string[] derivateSplit = derivateAttribute.Split(';');
                foreach (string derivat in derivateSplit)
                {
                    if (derivat.Equals(this.currentDerivat, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
                return false;
            }
            // An empty list means the condition applies to every derivat, and an empty current
            // derivat makes every condition relevant.
            return true;
        }
        #endregion

        #region IAM guided launch lock

        /// <summary>
        /// Prüft anhand der IAM-Identifikation ob ein Aktionsschlüssel durch die aktuellen Rechte verzweigt werden muss
        /// und wirft eine Exception im Sperrfall.
        /// </summary>
        /// <param name="actionKey">Der Aktionsschlüssel, der als zur IAM-Zugriffskontrolle gehörig geprüft werden soll.</param>
        /// <param name="context"></param>
        public void VerifyIAMLockWithException(string actionKey, Context context)
        {
            // Unlike the other WithException variants, a context is mandatory here because the
            // role checks read consultant, client and related values from it.
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            Guard.ArgumentNotNull(context, "context");

            // The exception carries the action key and a fixed IAM message object; unlike the
            // other lock kinds it has no LockReason, because the IAM check keeps no matching
            // condition.
            if (this.VerifyIAMLock(actionKey, context))
            {
                IAMLockException ex = BuildIamLockException(actionKey);
                throw ex;
            }
        }

        /// <summary>
        /// Sets actionStatus from iamDefaultLockStatus on a lock, since IAM checks have no
        /// per-condition status; otherwise resets it to the default status.
        /// </summary>
        public bool VerifyIAMLock(string actionKey, Context context, CommandStatusQueryResult actionStatus)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            Guard.ArgumentNotNull(actionStatus, "actionStatus");
            Guard.ArgumentNotNull(context, "context");

            if (this.VerifyIAMLock(actionKey, context))
            {
                this.SetIamLockActionStatus(actionStatus);
                return true;
            }
            SetDefaultActionStatus(actionStatus);
            return false;
        }

        /// <summary>
        /// Prüft anhand der IAM-Identifikation ob ein Aktionsschlüssel durch die aktuellen Rechte verzweigt werden muss.
        /// </summary>
        /// <param name="actionKey">Der Aktionsschlüssel, der als zur IAM-Zugriffskontrolle gehörig geprüft werden soll.</param>
        /// <param name="context"></param>
        /// <returns></returns>
        public bool VerifyIAMLock(string actionKey, Context context)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            Guard.ArgumentNotNull(context, "context");
            bool iamLock;
            // GetIamLock updates the shared descriptor fields and the cached role result, so it
            // runs under LockObject to keep concurrent checks from mixing one call's context into
            // another's descriptors.
            lock (LockObject)
            {
                iamLock = this.GetIamLock(actionKey, context);
            }
            return iamLock;
        }

        /// <summary>
        /// Reads the IAM id configured for the action and asks the extended security manager
        /// whether the current user holds the required role for the given context. It returns true,
        /// meaning locked, as soon as a role check fails. An action without an IAM id is not
        /// IAM-locked.
        /// </summary>
        private bool GetIamLock(string actionKey, Context context)
        {
            Guard.ArgumentNotNull(context, "context");
            // The IAM id is a ';'-separated string: first part a function id, optional second part
            // the action id used for the role query, optional third part the descriptor kind that
            // selects one of the branches below.
            string iamId = this.konfigurationsManager.GetIAMId(actionKey);
            if (!String.IsNullOrEmpty(iamId))
            {
                try
                {
                    String[] separator = { ";" };
                    string[] iamIdSplitted = iamId.Split(separator, StringSplitOptions.None);
                    // Fallback action id for IAM ids without a second part; the value is used as
                    // given.
                    string actionId = "IRW20000";
                    if (iamIdSplitted.Length > 1)
                        actionId = iamIdSplitted[1];
                    //GlobalDescriptor immer füllen
                    if (this.globalDescriptor == null)
                    {
                        // The consultant and client are zero-padded for SetNewContext, for example
                        // consultant 42 becomes "0000042" (seven digits) and client 7 becomes
                        // "00007" (five digits).
                        this.globalDescriptor = new ConsultantClientDescriptor("0000", context.Consult, context.Client);
                    }
                    else
                    {
                        this.globalDescriptor.SetNewContext("0000", new[] { string.Format(CultureInfo.InvariantCulture, "{0:d7}", context.Consult), string.Format(CultureInfo.InvariantCulture, "{0:d5}", context.Client) });
                    }
                    // ConsultClientSystem branch: checks the role against the consultant, client
                    // and cost system, then, for function ids other than "0901", also checks the
                    // function role on the global descriptor.
                    if ((iamIdSplitted.Length > 2) && String.Compare(iamIdSplitted[2], "ConsultClientSystem", StringComparison.Ordinal) == 0)
                    {
                        // The role result for this kind is cached per consultant, client, cost
                        // system and action id. While those stay the same, IsInRole is not called
                        // again.
                        if (this.lastContextKostConsult != context.Consult || this.lastContextKostClient != context.Client || this.lastContextKostSystem != context.KostSystemUi || !String.Equals(this.lastContextKostActionId, actionId, StringComparison.Ordinal))
                        {
                            // This runs only when any of consultant, client, cost system or action
                            // id differs from the cached values. Because actionId is never null
                            // and lastContextKostActionId starts as null, the first call computes
                            // the role result.
                            if (this.contextKostDescriptor == null)
                            {
                                this.contextKostDescriptor = new ContextKostDescriptor("0901", context);
                            }
                            else
                            {
                                this.contextKostDescriptor.SetNewContext("0901", context);
                            }
                            // The result and the key it belongs to are stored together, so a
                            // repeated check in the same context reuses lastContextKostResult
                            // without calling IsInRole again.
                            this.lastContextKostResult = this.ExtendedSecurityManager.IsInRole(this.globalDescriptor, this.contextKostDescriptor, actionId);
                            this.lastContextKostConsult = context.Consult;
                            this.lastContextKostClient = context.Client;
                            this.lastContextKostSystem = context.KostSystemUi;
                            this.lastContextKostActionId = actionId;
                        }
                        // A cached negative result locks the action without the second role query.
                        if (!this.lastContextKostResult)
                        {
                            return true;
                        }
                        //zusätzlich Overheadkontoberechtigungsprüfung aufgrund Funktion 0901
                        if ((String.Compare(iamIdSplitted[0], "0901", StringComparison.Ordinal) != 0) && !this.ExtendedSecurityManager.IsInRole(this.globalDescriptor, actionId, iamIdSplitted[0]))
                        {
                            return true;
                        }
                    }
                    else if ((iamIdSplitted.Length > 2) && String.Compare(iamIdSplitted[2], "Consult", StringComparison.Ordinal) == 0)
                    {
                        // Consult branch: the first IAM id part and the zero-padded consultant
                        // alone form the descriptor; the client is not part of this check.
                        if (this.consultDescriptor == null)
                        {
                            this.consultDescriptor = new ConsultantDescriptor(iamIdSplitted[0], context.Consult);
                        }
                        else
                        {
                            this.consultDescriptor.SetNewContext(iamIdSplitted[0], new[] { string.Format(CultureInfo.InvariantCulture, "{0:d7}", context.Consult) });
                        }
                        if (!this.ExtendedSecurityManager.IsInRole(this.globalDescriptor, this.consultDescriptor, actionId))
                        {
                            return true;
                        }
                    }
                    //IAM123456;Function
                    else if ((iamIdSplitted.Length > 2) && String.Compare(iamIdSplitted[2], "Function", StringComparison.Ordinal) == 0)
                    {
                        // Function branch: no context descriptor is built; the role is checked
                        // against the global descriptor, the action id and the first IAM id part.
                        if (!this.ExtendedSecurityManager.IsInRole(this.globalDescriptor, actionId, iamIdSplitted[0]))
                        {
                            return true;
                        }
                    }
                    //IAM123456;0001;ConsultClientWjBegin
                    else if ((iamIdSplitted.Length > 2) && String.Compare(iamIdSplitted[2], "ConsultClientWjBegin", StringComparison.Ordinal) == 0)
                    {
                        // ConsultClientWjBegin branch: the descriptor also carries the context's
                        // WjBegin value, so the same consultant and client can pass or fail
                        // depending on it.
                        if (this.contextWjBeginDescriptor == null)
                        {
                            this.contextWjBeginDescriptor = new ContextWjBeginDescriptor(iamIdSplitted[0], context.Consult, context.Client, context.WjBegin);
                        }
                        else
                        {
                            this.contextWjBeginDescriptor.SetNewContext(iamIdSplitted[0], context);
                        }
                        if (!this.ExtendedSecurityManager.IsInRole(this.globalDescriptor, this.contextWjBeginDescriptor, actionId))
                        {
                            return true;
                        }
                    }
                    //IAM123456;0001;ConsultClient 
                    else
                    {
                        // Reached for a third part "ConsultClient", for any unknown third part,
                        // and for IAM ids with fewer than three parts: the role is checked against
                        // consultant and client.
                        if (this.contextDescriptor == null)
                        {
                            this.contextDescriptor = new ConsultantClientDescriptor(iamIdSplitted[0], context.Consult, context.Client);
                        }
                        else
                        {
                            this.contextDescriptor.SetNewContext(iamIdSplitted[0], new[] { string.Format(CultureInfo.InvariantCulture, "{0:d7}", context.Consult), string.Format(CultureInfo.InvariantCulture, "{0:d5}", context.Client) });
                        }
                        if (!this.ExtendedSecurityManager.IsInRole(this.globalDescriptor, this.contextDescriptor, actionId))
                        {
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including a missing security manager, is traced and dumped
                    // before being rethrown, so the caller of a Verify method sees the original
                    // exception.
                    Tracer.Error(TraceCategories.Default, ex);
                    RealTimeTraceHelpers.DumpException(ex, ObjectId.None, ObjectId.None, this.GetType().FullName, null, null, false);
                    throw;
                }
            }
            else
            {
                // A missing IAM id only produces a warning; the action is treated as not
                // IAM-locked.
                Tracer.Warning(TraceCategories.Default, string.Format(CultureInfo.InvariantCulture, "No IAMId to actionKey {0} exists", actionKey));
            }

            return false;
        }

        private void SetIamLockActionStatus(CommandStatusQueryResult statusResult)
        {
            // Maps iamDefaultLockStatus to the status object: Executable leaves the action visible
            // and executable, Invisible hides it, and Disabled or any other value shows it but
            // disables it. AccessDenied and Locked are set to false in every case.
            switch (this.iamDefaultLockStatus)
            {
                case LockStatus.Executable:
                    statusResult.AccessDenied = false;
                    statusResult.Executable = true;
                    statusResult.Visible = true;
                    statusResult.Locked = false;
                    break;
                case LockStatus.Invisible:
                    statusResult.AccessDenied = false;
                    statusResult.Executable = false;
                    statusResult.Visible = false;
                    statusResult.Locked = false;
                    break;
                case LockStatus.Disabled:
                default:
                    statusResult.AccessDenied = false;
                    statusResult.Executable = false;
                    statusResult.Visible = true;
                    statusResult.Locked = false;
                    break;
            }
        }

        private IAMLockException BuildIamLockException(string actionKey)
        {
            IAMLockException ex = new IAMLockException();
            ex.LockedFunction = actionKey;
            // The message id is fixed for IAM locks; no condition-specific message exists for this
            // kind.
            ex.MessageObject = this.messageManager.GetMessageObject("Torderel.Irw.Basis.10026");
            return ex;
        }

        #endregion

        #region available locks

        /// <summary>
        /// prüft, ob der zu dem Aktionsschlüssel gehörende Verfügbarkeitszustand eingehalten wird
        /// wenn die Bedingung nicht gegeben ist, wird eine Exception geworfen
        /// </summary>
        /// <param name="actionKey"></param>
        public void VerifyAvailableLockWithException(string actionKey)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            // VerifyAvailableLock computes and caches ActiveConditionKey first, so
            // BuildAvailableLockException can read the matching condition from the cache.
            if (this.VerifyAvailableLock(actionKey))
            {
                AvailableLockException ex = BuildAvailableLockException(actionKey);
                throw ex;
            }
        }

        /// <summary>
        /// Prüft, ob für den angeforderten Funktionsschlüssel eine Sperre zugeordnet ist, die auf eine nicht vorhandene Komponente verweist.
        /// </summary>
        /// <param name="actionKey">Der Funktionsschlüssel.</param>
        /// <returns></returns>
        public bool VerifyAvailableLock(string actionKey)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            bool availableLock;
            lock (LockObject)
            {
                // GetAvailableLock may call into the environment service to check installation and
                // version while the lock is held, since it updates the cached state.
                availableLock = this.GetAvailableLock(actionKey);
            }
            return availableLock;
        }

        /// <summary>
        /// prüft, ob der zu dem Aktionsschlüssel gehörende Verfügbarkeitszustand eingehalten wird
        /// über einen Referenzparameter wird eine Performanceerhöhung erreicht
        /// </summary>
        /// <param name="actionKey"></param>
        /// <param name="actionStatus"></param>
        /// <returns></returns>
        public bool VerifyAvailableLock(string actionKey, CommandStatusQueryResult actionStatus)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            Guard.ArgumentNotNull(actionStatus, "actionStatus");
            if (this.VerifyAvailableLock(actionKey))
            {
                // The status comes from the matching condition's LockStatus via
                // SetAvailableLockActionStatus.
                this.SetAvailableLockActionStatus(actionKey, actionStatus);
                return true;
            }
            SetDefaultActionStatus(actionStatus);
            return false;
        }

        /// <summary>
        /// Fügt eine Bedingung der Verfügbarkeitssperre hinzu
        /// wenn ein Eintrag zur eindeutigen ID vorhanden ist, wird eine Exception geworfen
        /// </summary>
        /// <param name="condition"></param>
        public void AddAvailableLockCondition(AvailableLockCondition condition)
        {
            // Creates the availability lock for a new action key identifier, otherwise adds the
            // condition to the existing lock. A second condition with the same condition key makes
            // Dictionary.Add throw, which is rethrown as an IrwException naming the action key and
            // condition key.
            Guard.ArgumentNotNull(condition, "condition");
            try
            {
                lock (LockObject)
                {
                    if (!this.availableLocks.ContainsKey(condition.ActionKeyIdentifier))
                    {
                        this.availableLocks.Add(condition.ActionKeyIdentifier, new AvailableLock(condition));
                    }
                    else
                    {
                        // Adding a condition to an existing lock does not reset its
                        // ActiveConditionKey, so a result already cached stays in use until the
                        // lock is reset.
                        this.availableLocks[condition.ActionKeyIdentifier].Conditions.Add(condition.Key, condition);
                    }
                }
            }
            catch(Exception ex)
            {
                throw new IrwException(string.Format(CultureInfo.InvariantCulture, "AvailableLock: Duplicate Key {0} / {1}", this.keyIdentifierManager.GetKeyFromIdentifier(KeyIdentifierType.Action, condition.ActionKeyIdentifier), GetConditionKeyFromIdentifier(condition.Key)), ex);
            }

        }

        /// <summary>
        /// Entfernt eine Bedingung aus den Verfügbarkeitssperren.
        /// </summary>
        /// <param name="conditon"></param>
        public void RemoveAvailableLockCondition(AvailableLockCondition conditon)
        {
            Guard.ArgumentNotNull(conditon, "condition");
            // When the removed condition is the cached match the lock goes back to -1 so the next
            // check re-evaluates the remaining conditions; a lock left without conditions is
            // removed so GetAvailableLock reports no lock for that action.
            if (this.availableLocks.ContainsKey(conditon.ActionKeyIdentifier))
            {
                lock (LockObject)
                {
                    if (this.availableLocks[conditon.ActionKeyIdentifier].Conditions.ContainsKey(conditon.Key))
                    {
                        this.availableLocks[conditon.ActionKeyIdentifier].Conditions.Remove(conditon.Key);
                        if (this.availableLocks[conditon.ActionKeyIdentifier].ActiveConditionKey == conditon.Key)
                        {
                            UseCaseLockingManager.ResetAvailableLock(this.availableLocks[conditon.ActionKeyIdentifier]);
                        }
                        if (this.availableLocks[conditon.ActionKeyIdentifier].Conditions.Count == 0)
                        {
                            this.availableLocks.Remove(conditon.ActionKeyIdentifier);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Entfernt eine Verfügbarkeitssperre .
        /// </summary>
        /// <param name="actionKey"></param>
        /// <param name="conditionKey"></param>
        public void RemoveAvailableLockCondition(string actionKey, string conditionKey)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            Guard.ArgumentNotNullOrEmptyString(conditionKey, "conditionKey");
            // Resolves both keys to identifiers and removes the stored condition object, which
            // runs the same reset and clean-up rules as the object overload; unknown keys are
            // ignored.
            int actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
            int conditionKeyIdentifier = this.GetConditionKeyIdentifier(conditionKey);
            if (this.availableLocks.ContainsKey(actionKeyIdentifier) && this.availableLocks[actionKeyIdentifier].Conditions.ContainsKey(conditionKeyIdentifier))
            {
                this.RemoveAvailableLockCondition(this.availableLocks[actionKeyIdentifier].Conditions[conditionKeyIdentifier]);
            }
        }

        /// <summary>
        /// setzt alle Verfügbarkeitssperren auf -undiscovered- zurück
        /// die Zustände werden wieder bei Bedarf gesetzt.
        /// </summary>
        public void ResetAllAvailableLocks()
        {
            // Puts every availability lock back to -1, so component installation and versions are
            // checked again on the next Verify call.
            lock (LockObject)
            {
                foreach (KeyValuePair<int, AvailableLock> availableLockEntry in this.availableLocks)
                {
                    UseCaseLockingManager.ResetAvailableLock(availableLockEntry.Value);
                }
            }
        }

        /// <summary>
        /// setzt eine Verfügbarkeitssperre auf -undiscovered- zurück
        /// die Zustände werden wieder bei Bedarf gesetzt.
        /// </summary>
        /// <param name="actionKey"></param>
        public void ResetAvailableLock(string actionKey)
        {
            // An action without an availability lock is ignored.
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            int actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
            lock (LockObject)
            {
                if (this.availableLocks.ContainsKey(actionKeyIdentifier))
                {
                    UseCaseLockingManager.ResetAvailableLock(this.availableLocks[actionKeyIdentifier]);
                }
            }
        }

        /// <summary>
        /// Lists each action with an availability lock and its cached state as text: empty for not
        /// yet evaluated, "NoLock" for evaluated without lock, otherwise the matching condition
        /// key.
        /// </summary>
        public DataSet GetDiagnosticsAvailableLockDataSet()
        {
            DataSet dataSet = new DataSet();
            dataSet.Locale = CultureInfo.InvariantCulture;
            DataTable dataTable = new DataTable();
            dataTable.Locale = CultureInfo.InvariantCulture;
            dataTable.Columns.Add("ActionKey");
            dataTable.Columns.Add("ActiveConditionKey");
            foreach(KeyValuePair<int, AvailableLock> item in availableLocks)
            {
                dataTable.Rows.Add(new object[]{this.keyIdentifierManager.GetKeyFromIdentifier(KeyIdentifierType.Action, item.Key), GetConditionKeyFromIdentifier(item.Value.ActiveConditionKey)});
            }
            dataSet.Tables.Add(dataTable);
            return dataSet;
        }

        /// <summary>
        /// One row per condition of the given action, with enums and flags as strings; an action
        /// without an availability lock yields an empty table.
        /// </summary>
        public DataSet GetDiagnosticsAvailableLockConditionDataSet(string actionKey)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            DataSet dataSet = new DataSet();
            dataSet.Locale = CultureInfo.InvariantCulture;
            DataTable dataTable = new DataTable();
            dataTable.Locale = CultureInfo.InvariantCulture;
            dataTable.Columns.Add("Key");
            dataTable.Columns.Add("Derivate");
            dataTable.Columns.Add("ComponentId");
            dataTable.Columns.Add("CompareOperator");
            dataTable.Columns.Add("ComponentVersion");
            dataTable.Columns.Add("LockStatus");
            dataTable.Columns.Add("MessageId");
            dataTable.Columns.Add("MessageObjectExists");
            int actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
            if (this.availableLocks.ContainsKey(actionKeyIdentifier))
            {
                foreach(AvailableLockCondition condition in this.availableLocks[actionKeyIdentifier].Conditions.Values)
                {
                    bool messageObjectExists =  false;
                    if (condition.MessageObject != null)
                    {
                        messageObjectExists = true;
                    }
                    dataTable.Rows.Add(new object[]{GetConditionKeyFromIdentifier(condition.Key), condition.Derivate, condition.ComponentId, condition.CompareOperator.ToString(), condition.ComponentVersion, condition.LockStatus.ToString(), condition.MessageId, messageObjectExists.ToString()});
                }
            }
            dataSet.Tables.Add(dataTable);
            return dataSet;
        }

        /// <summary>
        /// -1 marks the lock as undiscovered; GetAvailableLock recomputes it on the next call.
        /// </summary>
        private static void ResetAvailableLock(AvailableLock availableLock)
        {
            if (availableLock != null)
            {
                availableLock.ActiveConditionKey = -1;
            }
        }

        /// <summary>
        /// prüft einen Aktionsschlüssel anhand seiner Rechtsabhängigkieten und der aktuellen Systemkonfiguration
        /// </summary>
        /// <param name="actionKey"></param>
        /// <returns></returns>
        private bool GetAvailableLock(string actionKey)
        {
            // Actions without an availability lock are not locked by this kind.
            int actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
            if (!this.availableLocks.ContainsKey(actionKeyIdentifier))
            {
                return false;
            }
            return this.GetAvailableLock(this.availableLocks[actionKeyIdentifier]);
        }

        /// <summary>
        /// Uses the cached ActiveConditionKey when it is 0 or positive and recomputes it only after
        /// a reset; 0 means no lock and any other value means the lock applies.
        /// </summary>
        private bool GetAvailableLock(AvailableLock availableLock)
        {
            // wird der Eintrag noch nicht verwendet oder wurde er zurückgesetzt ....
            if (availableLock.ActiveConditionKey < 0)
            {
                this.UpdateAvailableLock(availableLock);
            }

            if (availableLock.ActiveConditionKey == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prüft alle Bedingungen eines VerfügbarkeitsLocks und setzt den Zustand auf die niedrigste zutreffende Bedingung
        /// </summary>
        /// <param name="availableLock"></param>
        private void UpdateAvailableLock(AvailableLock availableLock)
        {
            // die niedrigste gefundene Stufe garantiert, dass der Zustand keineswegs gesperrt ist, wenn er in einer
            // niedrigeren Versionsstufe verfügbar ist
            foreach (KeyValuePair<int, AvailableLockCondition> conditionEntry in availableLock.Conditions)
            {
                // Walks the conditions in dictionary enumeration order and skips those not
                // relevant for the current derivat. A component id of eight X characters or a
                // component that is not installed makes its condition the match and ends the scan.
                // For the rest, a later matching version condition replaces an earlier one.
                int compareResult;
                if (this.IsDerivatRelevant(conditionEntry.Value.Derivate))
                {
                    //Wenn Komponentenname 8x X enthält dann immer active weil vom Programmierer so gedacht!
                    if(conditionEntry.Value.ComponentId == "XXXXXXXX")
                    {
                        // Such a condition locks unconditionally for the derivats it applies to,
                        // without asking the environment service.
                        availableLock.ActiveConditionKey = conditionEntry.Key;
                        break;
                    }
                    try
                    {
                        //Wenn Komponente nicht installiert dann immer active
                        if (!this.environmentService.IsComponentInstalled(conditionEntry.Value.ComponentId, true))
                        {
                            // The true argument is passed through to IsComponentInstalled as
                            // given.
                            availableLock.ActiveConditionKey = conditionEntry.Key;
                            break;
                        }
                        // For example, with installed version below the condition version
                        // CompareCompVersion returns a negative value, and a condition with
                        // operator Less then matches and locks.
                        compareResult = this.environmentService.CompareCompVersion(conditionEntry.Value.ComponentId, conditionEntry.Value.ComponentVersion);
                            //compareResult: <0 wenn tatsächliche Version kleiner als Bedingungsversion
                            //compareResult: =0 wenn tatsächliche Version gleich als Bedingungsversion
                            //compareResult: >0 wenn tatsächliche Version größer als Bedingungsversion
                        if (GetLockStatusFromCompareResult(compareResult, conditionEntry.Value.CompareOperator))
                        {
                            // No break here, so the scan continues and a later matching condition
                            // can become the active one instead.
                            availableLock.ActiveConditionKey = conditionEntry.Key;
                        }
                    }
                    catch (Exception ex)
                    {
                        // If the environment query throws, the condition is treated as matching so
                        // the action stays locked rather than unlocked.
                        Tracer.Error(TraceCategories.Default, ex);
                            // failover
                        availableLock.ActiveConditionKey = conditionEntry.Key;
                    }
                }
            }

            // kein Rechtszustand gefunden, dann ist der Lock ausgeschaltet
            if (availableLock.ActiveConditionKey < 0)
            {
                // No relevant condition matched, so the lock is recorded as evaluated and off.
                availableLock.ActiveConditionKey = 0;
            }
        }

        /// <summary>
        /// Errechnet aus einem Vergleichswert und einem Vergleichsoperator ob eine Sperre zutrifft. 
        /// </summary>
        /// <param name="compareResult"></param>
        /// <param name="compareOperator"></param>
        /// <returns>True wenn die Sperre zutrifft. Andernfalls False.</returns>
        static private bool GetLockStatusFromCompareResult(int compareResult, CompareOperator compareOperator)
        {
            // Maps a comparison result (actual value against condition value) and an operator to
            // "lock applies". Equals locks when the values differ and NotEquals when they are
            // equal; Less, LessEquals, Greater and GreaterEquals lock when the relation holds, for
            // example Less with compareResult -1 returns true. An operator not listed returns
            // false.
            switch (compareOperator)
            {
                case CompareOperator.Equals:
                    if (compareResult != 0)
                    {
                        return true;
                    }
                    break;
                case CompareOperator.NotEquals:
                    if (compareResult == 0)
                    {
                        return true;
                    }
                    break;
                case CompareOperator.Less:
                    if (compareResult < 0)
                    {
                        return true;
                    }
                    break;
                case CompareOperator.LessEquals:
                    if (compareResult <= 0)
                    {
                        return true;
                    }
                    break;
                case CompareOperator.Greater:
                    if (compareResult > 0)
                    {
                        return true;
                    }
                    break;
                case CompareOperator.GreaterEquals:
                    if (compareResult >= 0)
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Maps the matching availability condition's LockStatus to the status object: Executable
        /// stays active, Invisible hides, Disabled or any other value disables. With no matching
        /// condition or no lock for the action, the status is set active.
        /// </summary>
        private void SetAvailableLockActionStatus(string actionKey, CommandStatusQueryResult statusResult)
        {
            int actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
            // die Suche nach der aktuell zutreffenden Sperrbedingung ist notwendig, da ein mehrstufiges Versionsverfügbarkeitsverhalten 
            // möglich ist
            if (this.availableLocks.ContainsKey(actionKeyIdentifier))
            {
                AvailableLockCondition activeAvailableLockCondition = UseCaseLockingManager.GetActiveAvailableLockCondition(this.availableLocks[actionKeyIdentifier]);
                if (activeAvailableLockCondition != null)
                {
                    switch (activeAvailableLockCondition.LockStatus)
                    {
                        case LockStatus.Executable:
                            ActionStatusDefault.SetActive(statusResult);
                            break;
                        case LockStatus.Invisible:
                            ActionStatusDefault.SetInvisible(statusResult);
                            break;
                        case LockStatus.Disabled:
                        default:
                            ActionStatusDefault.SetInactive(statusResult);
                            break;
                    }
                }
                else
                {
                    ActionStatusDefault.SetActive(statusResult);
                }
            }
            else
            {
                ActionStatusDefault.SetActive(statusResult);
            }
        }

        /// <summary>
        /// Returns the condition stored under the cached key, or null while the lock is
        /// undiscovered (-1) or off (0).
        /// </summary>
        private static AvailableLockCondition GetActiveAvailableLockCondition(AvailableLock availableLock)
        {
            // die Suche nach der aktuell zutreffenden Sperrbedingung ist notwendig, da ein mehrstufiges Versionsverfügbarkeisverhalten 
            // möglich ist
            if (availableLock.ActiveConditionKey > 0)
            {
                return availableLock.Conditions[availableLock.ActiveConditionKey];
            }
            // Vorsicht beim Puffern des Eintrags der zutreffenden Bedingung, da die Bedingungen teilweise abhängig vom Derivat zutreffen
            return null;
        }

        /// <summary>
        /// baut ein VerfügbarkeitsLockException Objekt auf
        /// an dieser Stelle wird das Objekt zutreffender Bedingung ermittelt (eventuelles overhead)
        /// </summary>
        /// <param name="actionKey"></param>
        /// <returns></returns>
        private AvailableLockException BuildAvailableLockException(string actionKey)
        {
            // The exception always carries the action key; message and reason are added only when
            // the cached match is a known condition.
            AvailableLockException ex = new AvailableLockException();
            ex.LockedFunction = actionKey;

            int actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
            // Das aktuelle Objekt holen
            if (this.availableLocks.ContainsKey(actionKeyIdentifier))
            {
                AvailableLock availableLock = this.availableLocks[actionKeyIdentifier];
                // Relies on ActiveConditionKey having been computed by the preceding
                // VerifyAvailableLock; a removed condition key is skipped by the ContainsKey test.
                if ((availableLock.ActiveConditionKey > 0) && availableLock.Conditions.ContainsKey(availableLock.ActiveConditionKey))
                {
                    AvailableLockCondition activeAvailableLockCondition = availableLock.Conditions[availableLock.ActiveConditionKey];
                    // Die Übergabe des korrekten Parameters MessageID aus dem Verfügbarkeitslock
                    if (activeAvailableLockCondition.MessageId != UseCaseLockingManager.DefaultMessageIdToken)
                    {
                        ex.MessageObject = this.messageManager.GetMessageObject(activeAvailableLockCondition.MessageId);
                    }
                    else
                    {
                        ex.MessageObject = this.messageManager.GetMessageObject("Torderel.Irw.Basis.10027");
                    }

                    // The reason text reads like "condition - component operator version
                    // Derivate:list", built from the matching condition.
                    ex.LockReason = string.Format(CultureInfo.InvariantCulture, "{0} - {1} {2} {3} Derivate:{4}"
                                                  , GetConditionKeyFromIdentifier(activeAvailableLockCondition.Key), activeAvailableLockCondition.ComponentId
                                                  , activeAvailableLockCondition.CompareOperator, activeAvailableLockCondition.ComponentVersion
                                                  , activeAvailableLockCondition.Derivate);
                }
            }
            return ex;
        }

        #endregion

        #region workitemlocks

        /// <summary>
        /// prüft, ob der zu dem Aktionsschlüssel gehörende WorkItemlock  eingehalten wird
        /// wenn die Bedingung nicht gegeben ist, wird eine Exception geworfen
        /// </summary>
        /// <param name="actionKey"></param>
        public void VerifyWorkItemLockWithException(string actionKey)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            // The work item lock is computed and cached first so BuildWorkItemLockException can
            // read the matching condition.
            if (this.VerifyWorkItemLock(actionKey))
            {
                WorkItemLockException ex = BuildWorkItemLockException(actionKey);
                throw ex;
            }
        }

        /// <summary>
        /// prüft, ob der zu dem Aktionsschlüssel gehörende Zustand der WorkItemslockes eingehalten wird
        /// über einen Referenzparameter wird eine Performanceerhöhung erreicht
        /// </summary>
        /// <param name="actionKey"></param>
        /// <param name="actionStatus"></param>
        /// <returns></returns>
        public bool VerifyWorkItemLock(string actionKey, CommandStatusQueryResult actionStatus)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            Guard.ArgumentNotNull(actionStatus, "actionStatus");
            if (this.VerifyWorkItemLock(actionKey))
            {
                this.SetWorkItemLockActionStatus(actionKey, actionStatus);
                return true;
            }
            SetDefaultActionStatus(actionStatus);
            return false;
        }

        /// <summary>
        /// Prüft, ob für den angeforderten Funktionsschlüssel eine Sperre zugeordent ist.
        /// </summary>
        /// <param name="actionKey">Der Funktionsschlüssel.</param>
        /// <returns></returns>
        public bool VerifyWorkItemLock(string actionKey)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            bool actionLock;
            lock (LockObject)
            {
                // Work item lock evaluation reads runningWorkItems and contextObjects, so it runs
                // under the same lock as context object registration.
                actionLock = this.GetWorkItemLock(actionKey);
            }
            return actionLock;
        }

        /// <summary>
        /// fügt eine bedingung für die Ablaufsperre hinzu
        /// wenn ein Eintrag mit der eindeutigen ID vorhanden ist -> Exception
        /// </summary>
        /// <param name="condition"></param>
        public void AddWorkItemLockCondition(WorkItemLockCondition condition)
        {
            // Besides the lock entry, registers the condition's work item key identifier in
            // workItemLockConditions, so work item start and dispose events for that key reset the
            // relevant locks; a duplicate condition key is rethrown as an IrwException.
            Guard.ArgumentNotNull(condition, "condition");
            try
            {
                lock (LockObject)
                {
                    //Das WorkItem muss auf jeden Fall vorhanden sein, da sonst der Ablauf nicht umgesetzt wird
                    if (!this.workItemLockConditions.ContainsKey(condition.WorkItemKeyIdentifier))
                    {
                        // The identifier is registered even if adding the condition below fails.
                        this.workItemLockConditions.Add(condition.WorkItemKeyIdentifier, null);
                    }
                    if (!this.workItemLocks.ContainsKey(condition.ActionKeyIdentifier))
                    {
                        this.workItemLocks.Add(condition.ActionKeyIdentifier, new WorkItemLock(condition));
                    }
                    else
                    {
                        this.workItemLocks[condition.ActionKeyIdentifier].Conditions.Add(condition.Key, condition);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new IrwException(string.Format(CultureInfo.InvariantCulture, "WorkItemLock: Duplicate Key {0} / {1}", this.keyIdentifierManager.GetKeyFromIdentifier(KeyIdentifierType.Action, condition.ActionKeyIdentifier), GetConditionKeyFromIdentifier(condition.Key)), ex);
            }

        }

        /// <summary>
        /// Entfernt eine bedingung aus den Ablaufsperren
        /// </summary>
        /// <param name="condition"></param>
        public void RemoveWorkItemLockCondition(WorkItemLockCondition condition)
        {
            // Resets the lock when the removed condition was its cached match and removes the lock
            // once it has no conditions left.
            Guard.ArgumentNotNull(condition, "condition");
            lock (LockObject)
            {
                if (this.workItemLocks.ContainsKey(condition.ActionKeyIdentifier) && this.workItemLocks[condition.ActionKeyIdentifier].Conditions.ContainsKey(condition.Key))
                {
                    this.workItemLocks[condition.ActionKeyIdentifier].Conditions.Remove(condition.Key);
                    if (this.workItemLocks[condition.ActionKeyIdentifier].ActiveConditionKey == condition.Key)
                    {
                        UseCaseLockingManager.ResetWorkItemLock(this.workItemLocks[condition.ActionKeyIdentifier]);
                    }
                    if (this.workItemLocks[condition.ActionKeyIdentifier].Conditions.Count == 0)
                    {
                        this.workItemLocks.Remove(condition.ActionKeyIdentifier);
                    }
                }
            }
        }

        /// <summary>
        /// Entfernt eine bedingung aus den Ablaufsperren
        /// </summary>
        /// <param name="actionKey"></param>
        /// <param name="conditionKey"></param>
        public void RemoveWorkItemLockCondition(string actionKey, string conditionKey)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            Guard.ArgumentNotNullOrEmptyString(conditionKey, "conditionKey");
            int actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
            int conditionKeyIdentifier = this.GetConditionKeyIdentifier(conditionKey);
            if (this.workItemLocks.ContainsKey(actionKeyIdentifier) && this.workItemLocks[actionKeyIdentifier].Conditions.ContainsKey(conditionKeyIdentifier))
            {
                this.RemoveWorkItemLockCondition(this.workItemLocks[actionKeyIdentifier].Conditions[conditionKeyIdentifier]);
            }
        }

        /// <summary>
        /// setzt alle Ablaufsperren auf -undiscovered- zurück
        /// die Zustände werden wieder bei Bedarf gesetzt.
        /// </summary>
        public void ResetAllWorkItemLocks()
        {
            // Puts every work item lock back to -1 so the next check evaluates against the running
            // work items again.
            foreach (KeyValuePair<int, WorkItemLock> workItemLockEntry in this.workItemLocks)
            {
                UseCaseLockingManager.ResetWorkItemLock(workItemLockEntry.Value);
            }
        }

        /// <summary>
        /// setzt alle Ablaufsperren auf -undiscovered- zurück
        /// die Zustände werden wieder bei Bedarf gesetzt.
        /// </summary>
        /// <param name="contextObjectKey"></param>
        public void ResetAllWorkItemContextLocks(string contextObjectKey)
        {
            // Nothing is reset while no context object is registered under this name. Only locks
            // already evaluated (ActiveConditionKey 0 or above) are candidates, and one is reset
            // as soon as any of its conditions uses the named context object.
            if (!this.contextObjects.ContainsKey(contextObjectKey))
            {
                return;
            }
            foreach (KeyValuePair<int, WorkItemLock> workItemLockEntry in this.workItemLocks)
            {
                if (workItemLockEntry.Value.ActiveConditionKey >= 0)
                {
                    foreach (KeyValuePair<int, WorkItemLockCondition> condEntry in workItemLockEntry.Value.Conditions)
                    {
                        if (condEntry.Value.ContextObjectName == contextObjectKey)
                        {
                            UseCaseLockingManager.ResetWorkItemLock(workItemLockEntry.Value);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// setzt eine Ablaufsperre auf -undiscovered- zurück
        /// die Zustände wissen wieder bei Bedarf gesetzt
        /// </summary>
        /// <param name="actionKey"></param>
        public void ResetWorkItemLock(string actionKey)
        {
            // An action without a work item lock is ignored.
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            int actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
            lock (LockObject)
            {
                if (this.workItemLocks.ContainsKey(actionKeyIdentifier))
                {
                    UseCaseLockingManager.ResetWorkItemLock(this.workItemLocks[actionKeyIdentifier]);
                }
            }
        }

        /// <summary>
        /// One row per work item currently tracked as running, with its attribute key, action key
        /// and top-level flag; TopLevel is the only typed column.
        /// </summary>
        public DataSet GetDiagnosticsWorkItemLockRunningWorkItems()
        {
            DataSet dataSet = new DataSet();
            dataSet.Locale = CultureInfo.InvariantCulture;
            DataTable dataTable = new DataTable();
            dataTable.Locale = CultureInfo.InvariantCulture;
            dataTable.Columns.Add("WorkItemKey");
            dataTable.Columns.Add("WorkItemActionKey");
            dataTable.Columns.Add("TopLevel", typeof(bool));
            foreach (WorkItemBase item in this.runningWorkItems)
            {
                dataTable.Rows.Add(new object[]{item.WorkItemAttributeKey, item.ActionKey, item.IsTopLevelWorkItem});
            }
            dataSet.Tables.Add(dataTable);
            return dataSet;
        }

        /// <summary>
        /// Lists each action with a work item lock and its cached state as text, like the other
        /// lock kinds.
        /// </summary>
        public DataSet GetDiagnosticsWorkItemLockDataSet()
        {
            DataSet dataSet = new DataSet();
            dataSet.Locale = CultureInfo.InvariantCulture;
            DataTable dataTable = new DataTable();
            dataTable.Locale = CultureInfo.InvariantCulture;
            dataTable.Columns.Add("ActionKey");
            dataTable.Columns.Add("ActiveConditionKey");
            foreach (KeyValuePair<int, WorkItemLock> item in workItemLocks)
            {
                dataTable.Rows.Add(new object[]{this.keyIdentifierManager.GetKeyFromIdentifier(KeyIdentifierType.Action, item.Key), GetConditionKeyFromIdentifier(item.Value.ActiveConditionKey)});
            }
            dataSet.Tables.Add(dataTable);
            return dataSet;
        }

        /// <summary>
        /// One row per condition of the given action, with identifiers resolved back to keys and
        /// flags and enums as strings.
        /// </summary>
        public DataSet GetDiagnosticsWorkItemLockConditionDataSet(string actionKey)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            DataSet dataSet = new DataSet();
            dataSet.Locale = CultureInfo.InvariantCulture;
            DataTable dataTable = new DataTable();
            dataTable.Locale = CultureInfo.InvariantCulture;
            dataTable.Columns.Add("Key");
            dataTable.Columns.Add("Derivate");
            dataTable.Columns.Add("WorkItemKey");
            dataTable.Columns.Add("WorkItemActionKey");
            dataTable.Columns.Add("ContextObjectName");
            dataTable.Columns.Add("ContextObjectPropertyEquals");
            dataTable.Columns.Add("TopLevel");
            dataTable.Columns.Add("GeneralLock");
            dataTable.Columns.Add("LockStatus");
            dataTable.Columns.Add("MessageId");
            dataTable.Columns.Add("MessageObjectExists");
            int actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
            if (this.workItemLocks.ContainsKey(actionKeyIdentifier))
            {
                foreach(WorkItemLockCondition condition in this.workItemLocks[actionKeyIdentifier].Conditions.Values)
                {
                    bool messageObjectExists =  false;
                    if (condition.MessageObject != null)
                    {
                        messageObjectExists = true;
                    }
                    dataTable.Rows.Add(new object[]{GetConditionKeyFromIdentifier(condition.Key), condition.Derivate, this.keyIdentifierManager.GetKeyFromIdentifier(KeyIdentifierType.WorkItem, condition.WorkItemKeyIdentifier), this.keyIdentifierManager.GetKeyFromIdentifier(KeyIdentifierType.Action, condition.WorkItemActionKeyIdentifier), condition.ContextObjectName, condition.ContextObjectPropertyEquals, condition.TopLevel.ToString(), condition.GeneralLock.ToString(), condition.LockStatus.ToString(), condition.MessageId, messageObjectExists.ToString()});
                }
            }
            dataSet.Tables.Add(dataTable);
            return dataSet;
        }

        /// <summary>
        /// setzt alle relevanten Ablaufsperren auf -undiscovered- zurück
        /// die Zustände wissen wieder bei Bedarf gesetzt
        /// </summary>
        /// <param name="workItemKey"></param>
        public void ResetRelevantWorkItemLocks(string workItemKey)
        {
            // Called when a work item starts or is disposed. Work item keys that appear in no
            // condition return early; otherwise every evaluated lock with a condition naming this
            // work item key goes back to -1.
            int workItemKeyIdentifier = this.GetWorkItemKeyIdentifier(workItemKey);
            if (!this.workItemLockConditions.ContainsKey(workItemKeyIdentifier))
            {
                return;
            }
            foreach (KeyValuePair<int, WorkItemLock> workItemLockEntry in workItemLocks)
            {
                if (workItemLockEntry.Value.ActiveConditionKey >= 0)
                {
                    foreach (KeyValuePair<int, WorkItemLockCondition> condEntry in workItemLockEntry.Value.Conditions)
                    {
                        if (condEntry.Value.WorkItemKeyIdentifier == workItemKeyIdentifier)
                        {
                                UseCaseLockingManager.ResetWorkItemLock(workItemLockEntry.Value);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// setzt die Ablaufsperre zurück
        /// </summary>
        /// <param name="workItemLock"></param>
        static private void ResetWorkItemLock(WorkItemLock workItemLock)
        {
            // -1 marks the lock as undiscovered; GetWorkItemLock recomputes it on the next call.
            if (workItemLock != null)
            {
                workItemLock.ActiveConditionKey = -1;
            }
        }

        /// <summary>
        /// prüft einen Aktionsschlüssel anhand seiner Ablauf- und der aktuellen Systemkonfiguration
        /// </summary>
        /// <param name="actionKey"></param>
        /// <returns></returns>
        private bool GetWorkItemLock(string actionKey)
        {
            // Actions without a work item lock are not locked by this kind.
            int actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
            if (!this.workItemLocks.ContainsKey(actionKeyIdentifier))
            {
                return false;
            }
            return this.GetWorkItemLock(this.workItemLocks[actionKeyIdentifier]);
        }

        /// <summary>
        /// Gibt an, ob ein Aktionsschlüssel einen aktuellen Vorgangskontext benötigt
        /// </summary>
        /// <param name="workItemLock"></param>
        /// <returns></returns>
        private bool GetWorkItemLock(WorkItemLock workItemLock)
        {
            // wird der Eintrag noch nicht verwendet oder wurde er zurückgesetzt ....
            if (workItemLock.ActiveConditionKey < 0)
            {
                // Recomputation runs only after a reset or on first use; until then the cached
                // result is reused even if running work items change without a reset.
                this.UpdateWorkItemLock(workItemLock);
            }

            if (workItemLock.ActiveConditionKey == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prüft alle Bedingungen einer Ablaufsperre und setzt den Zustand auf die erste zutreffende Bedingung
        /// </summary>
        /// <param name="workItemLock"></param>
        private void UpdateWorkItemLock(WorkItemLock workItemLock)
        {
            // die erste gefundene Stufe wird verwendet, da diese garantiert ist, dass der Zustand tatsächlich gesperrt ist
            foreach (KeyValuePair<int, WorkItemLockCondition> conditionEntry in workItemLock.Conditions)
            {
                // Conditions for other derivats are skipped; a GeneralLock condition matches
                // without looking at running work items and ends the scan.
                if (!this.IsDerivatRelevant(conditionEntry.Value.Derivate)) continue;
                if (conditionEntry.Value.GeneralLock)
                {
                    workItemLock.ActiveConditionKey = conditionEntry.Key;
                    break;
                }
                //wenn WorkItem_Key und ContextObject_Name vorhanden, dann anhand WorkItem & PropertyEquals ermitteln
                if(!string.IsNullOrEmpty(conditionEntry.Value.ContextObjectName) && !string.IsNullOrEmpty(conditionEntry.Value.ContextObjectPropertyEquals))
                {
                    // For a context-property condition, a running work item matches by work item
                    // key, and by action key too when WorkItemActionKeyIdentifier is not 0; the
                    // first match whose context properties equal those of the registered context
                    // object makes this condition active.
                    foreach (WorkItemBase currentWorkItemBase in this.runningWorkItems)
                    {
                        int keyIdentifiert = this.GetWorkItemKeyIdentifier(currentWorkItemBase.WorkItemAttributeKey);
                        int actionIdentifiert = this.GetActionKeyIdentifier(currentWorkItemBase.ActionKey);
                        bool workItemActionIdentifiert = false;
                        if(conditionEntry.Value.WorkItemActionKeyIdentifier != 0)
                        {
                            if(conditionEntry.Value.WorkItemKeyIdentifier == keyIdentifiert && conditionEntry.Value.WorkItemActionKeyIdentifier == actionIdentifiert)
                            {
                                workItemActionIdentifiert = true;
                            }
                        }
                        else if(conditionEntry.Value.WorkItemKeyIdentifier == keyIdentifiert)
                        {
                            workItemActionIdentifiert = true;
                        }
                        if(workItemActionIdentifiert && this.VerifyWorkItemLockContextPropertyEquals(conditionEntry.Value, currentWorkItemBase))
                        {
                            workItemLock.ActiveConditionKey = conditionEntry.Key;
                            break;
                        }
                    }
                    // TopLevel is not consulted on this path, and the outer loop continues, so a
                    // later condition can still replace the match.
                    continue;
                }

                // Without a context-property test the condition matches when a running work item
                // with its key, optionally its action key, and the required top-level flag exists;
                // no break follows, so a later matching condition replaces an earlier one.
                WorkItemBase runningWorkItem = (conditionEntry.Value.WorkItemActionKeyIdentifier != 0) ? this.GetRunningWorkItem(conditionEntry.Value.WorkItemKeyIdentifier, conditionEntry.Value.WorkItemActionKeyIdentifier, conditionEntry.Value.TopLevel) :
                                                                                                        this.GetRunningWorkItem(conditionEntry.Value.WorkItemKeyIdentifier, conditionEntry.Value.TopLevel);
                if (runningWorkItem != null)
                {
                    workItemLock.ActiveConditionKey = conditionEntry.Key;
                }
            }

            // kein Ablaufzustand gefunden, dann ist der Lock ausgeschaltet
            if (workItemLock.ActiveConditionKey < 0)
            {
                // No relevant condition matched, so the lock is recorded as evaluated and off.
                workItemLock.ActiveConditionKey = 0;
            }
        }

        /// <summary>
        /// Prüft ob die runningWorkItem anhand der PropertyNamens ContextObjectPropertyEquals verändert wurde und im aktuellen WorkItem für die PropertyNamens ContextObjectPropertyEquals anders ist als im laufenden WorkItem.
        /// (z. B.: Zum Trennen von Lastlaufdaten von LastEB-Daten)
        /// </summary>
        /// <param name="workItemLockCondition"></param>
        /// <param name="runningWorkItem"></param>
        /// <returns></returns>
        private bool VerifyWorkItemLockContextPropertyEquals(WorkItemLockCondition workItemLockCondition, WorkItemBase runningWorkItem)
        {
            // Returns true when every listed property of the named context object equals the
            // same-named property of the running work item's context, meaning the work item runs
            // on the same data. For example, with "A|B" and values 1 and 2 on both sides the
            // result is true and the lock condition applies.
            object objectToCheck = null;
            if (this.contextObjects.ContainsKey(workItemLockCondition.ContextObjectName))
            {
                objectToCheck = this.contextObjects[workItemLockCondition.ContextObjectName];
            }
            // A missing or null context object, a terminated work item or a work item without
            // context gives false, so the condition does not match.
            if (objectToCheck != null && runningWorkItem != null && runningWorkItem.Status != WorkItemStatus.Terminated && runningWorkItem.Context != null)
            {
                string[] propertyList = workItemLockCondition.ContextObjectPropertyEquals.Split('|');
                foreach (string propertyName in propertyList)
                {
                    // Properties are found by name among public and non-public instance
                    // properties.
                    PropertyInfo propertyInfoObjectTocheck = objectToCheck.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (propertyInfoObjectTocheck != null)
                    {
                        // A null or non-IComparable value on the context object skips this
                        // property, so it counts as equal.
                        IComparable propertyValueObjectToCheck = propertyInfoObjectTocheck.GetValue(objectToCheck, null) as IComparable;
                        if (propertyValueObjectToCheck != null)
                        {
                            PropertyInfo propertyInfoRunningWorkItemContext = runningWorkItem.Context.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                            if (propertyInfoRunningWorkItemContext != null)
                            {
                                IComparable propertyValueRunningWorkItemContext = propertyInfoRunningWorkItemContext.GetValue(runningWorkItem.Context, null) as IComparable;
                                // The work item's value is converted to its own property type
                                // before comparing; a null value there also counts as equal.
                                if (propertyValueRunningWorkItemContext == null || propertyValueObjectToCheck.CompareTo(Convert.ChangeType(propertyValueRunningWorkItemContext, propertyInfoRunningWorkItemContext.PropertyType, CultureInfo.InvariantCulture)) == 0)
                                {
                                    continue;
                                }
                                return false;
                            }
                            // A property missing on the work item context is only traced, and the
                            // loop moves on to the next property as if it matched.
                            IrwException ex = new IrwException(string.Format(CultureInfo.InvariantCulture, "Could not get PropertyInfo of WorkItem.Context WorkItemLockObject Key:{0} PropertyName:{1}", workItemLockCondition.ContextObjectName, propertyName));
                            Tracer.Error(TraceCategories.Default, ex);
                        }
                    }
                    else
                    {
                        // A property missing on the registered context object is traced and
                        // thrown, which ends the Verify call.
                        IrwException ex = new IrwException(string.Format(CultureInfo.InvariantCulture, "Could not get PropertyInfo of Context-Object WorkItemLockObject Key:{0} PropertyName:{1}", workItemLockCondition.ContextObjectName, propertyName));
                        Tracer.Error(TraceCategories.Default, ex);
                        throw ex;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Das laufende Vorgang anhand des WorkItemAtributKeys ermitteln.
        /// </summary>
        /// <param name="workItemAttributeKeyIdentifier"></param>
        /// <param name="topLevel"></param>
        /// <returns></returns>
        private WorkItemBase GetRunningWorkItem(int workItemAttributeKeyIdentifier, bool topLevel)
        {
            // Returns the first tracked work item, in start order, with the given attribute key
            // whose top-level flag equals topLevel, or null.
            foreach (WorkItemBase currentWorkItemBase in this.runningWorkItems)
            {
                int keyIdentifiert = this.GetWorkItemKeyIdentifier(currentWorkItemBase.WorkItemAttributeKey);
                if (workItemAttributeKeyIdentifier == keyIdentifiert)
                {
                    if (topLevel && currentWorkItemBase.IsTopLevelWorkItem)
                    {
                        return currentWorkItemBase;
                    }
                    if (!topLevel && !currentWorkItemBase.IsTopLevelWorkItem)
                    {
                        return currentWorkItemBase;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Das Lauften Vorgang anhand des WorkItemAtributKeys und ActionKeys ermitteln.
        /// </summary>
        /// <param name="workItemAttributeKeyIdentifier"></param>
        /// <param name="workItemActionKeyIdentifier"></param>
        /// <param name="topLevel"></param>
        /// <returns></returns>
        private WorkItemBase GetRunningWorkItem(int workItemAttributeKeyIdentifier, int workItemActionKeyIdentifier, bool topLevel)
        {
            // Same as the two-argument overload, but the work item's action key identifier must
            // also equal workItemActionKeyIdentifier.
            foreach (WorkItemBase currentWorkItemBase in this.runningWorkItems)
            {
                int keyIdentifiert = this.GetWorkItemKeyIdentifier(currentWorkItemBase.WorkItemAttributeKey);
                int actionIdentifiert = this.GetActionKeyIdentifier(currentWorkItemBase.ActionKey);
                if (workItemAttributeKeyIdentifier == keyIdentifiert && workItemActionKeyIdentifier == actionIdentifiert)
                {
                    if (topLevel && currentWorkItemBase.IsTopLevelWorkItem)
                    {
                        return currentWorkItemBase;
                    }
                    if (!topLevel && !currentWorkItemBase.IsTopLevelWorkItem)
                    {
                        return currentWorkItemBase;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Maps the matching work item condition's LockStatus the same way as the other kinds; with
        /// no cached match or no lock the status is set active.
        /// </summary>
        private void SetWorkItemLockActionStatus(string actionKey, CommandStatusQueryResult statusResult)
        {
            int actionKeyIdentifier = GetActionKeyIdentifier(actionKey);
            // die Suche nach der aktuell zutreffenden Sperrbedingung ist notwendig, da ein mehrstufiges Ablaufverhalten möglich ist
            if (this.workItemLocks.ContainsKey(actionKeyIdentifier))
            {
                WorkItemLockCondition availableLockCondition = GetActiveWorkItemLockCondition(this.workItemLocks[actionKeyIdentifier]);
                if (availableLockCondition != null)
                {
                    switch (availableLockCondition.LockStatus)
                    {
                        case LockStatus.Executable:
                            ActionStatusDefault.SetActive(statusResult);
                            break;
                        case LockStatus.Invisible:
                            ActionStatusDefault.SetInvisible(statusResult);
                            break;
                        case LockStatus.Disabled:
                        default:
                            ActionStatusDefault.SetInactive(statusResult);
                            break;
                    }
                }
                else
                {
                    ActionStatusDefault.SetActive(statusResult);
                }
            }
            else
            {
                ActionStatusDefault.SetActive(statusResult);
            }
        }

        /// <summary>
        /// Returns the condition stored under the cached key, or null while the lock is
        /// undiscovered or off.
        /// </summary>
        private static WorkItemLockCondition GetActiveWorkItemLockCondition(WorkItemLock workItemLock)
        {
            // die Suche nach der aktuell zutreffenden Sperrbedingung ist notwendig, da ein mehrstufiges Ablaufverhalten möglich ist
            if (workItemLock.ActiveConditionKey > 0)
            {
                return workItemLock.Conditions[workItemLock.ActiveConditionKey];
            }
            // Vorsicht beim Puffern des Eintrags der zutreffenden Bedingung, da die Bedingungen teilweise abhängig vom Derivat zutreffen
            return null;
        }

        /// <summary>
        /// Erzeugt ein WorkItemLockException-Objekt.
        /// </summary>
        /// <param name="actionKey"></param>
        /// <returns></returns>
        private WorkItemLockException BuildWorkItemLockException(string actionKey)
        {
            WorkItemLockException ex = new WorkItemLockException();
            ex.LockedFunction = actionKey;

            int actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
            // Ablaufsperr-Objekt nachschlagen
            if (this.workItemLocks.ContainsKey(actionKeyIdentifier))
            {
                WorkItemLock workItemLock = this.workItemLocks[actionKeyIdentifier];
                // Relies on the preceding VerifyWorkItemLock having cached the match; without a
                // known matching condition the exception carries only the action key.
                if ((workItemLock.ActiveConditionKey > 0) && workItemLock.Conditions.ContainsKey(workItemLock.ActiveConditionKey))
                {
                    WorkItemLockCondition activeWorkItemLockCondition = workItemLock.Conditions[workItemLock.ActiveConditionKey];

                    // Die Übergabe des korrekten Parameters MessageID aus dem Verfügbarkeitslock
                    if (activeWorkItemLockCondition.MessageId != UseCaseLockingManager.DefaultMessageIdToken)
                    {
                        ex.MessageObject = this.messageManager.GetMessageObject(activeWorkItemLockCondition.MessageId);
                    }
                    else
                    {
                        ex.MessageObject = this.messageManager.GetMessageObject("Torderel.Irw.Basis.10028");
                    }

                    // The reason names the condition, work item key, work item action key,
                    // top-level flag and derivat list of the matching condition.
                    ex.LockReason = string.Format(CultureInfo.InvariantCulture, "{0} - WorkItem:{1} Action:{2} TopLevel:{3} Derivate:{4}"
                                                  , GetConditionKeyFromIdentifier(activeWorkItemLockCondition.Key)
                                                  , this.keyIdentifierManager.GetKeyFromIdentifier(KeyIdentifierType.WorkItem, activeWorkItemLockCondition.WorkItemKeyIdentifier)
                                                  , this.keyIdentifierManager.GetKeyFromIdentifier(KeyIdentifierType.Action, activeWorkItemLockCondition.WorkItemActionKeyIdentifier)
                                                  , activeWorkItemLockCondition.TopLevel, activeWorkItemLockCondition.Derivate);
                }
            }
            return ex;
        }

        /// <summary>
        /// Raised on the user interface thread; tracks work items that have an attribute key, each
        /// at most once, and invalidates locks that depend on them.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.Kernel.WorkItemRunStarted", ThreadOption.UserInterface)]
        public void OnWorkItemRunStarted(object sender, EventArgs e)
        {
            WorkItemBase wi = sender as WorkItemBase;
            if ((wi != null) && !string.IsNullOrEmpty(wi.WorkItemAttributeKey) && !this.runningWorkItems.Contains(wi))
            {
                this.runningWorkItems.Add(wi);
                // Subscribing to Disposed is what removes the work item from runningWorkItems
                // again; without it, ended work items would keep locks active.
                wi.Disposed += this.OnWorkItemLockWorkItemDisposed;
                this.ResetRelevantWorkItemLocks(wi.WorkItemAttributeKey);
                // Locks tied to the context object named "MainContext" are invalidated too,
                // because a new running work item can change the property comparison for those
                // conditions.
                ResetAllWorkItemContextLocks("MainContext");
            }
        }

        /// <summary>
        /// Reverses OnWorkItemRunStarted: stops tracking the work item, unsubscribes, and resets
        /// the same locks so they are evaluated without it.
        /// </summary>
        private void OnWorkItemLockWorkItemDisposed(object sender, EventArgs e)
        {
            WorkItemBase wi = sender as WorkItemBase;
            if ((wi != null) && this.runningWorkItems.Contains(wi))
            {
                this.runningWorkItems.Remove(wi);
                wi.Disposed -= this.OnWorkItemLockWorkItemDisposed;
                this.ResetRelevantWorkItemLocks(wi.WorkItemAttributeKey);
                ResetAllWorkItemContextLocks("MainContext");
            }
        }

        #endregion

        #region context object locks

        /// <summary>
        /// prüft, ob der zu dem Aktionsschlüssel gehörender Zustand eines Kontextobjektes eingehalten wird
        /// wenn die Bedingung nicht gegeben ist, wird eine Exception geworfen
        /// </summary>
        /// <param name="actionKey"></param>
        public void VerifyContextLockWithException(string actionKey)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            // The context lock is computed and cached first so BuildContextLockException can read
            // the matching condition.
            if (this.VerifyContextLock(actionKey))
            {
                ContextLockException ex = BuildContextLockException(actionKey);
                throw ex;
            }
        }

        /// <summary>
        /// prüft, ob der zu dem Aktionsschlüssel gehörende Zustand des Kontextobjektes eingehalten wird
        /// über einen Referenzparameter wird eine Performanceerhöhung erreicht
        /// </summary>
        /// <param name="actionKey"></param>
        /// <param name="actionStatus"></param>
        /// <returns></returns>
        public bool VerifyContextLock(string actionKey, CommandStatusQueryResult actionStatus)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            Guard.ArgumentNotNull(actionStatus, "actionStatus");
            if (this.VerifyContextLock(actionKey))
            {
                this.SetContextLockActionStatus(actionKey, actionStatus);
                return true;
            }
            SetDefaultActionStatus(actionStatus);
            return false;
        }

        /// <summary>
        /// Prüft, ob für den angeforderten Funktionsschlüssel eine Sperre zugeordent ist.
        /// </summary>
        /// <param name="actionKey">Der Funktionsschlüssel.</param>
        /// <returns></returns>
        public bool VerifyContextLock(string actionKey)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            bool actionLock;
            // Context lock evaluation reads contextObjects through reflection, so it runs under
            // the same lock as RegisterContextObject.
            lock (LockObject)
            {
                actionLock = this.GetContextLock(actionKey);
            }
            return actionLock;
        }

        /// <summary>
        /// fügt eine bedingung für die Ablaufsperre hinzu
        /// wenn ein Eintrag mit der eindeutigen ID vorhanden ist -> Exception
        /// </summary>
        /// <param name="condition"></param>
        public void AddContextLockCondition(ContextLockCondition condition)
        {
            // Creates the context lock for a new action key identifier or adds the condition to
            // the existing one; a duplicate condition key is rethrown as an IrwException.
            Guard.ArgumentNotNull(condition, "condition");
            try
            {
                lock (LockObject)
                {
                    if (!this.contextLocks.ContainsKey(condition.ActionKeyIdentifier))
                    {
                        this.contextLocks.Add(condition.ActionKeyIdentifier, new ContextLock(condition));
                    }
                    else
                    {
                        this.contextLocks[condition.ActionKeyIdentifier].Conditions.Add(condition.Key, condition);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new IrwException(string.Format(CultureInfo.InvariantCulture, "ContextLock: Duplicate Key {0} / {1}", this.keyIdentifierManager.GetKeyFromIdentifier(KeyIdentifierType.Action, condition.ActionKeyIdentifier), GetConditionKeyFromIdentifier(condition.Key)), ex);
            }

        }

        /// <summary>
        /// Entfernt eine bedingung aus den Kontextsperren
        /// </summary>
        /// <param name="condition"></param>
        public void RemoveContextLockCondition(ContextLockCondition condition)
        {
            // Removes the condition and drops the lock once it has no conditions; the cached
            // ActiveConditionKey is left as it is.
            Guard.ArgumentNotNull(condition, "condition");
            lock (LockObject)
            {
                if (this.contextLocks.ContainsKey(condition.ActionKeyIdentifier) && this.contextLocks[condition.ActionKeyIdentifier].Conditions.ContainsKey(condition.Key))
                {
                    this.contextLocks[condition.ActionKeyIdentifier].Conditions.Remove(condition.Key);
                    if (this.contextLocks[condition.ActionKeyIdentifier].Conditions.Count == 0)
                    {
                        this.contextLocks.Remove(condition.ActionKeyIdentifier);
                    }
                }
            }
        }

        /// <summary>
        /// Entfernt eine bedingung aus den Kontextsperren
        /// </summary>
        /// <param name="actionKey"></param>
        /// <param name="conditionKey"></param>
        public void RemoveContextLockCondition(string actionKey, string conditionKey)
        {
            // Resolves both keys and removes the stored condition object through the object
            // overload; unknown keys are ignored.
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            Guard.ArgumentNotNullOrEmptyString(conditionKey, "conditionKey");
            int actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
            int conditionKeyIdentifier = this.GetConditionKeyIdentifier(conditionKey);
            if (this.contextLocks.ContainsKey(actionKeyIdentifier) && this.contextLocks[actionKeyIdentifier].Conditions.ContainsKey(conditionKeyIdentifier))
            {
                this.RemoveContextLockCondition(this.contextLocks[actionKeyIdentifier].Conditions[conditionKeyIdentifier]);
            }
        }

        /// <summary>
        /// Registriert ein Kontextobjekt für die KontextSperren
        /// ein vorhandener Eintrag mit dem Schlüssel wird ersetzt
        /// zusätzlich wird sofort KontextSperren die dieses Kontextobjekt verwenden zurückgesetzt
        /// </summary>
        /// <param name="contextObjectKey"></param>
        /// <param name="contextObject"></param>
        public void RegisterContextObject(string contextObjectKey, object contextObject)
        {
            // Only the key is checked; a null object may be registered, and context checks then
            // treat that name like an unregistered one.
            Guard.ArgumentNotNullOrEmptyString(contextObjectKey, "contextObjectKey");
            lock (LockObject)
            {
                if (this.contextObjects.ContainsKey(contextObjectKey))
                {
                    this.contextObjects.Remove(contextObjectKey);
                }
                // Remove then Add replaces an existing registration.
                this.contextObjects.Add(contextObjectKey, contextObject);
                // Locks that depend on this object are reset right away, so the next check
                // compares against the new object's property values rather than a cached result.
                this.ResetRelevantContextLocks(contextObjectKey);
                ResetAllWorkItemContextLocks(contextObjectKey);
            }
        }

        /// <summary>
        /// Gibt ein Kontextobjekt aus der Verwaltungsliste zurück.
        /// </summary>
        /// <param name="contextObjectKey">Schlüssel des Kontextobjektes.</param>
        /// <returns></returns>
        public object GetContextObject(string contextObjectKey)
        {
            // Returns the registered object, or null when nothing is registered under the key.
            Guard.ArgumentNotNullOrEmptyString(contextObjectKey, "contextObjectKey");
            if (this.contextObjects.ContainsKey(contextObjectKey))
            {
                return this.contextObjects[contextObjectKey];
            }
            return null;
        }

        /// <summary>
        /// setzt alle Kontextsperren auf -undiscovered- zurück
        /// die Zustände werden wieder bei Bedarf gesetzt.
        /// </summary>
        public void ResetAllContextLocks()
        {
            // Puts every context lock back to -1 so the next check reads the context objects
            // again.
            lock (LockObject)
            {
                foreach (KeyValuePair<int, ContextLock> conditionEntry in this.contextLocks)
                {
                    UseCaseLockingManager.ResetContextLock(conditionEntry.Value);
                }
            }
        }

        /// <summary>
        /// Setzt für die angegebene Aktion die Kontextsperre zurück.
        /// </summary>
        /// <param name="contextObjectKey">Schlüssel des Kontextobjektes.</param>
        public void ResetAllContextLocks(string contextObjectKey)
        {
            // Resets context locks tied to this context object only; work item locks using the
            // same object are not reset here.
            Guard.ArgumentNotNullOrEmptyString(contextObjectKey, "contextObjectKey");
            lock (LockObject)
            {
                this.ResetRelevantContextLocks(contextObjectKey);
            }
        }

        /// <summary>
        /// setzt eine Kontextsperre auf -undiscovered- zurück
        /// die Zustände werden wieder bei Bedarf gesetzt.
        /// </summary>
        /// <param name="actionKey"></param>
        public void ResetContextLock(string actionKey)
        {
            // An action without a context lock is ignored.
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            int actionKeyIdentifier;
            lock (LockObject)
            {
                actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
                if (this.contextLocks.ContainsKey(actionKeyIdentifier))
                {
                    UseCaseLockingManager.ResetContextLock(this.contextLocks[actionKeyIdentifier]);
                }
            }
        }

        /// <summary>
        /// Lists each action with a context lock and its cached state as text.
        /// </summary>
        public DataSet GetDiagnosticsContextLockDataSet()
        {
            DataSet dataSet = new DataSet();
            dataSet.Locale = CultureInfo.InvariantCulture;
            DataTable dataTable = new DataTable();
            dataTable.Locale = CultureInfo.InvariantCulture;
            dataTable.Columns.Add("ActionKey");
            dataTable.Columns.Add("ActiveConditionKey");
            foreach(KeyValuePair<int, ContextLock> item in contextLocks)
            {
                dataTable.Rows.Add(new object[]{this.keyIdentifierManager.GetKeyFromIdentifier(KeyIdentifierType.Action, item.Key), GetConditionKeyFromIdentifier(item.Value.ActiveConditionKey)});
            }
            dataSet.Tables.Add(dataTable);
            return dataSet;
        }

        /// <summary>
        /// One row per registered context object with its runtime type name.
        /// </summary>
        public DataSet GetDiagnosticsContextObjectDataSet()
        {
            DataSet dataSet = new DataSet();
            dataSet.Locale = CultureInfo.InvariantCulture;
            DataTable dataTable = new DataTable();
            dataTable.Locale = CultureInfo.InvariantCulture;
            dataTable.Columns.Add("Key");
            dataTable.Columns.Add("Type");
            foreach(KeyValuePair<string, object> item in contextObjects)
            {
                dataTable.Rows.Add(new object[]{item.Key, item.Value.GetType().ToString()});
            }
            dataSet.Tables.Add(dataTable);
            return dataSet;
        }

        /// <summary>
        /// One row per context condition of the given action; an action without a context lock
        /// yields an empty table.
        /// </summary>
        public DataSet GetDiagnosticsContextLockConditionDataSet(string actionKey)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            DataSet dataSet = new DataSet();
            dataSet.Locale = CultureInfo.InvariantCulture;
            DataTable dataTable = new DataTable();
            dataTable.Locale = CultureInfo.InvariantCulture;
            dataTable.Columns.Add("Key");
            dataTable.Columns.Add("Derivate");
            dataTable.Columns.Add("ContextObjectKey");
            dataTable.Columns.Add("PropertyName");
            dataTable.Columns.Add("PropertyValue");
            dataTable.Columns.Add("CompareOperator");
            dataTable.Columns.Add("LockStatus");
            dataTable.Columns.Add("MessageId");
            dataTable.Columns.Add("MessageObjectExists");
            int actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
            if (this.contextLocks.ContainsKey(actionKeyIdentifier))
            {
                foreach (ContextLockCondition condition in this.contextLocks[actionKeyIdentifier].Conditions.Values)
                {
                    bool messageObjectExists =  false;
                    if (condition.MessageObject != null)
                    {
                        messageObjectExists = true;
                    }
                    dataTable.Rows.Add(new object[]{GetConditionKeyFromIdentifier(condition.Key), condition.Derivate, condition.ContextObjectKey, condition.PropertyName, condition.PropertyValue, condition.CompareOperator.ToString(), condition.LockStatus.ToString(), condition.MessageId, messageObjectExists.ToString()});
                }
            }
            dataSet.Tables.Add(dataTable);
            return dataSet;
        }

        /// <summary>
        /// Maps the matching context condition's LockStatus like the other kinds; with no cached
        /// match or no lock the status is set active.
        /// </summary>
        private void SetContextLockActionStatus(string actionKey, CommandStatusQueryResult statusResult)
        {
            int actionKeyIdentifier = GetActionKeyIdentifier(actionKey);
            // die Suche nach der aktuell zutreffenden Sperrbedingung ist notwendig,
            // da Verhalten abhängig von mehreren Bedingungen eintritt möglich ist
            if (this.contextLocks.ContainsKey(actionKeyIdentifier))
            {
                ContextLockCondition contextLockCondition = GetActiveContextLockCondition(this.contextLocks[actionKeyIdentifier]);
                if (contextLockCondition != null)
                {
                    switch (contextLockCondition.LockStatus)
                    {
                        case LockStatus.Executable:
                            ActionStatusDefault.SetActive(statusResult);
                            break;
                        case LockStatus.Invisible:
                            ActionStatusDefault.SetInvisible(statusResult);
                            break;
                        case LockStatus.Disabled:
                        default:
                            ActionStatusDefault.SetInactive(statusResult);
                            break;
                    }
                }
                else
                {
                    ActionStatusDefault.SetActive(statusResult);
                }
            }
            else
            {
                ActionStatusDefault.SetActive(statusResult);
            }
        }

        /// <summary>
        /// Returns the condition stored under the cached key, or null while the lock is
        /// undiscovered or off.
        /// </summary>
        private static ContextLockCondition GetActiveContextLockCondition(ContextLock contextLock)
        {
            // die Suche nach der aktuell zutreffenden Sperrbedingung ist notwendig,
            // da Verhalten abhängig von mehreren Bedingungen eintritt möglich ist
            if (contextLock.ActiveConditionKey > 0)
            {
                return contextLock.Conditions[contextLock.ActiveConditionKey];
            }
            // Vorsicht beim Puffern des Eintrags der zutreffenden Bedingung, da die Bedingungen teilweise
            // abhängig von Werten des Objektes zutreffen
            return null;
        }

        /// <summary>
        /// setzt die KontextSperre zurück
        /// </summary>
        /// <param name="contextLock"></param>
        private static void ResetContextLock(ContextLock contextLock)
        {
            // -1 marks the lock as undiscovered; GetContextLock recomputes it on the next call.
            if (contextLock != null)
            {
                contextLock.ActiveConditionKey = -1;
            }
        }

        /// <summary>
        /// setzt alle Kontextsperren zum Kontextobjekt auf -undiscovered- zurück
        /// die Zustände werden wieder bei Bedarf gesetzt.
        /// </summary>
        /// <param name="contextObjectKey"></param>
        private void ResetRelevantContextLocks(string contextObjectKey)
        {
            // Only locks already evaluated are reset; a lock is reset as soon as one of its
            // conditions reads the given context object.
            foreach (KeyValuePair<int, ContextLock> contextLockEntry in this.contextLocks)
            {
                if (contextLockEntry.Value.ActiveConditionKey >= 0)
                {
                    foreach (KeyValuePair<int, ContextLockCondition> condEntry in contextLockEntry.Value.Conditions)
                    {
                        if (condEntry.Value.ContextObjectKey == contextObjectKey)
                        {
                            UseCaseLockingManager.ResetContextLock(contextLockEntry.Value);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// prüft einen Aktionsschlüssel anhand seiner Kontext- und der aktuellen Systemkonfiguration
        /// </summary>
        /// <param name="actionKey"></param>
        /// <returns></returns>
        private bool GetContextLock(string actionKey)
        {
            // Actions without a context lock are not locked by this kind.
            int actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
            if (!this.contextLocks.ContainsKey(actionKeyIdentifier))
            {
                return false;
            }
            return this.GetContextLock(this.contextLocks[actionKeyIdentifier]);
        }

        /// <summary>
        /// prüft die Sperr-Bedingung eines Keys anhand seiner und der allgemeinen Systemkonfiguration
        /// </summary>
        /// <param name="contextLock"></param>
        /// <returns></returns>
        private bool GetContextLock(ContextLock contextLock)
        {
            // wird der Eintrag noch nicht verwendet oder wurde er zurückgesetzt ....
            if (contextLock.ActiveConditionKey < 0)
            {
                // Recomputation runs only after a reset or on first use, so a change to a
                // registered object's properties is seen only after RegisterContextObject or a
                // reset method runs.
                this.UpdateContextLock(contextLock);
            }

            if (contextLock.ActiveConditionKey == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prüft alle Bedingungen einer KontextSperre und setzt den Zustand auf die erste Zutreffende Bedingung
        /// </summary>
        /// <param name="contextLock"></param>
        private void UpdateContextLock(ContextLock contextLock)
        {
            // die erste gefundene Stufe wird verwendet, um die gegebene Ziustgarantie beizubehalten
            foreach (KeyValuePair<int, ContextLockCondition> conditionEntry in contextLock.Conditions)
            {
                // Here the first derivat-relevant condition that matches wins and ends the scan,
                // unlike the availability, work item and derivat updates, which can let a later
                // match replace an earlier one.
                if (this.IsDerivatRelevant(conditionEntry.Value.Derivate) && this.VerifyContextLockCondition(conditionEntry.Value))
                {
                    contextLock.ActiveConditionKey = conditionEntry.Value.Key;
                    break;
                }
            }

            // kein Rechtszustand gefunden, dann ist der Lock ausgeschaltet
            if (contextLock.ActiveConditionKey < 0)
            {
                // No relevant condition matched, so the lock is recorded as evaluated and off.
                contextLock.ActiveConditionKey = 0;
            }
        }

        /// <summary>
        /// KontextsperrenBedingung prüfen
        /// ermittelt den relevanten Contextwert aus den "ContextObjects" und den Vergleichswert zum Aufruf der gemeinsamen Vergleichsfunktion
        /// `</summary>
        /// <param name="contextLockCondition"></param>
        /// <returns></returns>
        private bool VerifyContextLockCondition(ContextLockCondition contextLockCondition)
        {
            // An unregistered or null context object gives false, so the condition does not lock.
            object objectToCheck = null;
            if (this.contextObjects.ContainsKey(contextLockCondition.ContextObjectKey))
            {
                objectToCheck = this.contextObjects[contextLockCondition.ContextObjectKey];
            }

            if (objectToCheck != null)
            {
                // The property is found by name among public and non-public instance properties.
                PropertyInfo propertyInfo = objectToCheck.GetType().GetProperty(contextLockCondition.PropertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (propertyInfo != null)
                {
                    IComparable propertyValue = propertyInfo.GetValue(objectToCheck, null) as IComparable;
                    if (propertyValue != null)
                    {
                        // The configured text is converted to the property's type with the
                        // invariant culture; a value that cannot be converted makes
                        // Convert.ChangeType throw out of the Verify call. For example, property
                        // value 5, PropertyValue "3" and operator Equals give a positive
                        // comparison result, and Equals then locks.
                        int compareResult = propertyValue.CompareTo(Convert.ChangeType(contextLockCondition.PropertyValue, propertyInfo.PropertyType, CultureInfo.InvariantCulture));
                        //compareResult: <0 wenn tatsächlicher Wert kleiner als Bedingungswert
                        //compareResult: =0 wenn tatsächlicher Wert gleich dem Bedingungswert
                        //compareResult: >0 wenn tatsächlicher Wert größer als Bedingungswert
                        return UseCaseLockingManager.GetLockStatusFromCompareResult(compareResult, contextLockCondition.CompareOperator);
                    }
                    // A null or non-IComparable property value does not lock.
                    return false;
                }
                // A property name not found on the registered object is traced and thrown rather
                // than treated as unlocked.
                IrwException ex = new IrwException(string.Format(CultureInfo.InvariantCulture, "Could not get PropertyInfo of ContextLockObject Key:{0} PropertyName:{1}",
                                                                    contextLockCondition.ContextObjectKey, contextLockCondition.PropertyName));
                Tracer.Error(TraceCategories.Default, ex);
                throw ex;
            }
            return false;
        }

        /// <summary>
        /// baut ein KontextSperrenAusnahmeobjekt für einen bestimmten Schlüssel auf
        /// </summary>
        /// <param name="actionKey"></param>
        /// <returns></returns>
        private ContextLockException BuildContextLockException(string actionKey)
        {
            ContextLockException ex = new ContextLockException();
            ex.LockedFunction = actionKey;

            int actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
            // Kontextsperr-Objekt nachschlagen
            if (this.contextLocks.ContainsKey(actionKeyIdentifier))
            {
                ContextLock contextLock = this.contextLocks[actionKeyIdentifier];
                // Relies on the cached match from the preceding VerifyContextLock; without a known
                // matching condition the exception carries only the action key.
                if ((contextLock.ActiveConditionKey > 0) && contextLock.Conditions.ContainsKey(contextLock.ActiveConditionKey))
                {
                    ContextLockCondition activContextLockCondition = contextLock.Conditions[contextLock.ActiveConditionKey];

                    // Die Übergabe des korrekten Parameters MessageID aus dem Kontextlock
                    if (activContextLockCondition.MessageId != UseCaseLockingManager.DefaultMessageIdToken)
                    {
                        ex.MessageObject = this.messageManager.GetMessageObject(activContextLockCondition.MessageId);
                    }
                    else
                    {
                        ex.MessageObject = this.messageManager.GetMessageObject("Torderel.Irw.Basis.10076");
                    }

                    ex.LockReason = string.Format(CultureInfo.InvariantCulture, "{0} - {1} {2} {3} Derivate:{4}", GetConditionKeyFromIdentifier(activContextLockCondition.Key)
                                                  , activContextLockCondition.PropertyName, activContextLockCondition.CompareOperator, activContextLockCondition.PropertyValue
                                                  , activContextLockCondition.Derivate);
                }
            }
            return ex;
        }
        #endregion

        #region derivat locks

        /// <summary>
        /// verifiziert anhand des aktuellen Derivates, ob eine Kondition verfügbar ist (selbe Behandlung anderer Sperren wenn !verfügbar)
        /// prüft, ob der zu dem Aktionsschlüssel gehörende Derivatszustand einer bzw. mehrer Sperrbedingungen entspricht
        /// wenn die Bedingung nicht gegeben ist, wird eine Exception geworfen
        /// </summary>
        /// <param name="actionKey"></param>
        public void VerifyDerivatLockWithException(string actionKey)
        {
            // Only runs the check; argument validation happens inside VerifyDerivatLock.
            if (this.VerifyDerivatLock(actionKey))
            {
                DerivatLockException ex = BuildDerivatLockException(actionKey);
                throw ex;
            }
        }

        /// <summary>
        /// Legt den aktuellen Derivatsstring fest
        /// wenn der Derivatsstring nicht dem bisher gültigen entspricht
        /// werden alle DerivatsLocks zurückgesetzt
        /// </summary>
        public string CurrentDerivat
        {
            // Returns the derivat used by IsDerivatRelevant and UpdateDerivatLock; it starts as an
            // empty string.
            get
            {
                return this.currentDerivat;
            }
            set
            {
                // A null value is ignored, and so is the current value, compared case-sensitively.
                // A different value first resets all derivat locks, then is stored, both under the
                // lock so no check sees a mix of the two. Cached results of the other lock kinds,
                // which also filter by derivat, stay until their own reset methods run.
                lock (LockObject)
                {
                    if (value != null && !value.Equals(this.currentDerivat))
                    {
                        this.ResetAllDerivatLocks();
                        this.currentDerivat = value;
                    }
                }
            }
        }

        /// <summary>
        /// prüft, ob der zu dem Aktionsschlüssel gehörende Derivatszustand einer bzw. mehrer Sperrbedingungen entspricht
        /// über einen Referenzparameter wird eine Performanceerhöhung erreicht
        /// </summary>
        /// <param name="actionKey"></param>
        /// <param name="actionStatus"></param>
        /// <returns></returns>
        public bool VerifyDerivatLock(string actionKey, CommandStatusQueryResult actionStatus)
        {
            // The status comes from the matching derivat condition's LockStatus via
            // SetDerivatLockActionStatus.
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            Guard.ArgumentNotNull(actionStatus, "actionStatus");
            if (this.VerifyDerivatLock(actionKey))
            {
                this.SetDerivatLockActionStatus(actionKey, actionStatus);
                return true;
            }
            SetDefaultActionStatus(actionStatus);
            return false;
        }

        /// <summary>
        /// Prüft, ob für den angeforderten Funktionsschlüssel eine Sperre zugeordent ist.
        /// </summary>
        /// <param name="actionKey">Der Funktionsschlüssel.</param>
        /// <returns></returns>
        public bool VerifyDerivatLock(string actionKey)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            bool actionLock;
            // Evaluation updates the cached state of the derivat lock, so it runs under the shared
            // lock.
            lock (LockObject)
            {
                actionLock = this.GetDerivatLock(actionKey);
            }
            return actionLock;
        }

        /// <summary>
        /// fügt eine bedingung für die Derivatssperre hinzu
        /// wenn ein Eintrag mit der eindeutigen ID vorhanden ist -> Exception
        /// </summary>
        /// <param name="condition"></param>
        public void AddDerivatLockCondition(DerivatLockCondition condition)
        {
            // Creates the derivat lock for a new action key identifier or adds the condition to
            // the existing one; a duplicate condition key is rethrown as an IrwException.
            Guard.ArgumentNotNull(condition, "condition");
            try
            {
                lock (LockObject)
                {
                    if (!this.derivatLocks.ContainsKey(condition.ActionKeyIdentifier))
                    {
                        this.derivatLocks.Add(condition.ActionKeyIdentifier, new DerivatLock(condition));
                    }
                    else
                    {
                        this.derivatLocks[condition.ActionKeyIdentifier].Conditions.Add(condition.Key, condition);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new IrwException(string.Format(CultureInfo.InvariantCulture, "DerivatLock: Duplicate Key {0} / {1}", this.keyIdentifierManager.GetKeyFromIdentifier(KeyIdentifierType.Action, condition.ActionKeyIdentifier), GetConditionKeyFromIdentifier(condition.Key)), ex);
            }
        }

        /// <summary>
        /// Entfernt eine bedingung aus den Deriavtssperren
        /// </summary>
        /// <param name="condition"></param>
        public void RemoveDerivatLockCondition(DerivatLockCondition condition)
        {
            // Removes the condition and drops the lock once it has no conditions; the cached
            // ActiveConditionKey is left as it is.
            Guard.ArgumentNotNull(condition, "condition");
            lock (LockObject)
            {
                if (this.derivatLocks.ContainsKey(condition.ActionKeyIdentifier) && this.derivatLocks[condition.ActionKeyIdentifier].Conditions.ContainsKey(condition.Key))
                {
                    this.derivatLocks[condition.ActionKeyIdentifier].Conditions.Remove(condition.Key);
                    if (this.derivatLocks[condition.ActionKeyIdentifier].Conditions.Count == 0)
                    {
                        this.derivatLocks.Remove(condition.ActionKeyIdentifier);
                    }
                }
            }
        }

        /// <summary>
        /// Entfernt eine bedingung aus den Deriavtssperren
        /// </summary>
        /// <param name="actionKey"></param>
        /// <param name="conditionKey"></param>
        public void RemoveDerivatLockCondition(string actionKey, string conditionKey)
        {
            // Resolves both keys and removes the stored condition object through the object
            // overload; unknown keys are ignored.
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            Guard.ArgumentNotNullOrEmptyString(conditionKey, "conditionKey");
            int actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
            int conditionKeyIdentifier = this.GetConditionKeyIdentifier(conditionKey);
            if (this.derivatLocks.ContainsKey(actionKeyIdentifier) && this.derivatLocks[actionKeyIdentifier].Conditions.ContainsKey(conditionKeyIdentifier))
            {
                this.RemoveDerivatLockCondition(this.derivatLocks[actionKeyIdentifier].Conditions[conditionKeyIdentifier]);
            }
        }

        /// <summary>
        /// setzt alle Derivatssperren auf -undiscovered- zurück
        /// die Zustände werden wieder bei Bedarf gesetzt.
        /// </summary>
        public void ResetAllDerivatLocks()
        {
            // Puts every derivat lock back to -1; the CurrentDerivat setter calls this before
            // storing a new derivat.
            lock (LockObject)
            {
                foreach (KeyValuePair<int, DerivatLock> conditionEntry in this.derivatLocks)
                {
                    UseCaseLockingManager.ResetDerivatLock(conditionEntry.Value);
                }
            }
        }

        /// <summary>
        /// setzt eine Derivatssperre auf -undiscovered- zurück
        /// die Zustände werden wieder bei Bedarf gesetzt.
        /// </summary>
        /// <param name="actionKey"></param>
        public void ResetDerivatLock(string actionKey)
        {
            // An action without a derivat lock is ignored.
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            int actionKeyIdentifier;
            lock (LockObject)
            {
                actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
                if (this.derivatLocks.ContainsKey(actionKeyIdentifier))
                {
                    UseCaseLockingManager.ResetDerivatLock(this.derivatLocks[actionKeyIdentifier]);
                }
            }
        }

        /// <summary>
        /// Lists each action with a derivat lock and its cached state as text.
        /// </summary>
        public DataSet GetDiagnosticsDerivatLockDataSet()
        {
            DataSet dataSet = new DataSet();
            dataSet.Locale = CultureInfo.InvariantCulture;
            DataTable dataTable = new DataTable();
            dataTable.Locale = CultureInfo.InvariantCulture;
            dataTable.Columns.Add("ActionKey");
            dataTable.Columns.Add("ActiveConditionKey");
            foreach(KeyValuePair<int, DerivatLock> item in derivatLocks)
            {
                dataTable.Rows.Add(new object[]{this.keyIdentifierManager.GetKeyFromIdentifier(KeyIdentifierType.Action, item.Key), GetConditionKeyFromIdentifier(item.Value.ActiveConditionKey)});
            }
            dataSet.Tables.Add(dataTable);
            return dataSet;
        }

        /// <summary>
        /// One row per derivat condition of the given action; an action without a derivat lock
        /// yields an empty table.
        /// </summary>
        public DataSet GetDiagnosticsDerivatConditionDataSet(string actionKey)
        {
            Guard.ArgumentNotNullOrEmptyString(actionKey, "actionKey");
            DataSet dataSet = new DataSet();
            dataSet.Locale = CultureInfo.InvariantCulture;
            DataTable dataTable = new DataTable();
            dataTable.Locale = CultureInfo.InvariantCulture;
            dataTable.Columns.Add("Key");
            dataTable.Columns.Add("CompareOperator");
            dataTable.Columns.Add("Derivat");
            dataTable.Columns.Add("LockStatus");
            dataTable.Columns.Add("MessageId");
            dataTable.Columns.Add("MessageObjectExists");
            int actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
            if (this.derivatLocks.ContainsKey(actionKeyIdentifier))
            {
                foreach(DerivatLockCondition condition in this.derivatLocks[actionKeyIdentifier].Conditions.Values)
                {
                    bool messageObjectExists =  false;
                    if (condition.MessageObject != null)
                    {
                        messageObjectExists = true;
                    }
                    dataTable.Rows.Add(new object[]{GetConditionKeyFromIdentifier(condition.Key), condition.CompareOperator.ToString(), condition.Derivat, condition.LockStatus.ToString(), condition.MessageId, messageObjectExists.ToString()});
                }
            }
            dataSet.Tables.Add(dataTable);
            return dataSet;
        }


        /// <summary>
        /// setzt eine derivabtsabhängige Sperre zurück
        /// </summary>
        /// <param name="derivatLock"></param>
        static private void ResetDerivatLock(DerivatLock derivatLock)
        {
            // -1 marks the lock as undiscovered; GetDerivatLock recomputes it on the next call.
            if (derivatLock != null)
            {
                derivatLock.ActiveConditionKey = -1;
            }
        }

        /// <summary>
        /// prüft einen Aktionsschlüssel anhand seiner Derivatsabhängigkieten und der aktuellen Systemkonfiguration
        /// wenn die formal berechtigte Ident-Ausnahmenliste Einträge enthält, werden diese zuerst geprüft
        /// </summary>
        /// <param name="actionKey"></param>
        /// <returns></returns>
        private bool GetDerivatLock(string actionKey)
        {
            // Actions in the configured exclusion list count as locked before any derivat
            // condition is looked at; they have no cached condition, so their exception and status
            // carry no condition details.
            if (this.konfigurationsManager.ExcludedActions != null && this.konfigurationsManager.ExcludedActions.Contains(actionKey))
            {
                return true;
            }
            int actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
            // Actions without a derivat lock are not locked by this kind.
            return this.derivatLocks.ContainsKey(actionKeyIdentifier) && this.GetDerivatLock(this.derivatLocks[actionKeyIdentifier]);

        }

        /// <summary>
        /// Berechnet den Zustand einer Derivatssperre anhand der Derivatsabhängigkeiten und der aktuellen Systemkonfiguration
        /// </summary>
        /// <param name="derivatLock"></param>
        /// <returns></returns>
        private bool GetDerivatLock(DerivatLock derivatLock)
        {
            // wird der Eintrag noch nicht verwendet oder wurde er zurückgesetzt ....
            if (derivatLock.ActiveConditionKey < 0)
            {
                // While the current derivat is empty, UpdateDerivatLock leaves the value at -1, so
                // this method reports the lock as applying and re-evaluates on each call until a
                // derivat is set.
                UpdateDerivatLock(derivatLock);
            }

            if (derivatLock.ActiveConditionKey == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prüft alle Bedingungen einer Derivatssperre und setzt den Zustand auf die letzte zutreffende Bedingung
        /// </summary>
        /// <param name="derivatLock"></param>
        private void UpdateDerivatLock(DerivatLock derivatLock)
        {
            // Conditions are compared only once a current derivat is known.
            if (!string.IsNullOrEmpty(this.currentDerivat))
            {
                // die letze gefundene Stufe wird verwendet um auch invers verlaufende Abhängigkeiten zuzulassen ...
                foreach (KeyValuePair<int, DerivatLockCondition> conditionEntry in derivatLock.Conditions)
                {
                    // The condition's derivat is the left operand, so the result is the ordinal
                    // comparison of the condition value against the current derivat. For example,
                    // condition "B" with Equals and current derivat "B" gives 0,
                    // GetLockStatusFromCompareResult returns false, and the negation makes this
                    // condition the match.
                    int compareResult = String.Compare(conditionEntry.Value.Derivat, this.currentDerivat, StringComparison.Ordinal);
                    if (!GetLockStatusFromCompareResult(compareResult, conditionEntry.Value.CompareOperator))
                    {
                        // The operator result is negated here, unlike the other lock kinds. No
                        // break follows, so the last matching condition in enumeration order
                        // becomes the active one.
                        derivatLock.ActiveConditionKey = conditionEntry.Key;
                    }
                }

                // kein Rechtszustand gefunden, dann ist der Lock ausgeschaltet
                if (derivatLock.ActiveConditionKey < 0)
                {
                    // No condition matched, so the lock is recorded as evaluated and off.
                    derivatLock.ActiveConditionKey = 0;
                }
            }
        }

        /// <summary>
        /// Maps the matching derivat condition's LockStatus like the other kinds; with no cached
        /// match, including excluded actions and the undiscovered state, the status is set active.
        /// </summary>
        private void SetDerivatLockActionStatus(string actionKey, CommandStatusQueryResult statusResult)
        {
            int actionKeyIdentifier = GetActionKeyIdentifier(actionKey);
            // die Suche nach der aktuell zutreffenden Sperrbedingung ist notwendig,
            // da ein mehrstufiges Derivatsverhalten möglich ist
            if (this.derivatLocks.ContainsKey(actionKeyIdentifier))
            {
                DerivatLockCondition activeDerivatLockCondition = GetActiveDerivatLockCondition(this.derivatLocks[actionKeyIdentifier]);
                if (activeDerivatLockCondition != null)
                {
                    switch (activeDerivatLockCondition.LockStatus)
                    {
                        case LockStatus.Executable:
                            ActionStatusDefault.SetActive(statusResult);
                            break;
                        case LockStatus.Invisible:
                            ActionStatusDefault.SetInvisible(statusResult);
                            break;
                        case LockStatus.Disabled:
                        default:
                            ActionStatusDefault.SetInactive(statusResult);
                            break;
                    }
                }
                else
                {
                    ActionStatusDefault.SetActive(statusResult);
                }
            }
            else
            {
                ActionStatusDefault.SetActive(statusResult);
            }
        }

        /// <summary>
        /// Returns the condition stored under the cached key, or null while the lock is
        /// undiscovered or off.
        /// </summary>
        private static DerivatLockCondition GetActiveDerivatLockCondition(DerivatLock derivatLock)
        {
            // die Suche nach der aktuell zutreffenden Sperrbedingung ist notwendig,
            // da ein mehrstufiges Derivatsverhalten möglich ist
            if (derivatLock.ActiveConditionKey > 0)
            {
                return derivatLock.Conditions[derivatLock.ActiveConditionKey];
            }
            // Vorsicht beim Puffern des Eintrags der zutreffenden Bedingung, da die Bedingungen teilweise
            // abhängig von Werten des Objektes zutreffen
            return null;
        }

        /// <summary>
        /// baut ein DerivatsLockException Objekt auf
        /// an dieser Stelle wird das Objekt zutreffender Bedingung ermittelt (eventuelles overhead)
        /// </summary>
        /// <param name="actionKey"></param>
        /// <returns></returns>
        private DerivatLockException BuildDerivatLockException(string actionKey)
        {
            DerivatLockException ex = new DerivatLockException();
            ex.LockedFunction = actionKey;

            int actionKeyIdentifier = this.GetActionKeyIdentifier(actionKey);
            // Das aktuelle Objekt holen
            if (this.derivatLocks.ContainsKey(actionKeyIdentifier))
            {
                DerivatLock derivatLock = this.derivatLocks[actionKeyIdentifier];
                // Relies on the cached match from the preceding VerifyDerivatLock; without a known
                // matching condition the exception carries only the action key.
                if ((derivatLock.ActiveConditionKey > 0) && derivatLock.Conditions.ContainsKey(derivatLock.ActiveConditionKey))
                {
                    DerivatLockCondition activeDerivatLockCondition = derivatLock.Conditions[derivatLock.ActiveConditionKey];

                    // Die Übergabe des korrekten Parameters MessageID aus dem Derivatslock
                    if (activeDerivatLockCondition.MessageId != UseCaseLockingManager.DefaultMessageIdToken)
                    {
                        ex.MessageObject = this.messageManager.GetMessageObject(activeDerivatLockCondition.MessageId);
                    }
                    else
                    {
                        ex.MessageObject = this.messageManager.GetMessageObject("Torderel.Irw.Basis.10032");
                    }

                    // The reason text names the condition, the condition's action key, its
                    // operator and its derivat.
                    ex.LockReason = string.Format(CultureInfo.InvariantCulture, "{0} - {1} {2} {3}", GetConditionKeyFromIdentifier(activeDerivatLockCondition.Key)
                                                  , this.keyIdentifierManager.GetKeyFromIdentifier(KeyIdentifierType.Action, activeDerivatLockCondition.ActionKeyIdentifier)
                                                  , activeDerivatLockCondition.CompareOperator, activeDerivatLockCondition.Derivat);
                }
            }
            return ex;
        }
        #endregion


        #region Private Workflow lockingmanager
        /// <summary>
        /// Returns the lock manager held by a dedicated child work item of parentWorkItem, so a
        /// workflow can get locking state separate from this instance; returns null when no parent
        /// is given or the child cannot be obtained.
        /// </summary>
        public IUseCaseLockingManager GetPrivateInstance(WorkItem parentWorkItem)
        {
            if (parentWorkItem == null)
            {
                return null;
            }
            // A root work item is rejected with an exception; a child must belong to a nested work
            // item.
            if (parentWorkItem.Equals(parentWorkItem.RootWorkItem))
            {
                throw new IrwException("UseCaseLockingManager - GetPrivateInstance: The parent work item should not be the root work item!");
            }
            IWorkItemManager workItemManager = parentWorkItem.Services.Get<IWorkItemManager>();
            if (workItemManager != null)
            {
                // The child work item is looked up under a fixed id through the parent's
                // IWorkItemManager.
                IPrivateUseCaseLockingWorkItem privateWorkItem = workItemManager.GetWorkItem(parentWorkItem, "Torderel.Irw.AppFrame.PrivateUseCaseLockingWorkItem") as IPrivateUseCaseLockingWorkItem;
                if (privateWorkItem != null)
                {
                    //Eklicites aufsetzen eines WorkItems 
                    if (!privateWorkItem.IsRunStarted)
                    {
                        // The work item is started here if needed, since its
                        // PrivateUseCaseLockingManager is read right after.
                        privateWorkItem.Run();
                    }
                    return privateWorkItem.PrivateUseCaseLockingManager;
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Runs on the publishing thread whenever a configuration context is added, and applies the
        /// setup found in it on top of the existing conditions.
        /// </summary>
        [EventSubscription("topic://IConfigurationContextManager/ConfigurationContextAdded", ThreadOption.Publisher)]
        public void OnComponentContextAdded(object sender, ConfigurationContextEventArgs eventArgs)
        {
            Guard.ArgumentNotNull(eventArgs, "eventArgs");
            UseCaseLockingManagerSetup setup;
            if (this.configurationManager.TryRead(out setup, eventArgs.ConfigurationContext))
            {
                // ApplySetup is called directly, so setupLoaded does not block it and the default
                // lock statuses from the first Setup stay in place; a condition key that repeats
                // one already registered for the same action throws from the Add… method.
                this.ApplySetup(setup);
            }
        }
        #endregion
}
}
