/*
 * Tests the kernel through small hand-written types at the end of the class. Person and PersonList
 * exercise the smart data object lists and their factory, and Item and ItemList run on a
 * DataObjectsContext over a registered DataTable. Context tests compare and overwrite contexts
 * built by NewContext. A work-item tree checks use-case activation, and the IbanPlugIn fake,
 * registered as a root service, drives the IBAN manager's status mapping. Internal start-page and
 * message-provider members are reached by reflection; the message-provider test changes the
 * thread's UI culture and always restores it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Data;
using Torderel.Framework.Messages;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.AppFrame.Interface.MessageProvider;
using Torderel.Irw.SystemComponents.AppFrame.Presentation.StartPage;
using Torderel.Zahlungsverkehr.IbanManager;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The kernel: the smart data object lists hold, find, add and remove their items and
    /// report each change of their count; a context tells what a switch to another context changes
    /// and takes another context's values in place; activating a use case deactivates the one before.
    /// </summary>
    public class KernelTests
    {
        #region Smart data object lists

        /// <summary>
        /// Add returns the new item's index: 0 for the first person, then 1. The events carry start
        /// indexes 0 and 1 for the adds and 0 for the removal of the first item.
        /// </summary>
        [Fact]
        public void ListAddsFindsAndRemovesItemsAndReportsEachCountChange()
        {
            PersonList list = new PersonList();
            List<VirtualListCountChangedEventArgs> changes = new List<VirtualListCountChangedEventArgs>();
            list.AddCountChangedEventHandler((sender, e) => changes.Add(e));
            Person anna = new Person { Name = "Anna", Age = 30 };
            Person bert = new Person { Name = "Bert", Age = 40 };

            Assert.Equal(0, list.Add(anna));
            Assert.Equal(1, list.Add(bert));
            Assert.Same(bert, list.Find(p => p.Age > 35));
            Assert.Equal(1, list.IndexOf(bert));
            list.Remove(anna);
            // The list no longer holds such an item, so this call must change nothing: the
            // expected events contain only one Removed.
            list.Remove(new Person { Name = "Anna", Age = 30 });

            Assert.Equal(1, list.Count);
            Assert.Same(bert, list[0]);
            Assert.Null(list.Find(p => p.Name == "Anna"));
            Assert.Equal(new[] { VirtualListCountChangedAction.Added, VirtualListCountChangedAction.Added, VirtualListCountChangedAction.Removed },
                changes.ConvertAll(c => c.Action).ToArray());
            Assert.Equal(new[] { 0, 1, 0 }, changes.ConvertAll(c => c.StartIndex).ToArray());
        }

        /// <summary>
        /// While RaiseListChangedEvents is false, additions raise nothing. Switching it back on
        /// raises a single Reset whose RowCount is the two rows present at that moment, and the
        /// third AddNew then reports a normal Added.
        /// </summary>
        [Fact]
        public void ListFilledWithoutEventsReportsOneResetWhenTheyResume()
        {
            PersonList list = new PersonList();
            List<VirtualListCountChangedEventArgs> changes = new List<VirtualListCountChangedEventArgs>();
            list.AddCountChangedEventHandler((sender, e) => changes.Add(e));

            list.RaiseListChangedEvents = false;
            Person added = (Person)list.AddNew();
            list.AddNew();
            Assert.Empty(changes);
            list.RaiseListChangedEvents = true;
            list.AddNew();

            Assert.Same(added, list[0]);
            Assert.Equal(3, list.Count);
            Assert.Equal(new[] { VirtualListCountChangedAction.Reset, VirtualListCountChangedAction.Added },
                changes.ConvertAll(c => c.Action).ToArray());
            Assert.Equal(2, changes[0].RowCount);
        }

        /// <summary>
        /// A data object of another type is not stored as it is. The list holds a Person built from
        /// the same property names, so changing the copy leaves the source's Age at 50.
        /// </summary>
        [Fact]
        public void ListCopiesAForeignDataObjectByPropertyNameAndTheCopyReportsItsChanges()
        {
            PersonList list = new PersonList();
            Person foreign = new Person { Name = "Carla", Age = 50 };

            list.Add((object)new PersonAsOtherType(foreign));
            List<string> changed = new List<string>();
            list[0].PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            list[0].Age = 51;
            // Setting the same value again raises nothing, because the Person setters notify only
            // on a real change, so exactly one "Age" is recorded.
            list[0].Age = 51;

            Assert.Equal("Carla", list[0].Name);
            Assert.Equal(50, foreign.Age);
            Assert.Equal(new[] { "Age" }, changed.ToArray());
            // An object that is not a data object is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => list.Add((object)"no data object"));
        }

        [Fact]
        public void ListRoundTripsThroughItsDataTableAndClearsWithAReset()
        {
            PersonList list = new PersonList();
            list.Add(new Person { Name = "Dora", Age = 20 });
            // The table's columns run Name then Age, so the added row has a name and a DBNull age.
            DataTable table = list.DataContainer;
            table.Rows.Add("Emil", DBNull.Value);
            List<VirtualListCountChangedAction> actions = new List<VirtualListCountChangedAction>();
            list.AddCountChangedEventHandler((sender, e) => actions.Add(e.Action));

            // Assigning the table back rebuilds the items from its rows, and the DBNull age comes
            // back as 0.
            list.DataContainer = table;
            // Sorting descending by Name puts the row added to the table in front of the original
            // item.
            list.Sort(new[] { new SortField("Name", ListSortDirection.Descending) });

            Assert.Equal("Emil", list[0].Name);
            Assert.Equal(0, list[0].Age);
            Assert.Equal(20, list[1].Age);
            list.Clear();
            Assert.Equal(0, list.Count);
            // Clear reports a Reset as its last count change, not one removal per item.
            Assert.Equal(VirtualListCountChangedAction.Reset, actions[actions.Count - 1]);
        }

        [Fact]
        public void FactoryCreatesAListByItsInterfaceAndRejectsAnUnknownInterface()
        {
            // The factory finds the creator that PersonList's static constructor registered with
            // AddCreator for IPersonList.
            IPersonList list = SmartDataObjectListFactory.Create<IPersonList>();

            Assert.IsType<PersonList>(list);
            // An interface with no registered creator gives InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => SmartDataObjectListFactory.Create<IUnregisteredList>());
        }

        [Fact]
        public void MappedListAddsRowsToItsTableAndMarksRemovedRowsDeletedForTheWrite()
        {
            // The table name must match the "Item" type name the ItemList passes to its base, and
            // the table is registered before the list is built.
            DataObjectsContext context = new DataObjectsContext(null);
            DataTable table = new DataTable("Item");
            table.Columns.Add("Name", typeof(string));
            context.RegisterTable(table);
            ItemList list = new ItemList(context);
            List<ListChangedType> changes = new List<ListChangedType>();
            list.ListChanged += (sender, e) => changes.Add(e.ListChangedType);
            IExtendedMappedDataObjectList mapped = list;
            Item stored = list.NewObject();
            stored.SetPropertyValue(0, "stored");
            mapped.Add(stored);
            // After AcceptChanges the first row counts as stored, while the second object's row is
            // still Detached until Add attaches it.
            list.DataContainer.AcceptChanges();
            Item added = list.NewObject();
            Assert.Equal(DataRowState.Detached, added.DataContainer.RowState);
            mapped.Add(added);

            // Removing the stored row only marks it Deleted so that a write can delete it. The row
            // added since the last AcceptChanges disappears entirely, which leaves one row in the
            // table although the list is empty.
            mapped.Remove(stored);
            mapped.Remove(added);

            Assert.Equal(0, list.Count);
            Assert.Equal(-1, mapped.IndexOf(stored));
            Assert.Equal(DataRowState.Deleted, stored.DataContainer.RowState);
            Assert.Equal(1, list.DataContainer.Rows.Count);
            Assert.Equal(new[] { ListChangedType.ItemAdded, ListChangedType.ItemAdded, ListChangedType.ItemDeleted, ListChangedType.ItemDeleted },
                changes.ToArray());
        }

        #endregion

        #region Context switch

        [Fact]
        public void ContextChangeInfoTellsAClientChangeFromAFiscalYearChange()
        {
            // The contexts below differ from this one in exactly one value each.
            Context current = NewContext(@"C:\Daten", 7, 20240101);

            // GetContextChangeInfo is called on the new context with the current one as argument.
            // A different mdtId counts as an OB change but not as a fiscal-year change.
            ContextChangeInfo otherClient = NewContext(@"C:\Daten", 8, 20240101).GetContextChangeInfo(current);
            // The path differs only in letter case, and OBChanged stays false, so the path
            // comparison ignores case.
            ContextChangeInfo otherYear = NewContext(@"c:\daten", 7, 20250101).GetContextChangeInfo(current);
            ContextChangeInfo otherPath = NewContext(@"D:\Daten", 7, 20240101).GetContextChangeInfo(current);
            // With no current context, every change flag is set.
            ContextChangeInfo noCurrent = current.GetContextChangeInfo(null);

            Assert.True(otherClient.OBChanged);
            Assert.False(otherClient.WjBeginChanged);
            Assert.False(otherYear.OBChanged);
            Assert.True(otherYear.WjBeginChanged);
            Assert.True(otherPath.OBChanged && otherPath.DatapathChanged);
            Assert.True(noCurrent.OBChanged && noCurrent.WjBeginChanged);
        }

        [Fact]
        public void ModifyingAContextInPlaceKeepsTheInstanceAndDropsNoValue()
        {
            Context main = NewContext(@"C:\Daten", 7, 20240101);
            Context holdersView = main;
            Context next = NewContext(@"C:\Daten", 9, 20240401);
            next.ClientName = "Neu GmbH";
            next.TemporalDataVersion = new TemporalDataVersion(12);

            // Set copies next's values into main, so whoever holds main sees the new values
            // without a new instance being handed out.
            main.Set(next);
            // Changing next's DatabaseInfo and data version after Set must not reach main, so Set
            // may not share those objects with next.
            next.DatabaseInfo.Datapath = @"X:\anders";
            next.TemporalDataVersion.TransactionNumber = 99;

            Assert.Same(holdersView, main);
            Assert.Equal(9, holdersView.MdtId);
            Assert.Equal(20240401, holdersView.WjBegin);
            Assert.Equal("Neu GmbH", holdersView.ClientName);
            Assert.Equal(@"C:\Daten", holdersView.Datapath);
            Assert.Equal(12, holdersView.TemporalDataVersion.TransactionNumber);
            // Equals matches the path regardless of case, together with mdtId and the fiscal-year
            // begin.
            Assert.True(holdersView.Equals(NewContext(@"c:\DATEN", 9, 20240401)));
        }

        [Fact]
        public void ContextTakesOnlyANewerDataVersionFromAnInventoryChange()
        {
            Context context = NewContext(@"C:\Daten", 7, 20240101);
            context.TemporalDataVersion = new TemporalDataVersion(10);

            // An older version (8 against 10) is ignored, and a newer one (15) replaces the
            // current one.
            context.UpdateTemporalDataVersion(new RefreshInfo { TemporalDataVersion = new TemporalDataVersion(8) });
            Assert.Equal(10, context.TemporalDataVersion.TransactionNumber);
            context.UpdateTemporalDataVersion(new RefreshInfo { TemporalDataVersion = new TemporalDataVersion(15) });
            Assert.Equal(15, context.TemporalDataVersion.TransactionNumber);
        }

        [Fact]
        public void StandardListExtensionsShowTheContextValuesBesideTheItemsOwnProperties()
        {
            // The anonymous type gives the list one own property, Client, which the extensions
            // must not add again.
            var list = new CustomPropertyList(TypeDescriptor.GetProperties(new { Client = 7 }));
            var context = new Context(new DatabaseInfo("/daten", "(Irw)"), 1, 1000, 10203, 20260101) { ClientName = "Muster GmbH", LaengeSachKtoNr = 4 };

            StandardListManager.AttachStandardListExtensions(list, context);
            // The name is changed after attaching, and the descriptor returns the new name, so it
            // reads the context on each call and not a copy taken when attaching.
            context.ClientName = "Muster AG";

            // The descriptors ignore the component passed in; both a Person and null give the
            // context's values.
            Assert.Equal("Muster AG", list.Added["ClientName"].GetValue(new Person()));
            Assert.Equal((short)4, list.Added["LaengeSachKtoNr"].GetValue(null));
            Assert.False(list.Added.ContainsKey("Client"));
            Assert.False(list.Added.ContainsKey("DatabaseInfo"));
        }

        #endregion

        #region Use cases

        [Fact]
        public void ActivatingAnotherUseCaseDeactivatesTheFirstAndRemembersItsLastWorkItem()
        {
            WorkItem root = new WorkItem();
            root.InitializeRootWorkItem(new Builder());
            // The action manager is registered on the root before the work items are added.
            root.Services.AddNew<ActionManager, IActionManager>();
            WorkItemBase first = root.WorkItems.AddNew<WorkItemBase>("first");
            WorkItemBase inner = first.WorkItems.AddNew<WorkItemBase>("inner");
            WorkItemBase second = root.WorkItems.AddNew<WorkItemBase>("second");
            List<string> events = new List<string>();
            first.UseCaseActivated += (sender, e) => events.Add("first on");
            first.UseCaseDeactivated += (sender, e) => events.Add("first off");
            second.UseCaseActivated += (sender, e) => events.Add("second on");

            first.Activate();
            // Activating a child of the active use case raises no further event on first.
            inner.Activate();
            // Activating a sibling use case deactivates first before second reports its
            // activation, hence the event order off then on.
            second.Activate();

            Assert.Equal(new[] { "first on", "first off", "second on" }, events.ToArray());
            Assert.False(first.IsUseCaseActive);
            Assert.True(second.IsUseCaseActive);
            // first keeps inner as its last active work item, and inner names first as its
            // top-level work item.
            Assert.Same(inner, first.LastActiveUseCaseWorkItem);
            Assert.Same(first, inner.TopLevelWorkItem);
        }

        #endregion

        #region IBAN check, start page layout, message provider, filter converters

        [Fact]
        public void IbanCheckMapsThePlugInsStatusesAndChecksOtherCountriesASecondTimeOnlyAfterOk()
        {
            WorkItem root = new WorkItem();
            root.InitializeRootWorkItem(new Builder());
            // The plug-in manager is built on the test assembly, and Init hands the root to the
            // IBAN manager.
            var manager = new Torderel.Irw.SystemComponents.AppFrame.Workflow.ExtendedIbanManager { PlugInManager = new PlugInManager(root, typeof(KernelTests).Assembly) };
            manager.Init(root);
            // No IIbanManager is registered yet, so the result is NoPlugIn.
            Assert.Equal(IbanValidity.NoPlugIn, manager.ValidateIban("DE89370400440532013000"));

            var plugIn = new IbanPlugIn();
            // The plug-in is registered after Init and is still used, so the manager looks the
            // service up when it validates.
            root.Services.Add<IIbanManager>(plugIn);
            plugIn.German = Status.Warning_ALTKTO;
            // The lower-case country prefix still takes the CheckIbanDe path, and the German
            // status is mapped to OldAccount or Fail.
            Assert.Equal(IbanValidity.OldAccount, manager.ValidateIban("de89370400440532013000"));
            plugIn.German = Status.Error_CheckBLZ;
            Assert.Equal(IbanValidity.Fail, manager.ValidateIban("DE89370400440532013000"));

            // Other countries first call CheckIban without the account check. Only NoError leads
            // to a second call with it, and that call's result here maps to FailoverOk.
            plugIn.WithoutAccount = CheckStatus.NoError;
            plugIn.WithAccount = CheckStatus.NichtErmittelbarAlleFaelleWerdenAkzeptiert;
            Assert.Equal(IbanValidity.FailoverOk, manager.ValidateIban("AT611904300234573201"));
            // A different first answer gives Warning with no second call, so the recorded checks
            // are false, true for the first IBAN and false for the second.
            plugIn.WithoutAccount = CheckStatus.KontoPruefungNichtDurchgefuehrt;
            Assert.Equal(IbanValidity.Warning, manager.ValidateIban("AT611904300234573201"));
            Assert.Equal(new[] { false, true, false }, plugIn.AccountChecks.ToArray());
        }

        [Fact]
        public void OneColumnStartPageStacksItsPanelsInTheSingleContentColumn()
        {
            // TableLayoutBuilder and BuildTableLayoutPanel are not public, so the builder is
            // created and called by reflection with the layout and the panel list.
            Type builderType = typeof(StartPagePanel).Assembly.GetType("Torderel.Irw.SystemComponents.AppFrame.Presentation.StartPage.TableLayoutBuilder", true);
            var panels = new List<StartPagePanel> { new StartPagePanel("DWSPanel_1"), new StartPagePanel("DWSPanel_2") };
            var table = (System.Windows.Forms.TableLayoutPanel)builderType.GetMethod("BuildTableLayoutPanel", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Activator.CreateInstance(builderType, StartPageLayout.OneColumn, panels), null);

            // In the one-column layout the panels sit in column 1, at rows 1 and 3.
            Assert.Equal(new System.Windows.Forms.TableLayoutPanelCellPosition(1, 1), table.GetCellPosition(panels[0]));
            Assert.Equal(new System.Windows.Forms.TableLayoutPanelCellPosition(1, 3), table.GetCellPosition(panels[1]));
        }

        [Fact]
        public void DatabaseMessageProviderAsksForTheMessageInTheUiItsParentAndTheDefaultCulture()
        {
            var connections = new ConnectionManager();
            connections.AddNew("Meldungen", "Meldungen.mdf", "irw");
            // The connection reference is given with spaces around it, and no message table is
            // named yet.
            var parameters = new Dictionary<string, object> { { "connectionRef", " Meldungen " }, { "defaultCulture", "en" } };

            // Without messageTable the constructor fails with exactly this message.
            MessageException missingTable = Assert.Throws<MessageException>(() => new DatabaseMessageProvider(connections, "db", parameters));
            Assert.Equal("Table name for message provider db not specified", missingTable.Message);

            parameters["messageTable"] = "u_messages";
            var provider = new DatabaseMessageProvider(connections, "db", parameters);
            CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
            // With a de-DE UI culture and default culture "en", the query asks for "de-DE", its
            // parent "de" and "en", in that parameter order after the message id.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
            try
            {
                using (var command = (SqlCommand)typeof(DatabaseMessageProvider).GetMethod("BuildMessageCommand", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(provider, new object[] { "Torderel.Irw.Basis.01113" }))
                {
                    Assert.Equal("SELECT msgNumber, msgCulture, msgVersion, msgData FROM dbo.u_messages u_msg WHERE msgNumber = @messageId AND msgCulture IN (@culture, @neutralCulture, @defaultCulture)", command.CommandText);
                    Assert.Equal(new object[] { "Torderel.Irw.Basis.01113", "de-DE", "de", "en" }, command.Parameters.Cast<SqlParameter>().Select(p => p.Value).ToArray());
                }
            }
            finally
            {
                // The UI culture belongs to the test thread and is restored even when an assertion
                // fails.
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }

        [Fact]
        public void StoredMessageXmlBecomesAMessageObjectWithItsAnswers()
        {
            const string Stored = "<message id=\"Torderel.Irw.Basis.01113\" title=\"Sperren\" severity=\"Question\" answers=\"YesNo\"> Sollen die Sperren aufgehoben werden? </message>";
            // The stored message is an XML element read with XmlSerializer into MessageXml.
            var messageXml = (MessageXml)new XmlSerializer(typeof(MessageXml)).Deserialize(new StringReader(Stored));

            IMessageObject message = messageXml.ToMessageObject(new MessageManager());

            Assert.Equal("Torderel.Irw.Basis.01113", message.MessageId);
            // The spaces around the element text are trimmed away.
            Assert.Equal("Sollen die Sperren aufgehoben werden?", message.Text);
            Assert.Equal("Question", message.Severity);
            // The answers attribute "YesNo" becomes the two answers Yes and No.
            Assert.Equal(new[] { "Yes", "No" }, message.Answers.ToArray());
        }

        [Fact]
        public void FilterConvertersGiveTheStoredCostCentreAndRejectAUsefulLifeThatIsNoCount()
        {
            // Together the two calls drop the spaces and the tab and keep the first eight of the
            // nine remaining digits. A letter is kept, as "K 100" gives "K100".
            Assert.Equal("12345678", KostenstelleConverter.TrimKstToDbFormat(KostenstelleConverter.IgnoreInvalidKstCharacters(" 12 34\t5678 9")));
            Assert.Equal("K100", KostenstelleConverter.TrimKstToDbFormat(KostenstelleConverter.IgnoreInvalidKstCharacters("K 100")));

            // Surrounding spaces are trimmed, and ConvertFrom gives the plain number text back.
            Assert.Equal(60, NutzungsdauerConverter.ConvertTo(" 60 "));
            Assert.Equal("60", NutzungsdauerConverter.ConvertFrom(60));
            Assert.Throws<FormatException>(() => NutzungsdauerConverter.ConvertTo("5 Jahre"));
            // Text with a unit and a negative count are both rejected with FormatException.
            Assert.Throws<FormatException>(() => NutzungsdauerConverter.ConvertTo("-3"));
        }

        #endregion

        #region Helpers

        /// <summary>The payment plug-in's IBAN service: answers with the statuses set, and notes each account check asked for.</summary>
        private sealed class IbanPlugIn : IIbanManager
        {
            public Status German { get; set; }

            public CheckStatus WithoutAccount { get; set; }

            public CheckStatus WithAccount { get; set; }

            public List<bool> AccountChecks { get; } = new List<bool>();

            public string SuggestIban(string countryCode, string bankCode, string accountNumber) => throw new NotSupportedException();

            /// <summary>
            /// Each call records its checkAccount flag, and the answer comes from WithAccount or
            /// WithoutAccount depending on that flag.
            /// </summary>
            public CheckStatus CheckIban(string iban, Mode mode, bool checkAccount)
            {
                this.AccountChecks.Add(checkAccount);
                return checkAccount ? this.WithAccount : this.WithoutAccount;
            }

            public Status CheckIbanDe(string iban) => this.German;
        }

        /// <summary>
        /// mdtId is passed as both the second and the fourth constructor argument, and the third is
        /// fixed, so two contexts differ only in path, mdtId and fiscal-year begin.
        /// </summary>
        private static Context NewContext(string datapath, int mdtId, int wjBegin)
        {
            return new Context(new DatabaseInfo(datapath, "(Irw)"), mdtId, 1000, mdtId, wjBegin);
        }

        /// <summary>
        /// Person's indexers treat index 0 as Name and 1 as Age.
        /// </summary>
        public interface IPerson : IBaseObject
        {
            string Name { get; set; }

            int Age { get; set; }
        }

        public interface IPersonList : IBaseList
        {
        }

        public interface IUnregisteredList : IBaseList
        {
        }

        /// <summary>A smart data object the way the generated ones are written.</summary>
        public sealed class Person : SmartDataObject, IPerson
        {
            private string name;
            private int age;

            public string Name
            {
                get { return this.name; }
                // Notifies only when the value really changes; the copy test counts on this.
                set { if (this.name != value) { this.name = value; this.NotifyPropertyChanged("Name"); } }
            }

            public int Age
            {
                get { return this.age; }
                set { if (this.age != value) { this.age = value; this.NotifyPropertyChanged("Age"); } }
            }

            public override object this[int index]
            {
                get { return SmartObjectExtensions<Person, IPerson>.GetValue(this, index); }
                set { SmartObjectExtensions<Person, IPerson>.SetValue(this, index, value); }
            }

            public override object this[string index]
            {
                // Only "Name" maps to index 0; every other string is treated as index 1.
                get { return this[index == "Name" ? 0 : 1]; }
                set { this[index == "Name" ? 0 : 1] = value; }
            }

            public override string NameFromIndex(int propertyIndex)
            {
                return propertyIndex == 0 ? "Name" : "Age";
            }

            public override object[] ToArray()
            {
                return SmartObjectExtensions<Person, IPerson>.ToArray(this);
            }

            public override void Init(IDataReader reader)
            {
                SmartObjectExtensions<Person, IPerson>.Init(this, reader);
            }

            public override void Init(IDataReader reader, int[] fieldArray)
            {
                SmartObjectExtensions<Person, IPerson>.Init(this, reader, fieldArray);
            }
        }

        /// <summary>
        /// The static constructor registers the creator that
        /// SmartDataObjectListFactory.Create&lt;IPersonList&gt; uses.
        /// </summary>
        public sealed class PersonList : SmartDataObjectList<Person>, IPersonList
        {
            static PersonList()
            {
                AddCreator<IPersonList>(() => new PersonList());
            }

            public PersonList()
                : base("Person", 2)
            {
            }
        }

        /// <summary>A mapped data object the way the generated ones are written.</summary>
        public sealed class Item : MappedDataObjectBase, IBaseObject
        {
            public Item(DataRow row, string typeName, IDataObjectsContext context)
                : base(row, typeName, context)
            {
            }
        }

        /// <summary>
        /// The "Item" type name passed to the base matches the table name the mapped-list test
        /// registers.
        /// </summary>
        public sealed class ItemList : ExtendedMappedDataObjectList<Item>
        {
            public ItemList(IDataObjectsContext context)
                : base("Item", context, true)
            {
            }

            /// <summary>
            /// Wraps a row of the list's table in an Item that shares the list's context.
            /// </summary>
            protected override IDataObject CreateTypedDataObject(DataRow dataContainer, string typeName)
            {
                return new Item(dataContainer, typeName, this.Context);
            }
        }

        /// <summary>A data object of another type with the same property names.</summary>
        private sealed class PersonAsOtherType : IBaseObject
        {
            private readonly Person source;

            public PersonAsOtherType(Person source)
            {
                this.source = source;
            }

            public object this[int propertyIndex]
            {
                get { return this.source[propertyIndex]; }
                set { this.source[propertyIndex] = value; }
            }

            public object this[string propertyName]
            {
                get { return this.source[propertyName]; }
                set { this.source[propertyName] = value; }
            }

            public System.Collections.Specialized.StringCollection GetPropertyNames()
            {
                return this.source.GetPropertyNames();
            }
        }

        /// <summary>A list whose item properties can be added to, as the custom-property lists of the data layer.</summary>
        private sealed class CustomPropertyList : Torderel.Framework.Data.ICustomProperties
        {
            /// <summary>
            /// The item's own properties, returned unchanged by GetProperties.
            /// </summary>
            private readonly PropertyDescriptorCollection own;

            public CustomPropertyList(PropertyDescriptorCollection own)
            {
                this.own = own;
            }

            public Dictionary<string, PropertyDescriptor> Added { get; } = new Dictionary<string, PropertyDescriptor>();

            public PropertyDescriptorCollection GetProperties()
            {
                return this.own;
            }

            /// <summary>
            /// Every descriptor the standard list extensions add is collected here under its
            /// property name, so the test can read it back.
            /// </summary>
            public void SetPropertyDescriptor(string propertyName, PropertyDescriptor propertyDescriptor)
            {
                this.Added[propertyName] = propertyDescriptor;
            }

            public void ResetProperties() => this.Added.Clear();

            /// <summary>
            /// The other setters throw, so a test that reaches one of them fails.
            /// </summary>
            public void SetConverter(string propertyName, TypeConverter typeConverter) => throw new NotSupportedException();

            public void SetDisplayIndex(string propertyName, int displayIndex) => throw new NotSupportedException();

            public void SetDisplayName(string propertyName, string displayName) => throw new NotSupportedException();

            public void SetIsBrowsable(string propertyName, bool isBrowsable) => throw new NotSupportedException();

            public void SetIsReadOnly(string propertyName, bool isReadOnly) => throw new NotSupportedException();

            public void SetPropertyType(string propertyName, Type propertyType) => throw new NotSupportedException();
        }

        #endregion
    }
}
