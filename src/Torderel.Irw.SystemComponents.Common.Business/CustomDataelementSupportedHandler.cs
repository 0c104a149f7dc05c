/*
 * Records calls that configure custom data elements (format strings, nation dependency, null text
 * and value, grid conversion, work item) as numbered setting actions through
 * HandlerBase.AddSettingAction, rather than applying them at once. ExecuteAction later turns one
 * recorded action back into the matching call on a given ICustomDataelementSupported target. It
 * reads each parameter by position and casts it, so each setter and its switch case must agree on
 * argument order and types. Reading WorkItem locks LockCollection and asks the first element of
 * InnerCollection.
 */
using System;
using Torderel.Framework.Data;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Dataelements;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.Common.Business
{
    internal class CustomDataelementSupportedHandler : HandlerBase<ICustomDataelementSupported>, ICustomDataelementSupported
    {
        /// <summary>
        /// Method ids stored in each recorded action and used by ExecuteAction's switch; every
        /// setter must pass the id whose case makes the same call.
        /// </summary>
        private struct Actions
        {
            public const int SetDisplayFormatString = 1;
            public const int SetFormatString = 2;
            public const int SetNationDependency = 3;
            public const int SetNewDataelement = 4;
            public const int SetNullText = 5;
            public const int SetNullValue = 6;
            public const int WorkItem_set = 7;
            public const int UseGridConversion = 8;
        }

        #region ICustomDataelementSupported Members

        /// <summary>
        /// Replays one recorded action on the target: MethodId picks the call and Parameters
        /// supplies its arguments in the order the setter passed them to AddSettingAction.
        /// </summary>
        protected override void ExecuteAction(ICustomDataelementSupported customDeSupported, Action action)
        {
            Guard.ArgumentNotNull(customDeSupported, "customDeSupported");
            Guard.ArgumentNotNull(action, "action");
            Guard.ArgumentNotNull(action.Parameters, "action.Parameters");
            switch (action.MethodId)
            {
                case Actions.SetDisplayFormatString:
                    // Example: SetDisplayFormatString("Price", "N2", true) stores ["Price", "N2",
                    // true], read here as Parameters[0..2]; changing the order on one side makes
                    // these casts fail or pass the wrong values.
                    customDeSupported.SetDisplayFormatString((string)action.Parameters[0], (string)action.Parameters[1], (bool)action.Parameters[2]);
                    break;
                case Actions.SetFormatString:
                    customDeSupported.SetFormatString((string)action.Parameters[0], (string)action.Parameters[1]);
                    break;
                case Actions.SetNationDependency:
                    customDeSupported.SetNationDependency((string)action.Parameters[0], (string)action.Parameters[1]);
                    break;
                case Actions.SetNewDataelement:
                    customDeSupported.SetNewDataelement((string)action.Parameters[0], (IDataelement)action.Parameters[1]);
                    break;
                case Actions.SetNullText:
                    customDeSupported.SetNullText((string)action.Parameters[0], (string)action.Parameters[1]);
                    break;
                case Actions.SetNullValue:
                    // The null value is passed through without a cast because the setter accepts
                    // any object.
                    customDeSupported.SetNullValue((string)action.Parameters[0], action.Parameters[1]);
                    break;
                case Actions.WorkItem_set:
                    customDeSupported.WorkItem = (WorkItem)action.Parameters[0];
                    break;
                case Actions.UseGridConversion:
                    customDeSupported.SetUseGridConversion((string)action.Parameters[0], (bool)action.Parameters[1]);
                    break;
                default:
                    // Ids with no case, such as 0 or 9, end up here and throw instead of being
                    // ignored.
                    throw new InvalidOperationException("Unkown methodid " + action.MethodId + " of ICustomDataelementSupported");
            }
        }
        public int CountCustomDeSupported
        {
            get { return InnerCollection.Count; }
        }

        /// <summary>
        /// Nothing is applied here; the call is only recorded under its id with arguments in the
        /// order that ExecuteAction expects.
        /// </summary>
        public void SetDisplayFormatString(string propertyName, string token, bool overwriteExisting)
        {
            this.AddSettingAction(Actions.SetDisplayFormatString, propertyName, token, overwriteExisting);
        }

        public void SetFormatString(string propertyName, string formatString)
        {
            this.AddSettingAction(Actions.SetFormatString, propertyName, formatString);
        }

        public void SetNationDependency(string propertyName, string nationDependency)
        {
            this.AddSettingAction(Actions.SetNationDependency, propertyName, nationDependency);
        }

        public void SetNewDataelement(string propertyName, IDataelement newDataelement)
        {
            this.AddSettingAction(Actions.SetNewDataelement, propertyName, newDataelement);
        }

        public void SetNullText(string propertyName, string nullText)
        {
            this.AddSettingAction(Actions.SetNullText, propertyName, nullText);
        }

        public void SetNullValue(string propertyName, object nullValue)
        {
            this.AddSettingAction(Actions.SetNullValue, propertyName, nullValue);
        }

        public WorkItem WorkItem
        {
            get {
                // Stays null when InnerCollection is empty, so the getter returns null when there
                // are no elements.
                WorkItem result = null;
                lock (this.LockCollection)
                {
                    // Only the first element is read, and the loop exits at once; other elements'
                    // WorkItem values are not compared.
                    foreach (ICustomDataelementSupported customDeSupported in InnerCollection)
                    {
                        result = customDeSupported.WorkItem;
                        break;
                    }
                }
                return result;
            }
            // The setter only records an action that takes a single parameter, which ExecuteAction
            // reads as Parameters[0].
            set { this.AddSettingAction(Actions.WorkItem_set, value); }
        }

        #endregion

        /// <summary>
        /// Recorded under the UseGridConversion id, which ExecuteAction maps back to
        /// SetUseGridConversion.
        /// </summary>
        public void SetUseGridConversion(string propertyName, bool useGridConversion)
        {
            this.AddSettingAction(Actions.UseGridConversion, propertyName, useGridConversion);
        }
    }
}
