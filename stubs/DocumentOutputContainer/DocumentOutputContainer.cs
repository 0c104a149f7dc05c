// Stands in for Torderel.DocumentOutputContainer.2010.PlugIn, the maker's output basket (component B0001593) that the
// reports' print manager for it (PrintManagerAusgabekorb) loads as a plug-in: its container selection view
// (smart part "Torderel.DocumentOutputContainer.DocumentContainerSelectionView", shown in the reports' AusgabekorbView) and its
// container manager service (IDocumentContainerManager, for jobs without a window), on the interfaces that src/Torderel.DocumentOutputContainer declares.
// No output basket program can be had here, so a container is a folder of ~/Ausgabekorb: a document put into it is
// copied there with its properties beside it (NAME.xml), and ~/Ausgabekorb/LastUsed.txt names the container used
// last. The view offers the containers there (the user's own first) and takes a new name; without a name it asks the
// basket's dialog to disable its OK button. Opening a container after storing is kept as the user's choice only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Torderel.Framework.EventModel;
using Torderel.Framework.PlugInModel;

namespace Torderel.DocumentOutputContainer
{
    /// <summary>The containers of the output basket: folders of ~/Ausgabekorb.</summary>
    public static class DocumentContainers
    {
        /// <summary>The user's own container, offered first.</summary>
        public const string UserDocumentContainer = "Torderel.DocumentOutputContainer.UserDocumentContainer";

        /// <summary>The id that stands for the container used last.</summary>
        public const string LastUsedDocumentContainer = "Torderel.DocumentOutputContainer.LastUsedDocumentContainer";

        /// <summary>The folder of the output basket.</summary>
        public static string Folder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Ausgabekorb"); }
        }

        /// <summary>The containers there, the user's own first.</summary>
        public static IList<string> Names()
        {
            var names = new List<string> { UserDocumentContainer };
            if (Directory.Exists(Folder))
            {
                names.AddRange(Directory.GetDirectories(Folder).Select(Path.GetFileName).Where(n => n != UserDocumentContainer).OrderBy(n => n));
            }

            return names;
        }

        /// <summary>The container with the id; the last used one stands for its name (the user's own without one).</summary>
        public static DocumentContainer Get(string containerId)
        {
            string lastUsed = Path.Combine(Folder, "LastUsed.txt");
            if (containerId == LastUsedDocumentContainer)
            {
                containerId = File.Exists(lastUsed) ? File.ReadAllText(lastUsed).Trim() : UserDocumentContainer;
            }

            return new DocumentContainer(containerId);
        }

        /// <summary>Notes the container as the one used last.</summary>
        public static void SetLastUsed(string containerId)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "LastUsed.txt"), containerId);
        }
    }

    /// <summary>A container: a folder of the output basket.</summary>
    public sealed class DocumentContainer : IDocumentContainer
    {
        public DocumentContainer(string objectId)
        {
            this.ObjectId = objectId;
        }

        public string ObjectId { get; private set; }

        public IDocumentItem CreateDocumentItem(string name)
        {
            return new DocumentItem(name);
        }

        /// <summary>Copies the item's document into the container's folder, its properties beside it.</summary>
        public void AddDocumentItem(IDocumentItem item)
        {
            var documentItem = (DocumentItem)item;
            string folder = Path.Combine(DocumentContainers.Folder, string.Concat(this.ObjectId.Split(Path.GetInvalidFileNameChars())));
            Directory.CreateDirectory(folder);
            string target = Path.Combine(folder, documentItem.Name + Path.GetExtension(documentItem.Document));
            File.Copy(documentItem.Document, target, true);
            new XElement("Dokument", new XAttribute("Datei", documentItem.Document),
                documentItem.Properties.Select(p => new XElement("Eigenschaft", new XAttribute("Id", p.Key), Convert.ToString(p.Value.Value))))
                .Save(Path.ChangeExtension(target, ".xml"));
        }
    }

    /// <summary>A document of a container, with its properties by id.</summary>
    public sealed class DocumentItem : IDocumentItem, IDocumentInfo
    {
        public DocumentItem(string name)
        {
            this.Name = name;
            this.Properties = new Dictionary<string, IDocumentItemProperty>();
        }

        public string Name { get; private set; }

        public string Document { get; private set; }

        public Dictionary<string, IDocumentItemProperty> Properties { get; private set; }

        public void SetDocument(string document, DocumentType type)
        {
            this.Document = document;
        }

        public IDocumentItemProperty GetDocumentItemProperty(string propertyId)
        {
            IDocumentItemProperty property;
            if (!this.Properties.TryGetValue(propertyId, out property))
            {
                this.Properties[propertyId] = property = new DocumentItemProperty();
            }

            return property;
        }

        public void AddDocumentItemProperty(string propertyId, string name, object value, bool visible)
        {
            this.GetDocumentItemProperty(propertyId).Value = value;
        }

        private sealed class DocumentItemProperty : IDocumentItemProperty
        {
            public object Value { get; set; }
        }
    }

    /// <summary>The output basket's service for jobs without a window.</summary>
    [Service(typeof(IDocumentContainerManager), AddOnDemand = true)]
    public sealed class DocumentContainerManager : IDocumentContainerManager
    {
        public IDocumentContainer GetDocumentContainer(string containerId)
        {
            return DocumentContainers.Get(containerId);
        }

        public void SetLastUsedDocumentContainer(string objectId)
        {
            DocumentContainers.SetLastUsed(objectId);
        }
    }

    /// <summary>The view in which the user picks the container (smart part DocumentContainerSelectionView).</summary>
    public sealed class DocumentContainerSelectionView : UserControl, IDocumentContainerSelectionView
    {
        private readonly ComboBox containerBox = new ComboBox { Name = "containerBox", Left = 12, Top = 34, Width = 440 };
        private readonly Label documentsLabel = new Label { Left = 12, Top = 10, Width = 440 };
        private readonly CheckBox openCheckBox = new CheckBox { Name = "openCheckBox", Left = 12, Top = 66, Width = 440, Text = "Ausgabekorb sofort öffnen" };
        private IList<IDocumentContainerSelectionData> selection = new List<IDocumentContainerSelectionData>();
        private int documents;

        public DocumentContainerSelectionView()
        {
            this.Size = new System.Drawing.Size(465, 100);
            this.Controls.AddRange(new Control[] { this.documentsLabel, this.containerBox, this.openCheckBox });
            this.containerBox.Items.AddRange(DocumentContainers.Names().Cast<object>().ToArray());
            this.containerBox.TextChanged += (sender, e) => this.OnEnableOkButton(this.containerBox.Text.Trim().Length > 0);
        }

        /// <summary>Asks the basket's dialog to enable its OK button (a container is named) or to disable it.</summary>
        [EventPublication("Torderel.DocumentOutputContainer.Presentation.EnableOkButton")]
        public event EventHandler<DataEventArgs<bool>> EnableOkButton;

        public bool ShowEmptyPages { get; set; }

        public bool ShowJoin { get; set; }

        public int Documents
        {
            get { return this.documents; }
            set { this.documents = value; this.documentsLabel.Text = value + " Dokument(e) in den Ausgabekorb:"; }
        }

        /// <summary>The selection: the first entry's container and open flag are shown and read back from the view.</summary>
        public IList<IDocumentContainerSelectionData> DocumentContainerSelectionDataList
        {
            get
            {
                if (this.selection.Count > 0)
                {
                    this.selection[0].DocumentContainerId = this.containerBox.Text.Trim();
                    this.selection[0].OpenDocumentContainer = this.openCheckBox.Checked;
                }

                return this.selection;
            }

            set
            {
                this.selection = value;
                if (value.Count > 0)
                {
                    this.containerBox.Text = value[0].DocumentContainerId;
                    this.openCheckBox.Checked = value[0].OpenDocumentContainer;
                }
            }
        }

        public IDocumentContainerSelectionData CreateDocumentContainerSelectionData()
        {
            return new SelectionData();
        }

        public IDocumentInfo CreateDocumentInfo(string name, string fileName)
        {
            var item = new DocumentItem(name);
            item.SetDocument(fileName, DocumentType.Filename);
            return item;
        }

        /// <summary>Puts the documents into the chosen container and notes it as the one used last.</summary>
        public void Process(IList<IDocumentInfo> documents)
        {
            string containerId = this.DocumentContainerSelectionDataList[0].DocumentContainerId;
            DocumentContainer container = DocumentContainers.Get(containerId);
            foreach (DocumentItem item in documents.OfType<DocumentItem>())
            {
                container.AddDocumentItem(item);
            }

            DocumentContainers.SetLastUsed(containerId);
        }

        private void OnEnableOkButton(bool enable)
        {
            if (this.EnableOkButton != null)
            {
                this.EnableOkButton(this, new DataEventArgs<bool>(enable));
            }
        }

        private sealed class SelectionData : IDocumentContainerSelectionData
        {
            public string DocumentContainerId { get; set; }

            public bool OpenDocumentContainer { get; set; }
        }
    }
}
