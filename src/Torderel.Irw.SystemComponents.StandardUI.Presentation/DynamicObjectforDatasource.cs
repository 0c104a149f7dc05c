/*
 * Holds one row of values for a dynamic data source (a filter field, an operator, two free values
 * and CmbVonValue) together with a set of extenders. Only DynamicValue1, DynamicValue2 and
 * CmbVonValue raise PropertyChanged when set. The field and operator setters store their value
 * silently, so bindings to them do not refresh on their own. Subscribers live in one delegate
 * field that the event accessors update with a lock-free compare-and-swap, and every extender
 * member works on the single collection created in the constructor.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Torderel.Framework.Extenders;
using Torderel.Framework.FilterModel;
using System.Collections.ObjectModel;
using Torderel.Framework.Validation;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    [ValidationKey("DynamicObjectforDatasource", false)]
    public sealed class DynamicObjectforDatasource : IExtendable, INotifyPropertyChanged
    {

        #region Felder

        private IFilterField cmbFieldValue;

        private IOperator cmbOperatorValue;
        private object dynamicValue1;
        private object dynamicValue2;
        private object cmbVonValue;
        /// <summary>
        /// Created once in the constructor and never replaced, so Extenders always returns this
        /// same live collection and never null.
        /// </summary>
        private ICollection<IExtender> extenders;

        #region Implementation of INotifyPropertyChanged

        /// <summary>
        /// Backing delegate for PropertyChanged; it is null while nobody is subscribed, which is
        /// why each setter checks it before invoking.
        /// </summary>
        private PropertyChangedEventHandler _PropertyChanged;
        #endregion

        #endregion

        #region Konstruktoren und Destruktoren

        public DynamicObjectforDatasource()
		{
            extenders = new Collection<IExtender>();
        }

		#endregion
		#region Properties und Indexers
        public IFilterField CmbFieldValue
        {
            get
            {
                return cmbFieldValue;
            }
            set
            {
                cmbFieldValue = value;
            }
        }
        public IOperator CmbOperatorValue
        {
            get
            {
                return cmbOperatorValue;
            }
            set
            {
                cmbOperatorValue = value;
            }
        }
        public object DynamicValue1
        {
            get
            {
                return dynamicValue1;
            }
            set
            {
                dynamicValue1 = value;
                // There is no equality check, so assigning the same value again still raises the
                // event.
                if(_PropertyChanged != null)
                {
                    this._PropertyChanged(this, new PropertyChangedEventArgs("DynamicValue1"));
                }
            }
        }
        public object DynamicValue2
        {
            get
            {
                return dynamicValue2;
            }
            set
            {
                dynamicValue2 = value;
                if (_PropertyChanged != null)
                {
                    this._PropertyChanged(this, new PropertyChangedEventArgs("DynamicValue2"));
                }
            }
        }
        public object CmbVonValue
        {
            get
            {
                return cmbVonValue;
            }
            set
            {
                cmbVonValue = value;
                if (_PropertyChanged != null)
                {
                    this._PropertyChanged(this, new PropertyChangedEventArgs("CmbVonValue"));
                }
            }
        }

        #region Implementation of INotifyPropertyChanged

        /// <summary>
        /// The accessors retry until the swap succeeds. Each pass snapshots the delegate, builds
        /// the combined delegate and lets CompareExchange store it only if the field still holds
        /// the snapshot. If another thread changed the field in between, CompareExchange returns
        /// that newer value, which differs from the snapshot, and the loop retries with it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler handler2;
                PropertyChangedEventHandler _PropertyChanged = this._PropertyChanged;
                do
                {
                    handler2 = _PropertyChanged;
                    PropertyChangedEventHandler handler3 = (PropertyChangedEventHandler) System.Delegate.Combine(handler2, value);
                    _PropertyChanged = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this._PropertyChanged, handler3, handler2);
                }
                while (_PropertyChanged != handler2);
            }
            // Delegate.Remove returns the snapshot unchanged when value is not subscribed, so the
            // loop ends after one pass. Removing the last handler yields null, which returns the
            // field to the no-subscriber state.
            remove
            {
                PropertyChangedEventHandler handler2;
                PropertyChangedEventHandler _PropertyChanged = this._PropertyChanged;
                do
                {
                    handler2 = _PropertyChanged;
                    PropertyChangedEventHandler handler3 = (PropertyChangedEventHandler)System.Delegate.Remove(handler2, value);
                    _PropertyChanged = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this._PropertyChanged, handler3, handler2);
                }
                while (_PropertyChanged != handler2);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Contains uses the extender's equality, so adding the same instance twice leaves a single
        /// entry.
        /// </summary>
        public void AddExtender(IExtender extender)
        {
                if (!this.Extenders.Contains(extender))
                {
                    this.Extenders.Add(extender);
                }
        }

        public ICollection<IExtender> Extenders
        {
            get
            {
                return this.extenders;
            }
        }

        /// <summary>
        /// This is a lazy iterator, so nothing is filtered until the caller enumerates, and each
        /// step reads the live collection at that moment. Only entries that are both a TExtender
        /// and currently active are yielded, in collection order.
        /// </summary>
        IEnumerable<TExtender> IExtendable.GetActiveExtenders<TExtender>()
        {
            foreach (IExtender extender in this.Extenders)
            {
                if (extender is TExtender && extender.IsActive)
                {
                    yield return extender as TExtender;
                }
            }
        }

        public void RemoveAllExtenders()
        {
            this.Extenders.Clear();
        }

        /// <summary>
        /// Removing an extender that is not in the collection does nothing; the false result of
        /// Remove is discarded.
        /// </summary>
        public void RemoveExtender(IExtender extender)
        {
            this.Extenders.Remove(extender);
        }

  
    }
}
