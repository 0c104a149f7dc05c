/*
 * Shows a list of property choices next to a deck workspace, and reports the chosen property to a
 * controller. On Load the view subscribes to each PropertyChoiceItem's VisibleChanged event in the
 * controller's PresentationDictionary. It then builds one list item per visible entry from
 * presentations that IPresentationManager fetches or creates, and selects an initial item.
 * Choosing an item restyles it, clears the ListView selection and passes the item's Tag key to
 * Controller.OnPropertySelected, which is followed by the page item's SelectedPropertyChanged
 * updating the header label. The split container's orientation and size follow the page item's
 * DisplayType and are recomputed on paint or after visibility changes. Selection requests that
 * arrive through the event topic before Load are kept and applied at Load.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Torderel.Framework;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.PresentationModel.Skinning;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.Windows.Forms;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;
    using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
    using Torderel.Irw.SystemComponents.StandardUI.Presentation.Properties;
    using Torderel.Irw.Windows.Forms.ViewBinding;

    [TypeOptimizer]
    [SmartPart(typeof(PropertyNavigatorSmartPart))]
    public class PropertyNavigatorView : UserControlBase
    {
        /// <summary>
        /// Injected service used to look up a presentation by key and work item, and to create it
        /// when none exists yet.
        /// </summary>
        private readonly IPresentationManager presentationManager;
        /// <summary>
        /// Serves as both LargeImageList and SmallImageList. Arrow images are added only while it
        /// holds fewer than two images, and per-property icons are appended during each rebuild.
        /// </summary>
        private readonly ImageList imageList = new ImageList();

        private Bitmap arrowImage;
        private Bitmap arrowImagePressed;

        private Font boldFont;
        private Font boldUnderlineFont;

        /// <summary>
        /// Both indexes stay -1 until InitListView adds the arrow images to imageList.
        /// </summary>
        private int arrowImageIndex = -1;
        private int arrowImagePressedIndex = -1;

        /// <summary>
        /// Re-entrancy guard. It stays set while the selection handler clears the selection itself,
        /// so the nested SelectedIndexChanged event that this raises is ignored.
        /// </summary>
        private bool inSelectMode;
        /// <summary>
        /// Holds a selection request received before Load. It is applied at Load only when its
        /// PageKey matches the controller's and a list item carries its key.
        /// </summary>
        private PropertyNavigatorSelectedPropertyEventArgs initialSelection;
        /// <summary>
        /// Holds the item currently drawn underlined under the mouse pointer, so that
        /// CheckOwnHottracking can restore its font when the pointer moves away.
        /// </summary>
        private ListViewItem lastHighlightedListViewItem;
        /// <summary>
        /// Records the user's current choice. The ListView selection is cleared right after a
        /// choice, so this field, not SelectedItems, keeps it. Its Tag is used to reselect the same
        /// property after the list is rebuilt.
        /// </summary>
        private ListViewItem previousSelectedItem;
        /// <summary>
        /// While this is false, the paint handler resizes the split container on the next paint.
        /// PageItemDisplayTypeChanged sets it back to false.
        /// </summary>
        private bool splitContainerResizedOnPaint;

        /// <summary>
        /// Taken from the list view's own font in InitListView rather than created here, which is
        /// why Dispose does not release it.
        /// </summary>
        private Font standardFont;
        private Font standardUnderlineFont;

        /// <summary>
        /// Copied from IPropertyNavigator.UseArrowLinkImages on the work item. It switches items
        /// between arrow link images and per-property icons, and once true it stays true.
        /// </summary>
        private bool useArrowImages;
        /// <summary>
        /// Makes the Load logic run once. It also tells OnSelectProperty whether to select an item
        /// now or to keep the request in initialSelection.
        /// </summary>
        private bool viewLoaded;

        private PropertyNavigatorController controller;

        private IContainer components;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private Label labelSelectedProperty;
        private DeckWorkspace propertyWorkspace;
        private ListView listViewPropertyChoice;

        public PropertyNavigatorView([ServiceDependency]IPresentationManager presentationManager)
        {
            this.initialSelection = null;
            Tracer.Information(TraceCategories.Default, "PropertyNavigatorView: ctor");
            this.presentationManager = presentationManager;
            this.InitializeComponent();

            // The GUID suffix gives each view instance its own workspace name. The Controller
            // setter passes this name to the page item as PropertyWorkspaceKey, so the name must
            // be set before a controller is assigned.
            this.propertyWorkspace.Name = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.PropertyNavigator" + Guid.NewGuid();
        }

        /// <summary>
        /// The object builder creates a new controller (CreateNew) after construction. The setter
        /// links the controller's page item to this view's uniquely named workspace, so it needs a
        /// non-null controller with a PageItem.
        /// </summary>
        [CreateNew]
        public PropertyNavigatorController Controller
        {
            get
            {
                return this.controller;
            }

            set
            {
                this.controller = value;
                this.controller.PageItem.PropertyWorkspaceKey = this.propertyWorkspace.Name;
            }
        }

        protected override void Dispose(
            bool disposing)
        {
            // Releases the list view and the three fonts created with new in InitListView, then
            // the designer components, then the base control.
            if (disposing && !this.IsDisposed)
            {
                // If disposing the list view throws, the field is still cleared, so the later
                // steps never touch it.
                try
                {
                    if (this.listViewPropertyChoice != null)
                    {
                        this.listViewPropertyChoice.Dispose();
                        this.listViewPropertyChoice = null;
                    }
                }
                catch (Exception)
                {
                    if (this.components != null && this.listViewPropertyChoice != null)
                    {
                        this.splitContainer1.Panel1.Controls.Remove(this.listViewPropertyChoice);
                    }

                    this.listViewPropertyChoice = null;
                }

                if (this.boldFont != null)
                {
                    this.boldFont.Dispose();
                    this.boldFont = null;
                }

                if (this.boldUnderlineFont != null)
                {
                    this.boldUnderlineFont.Dispose();
                    this.boldUnderlineFont = null;
                }

                if (this.standardUnderlineFont != null)
                {
                    this.standardUnderlineFont.Dispose();
                    this.standardUnderlineFont = null;
                }
            }

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs its body only on the first Load. It wires visibility tracking, builds the list,
        /// applies a pending or default selection and then subscribes to page item events.
        /// </summary>
        private void PropertyNavigatorViewLoad(
            object sender,
            EventArgs e)
        {
            if (!this.viewLoaded)
            {
                // Visibility handlers are attached before the first build, so that showing or
                // hiding a choice later rebuilds the list.
                foreach (KeyValuePair<string, PropertyChoiceItem> element in this.Controller.PresentationDictionary)
                {
                    element.Value.VisibleChanged += this.OnPropertyChoiceItemVisibleChanged;
                }

                this.InitListView();

                // A pending request for this page selects the item whose Tag equals its key. If no
                // item matches, nothing is selected and the request stays pending. Any selection
                // raises SelectedIndexChanged, which styles the item and notifies the controller.
                if (this.initialSelection != null && this.initialSelection.PageKey == this.Controller.PageKey)
                {
                    foreach (ListViewItem item in this.listViewPropertyChoice.Items)
                    {
                        if ((string)item.Tag == this.initialSelection.PropertyPresentationKey)
                        {
                            item.Selected = true;
                            this.initialSelection = null;
                            break;
                        }
                    }
                }
                else if (this.listViewPropertyChoice.Items.Count > 0)
                {
                    this.listViewPropertyChoice.Items[0].Selected = true;
                }

                // Sizing is deferred to the paint handler, which resizes the split container once
                // and then unsubscribes itself.
                this.Paint += this.PropertyNavigatorViewPaint;

                this.Controller.PageItem.DisplayTypeChanged += this.PageItemDisplayTypeChanged;
                this.Controller.PageItem.SelectedPropertyChanged += this.PageItemSelectedPropertyChanged;

                this.listViewPropertyChoice.BackColor = Color.FromArgb(243, 242, 239);

                this.viewLoaded = true;
            }
        }

        private void PropertyNavigatorViewPaint(
            object sender,
            PaintEventArgs e)
        {
            if (!this.splitContainerResizedOnPaint)
            {
                this.ResizeSplitContainer();
                this.Paint -= this.PropertyNavigatorViewPaint;
            }
        }

        /// <summary>
        /// Fetches or creates the presentation for the newly selected property and shows its text
        /// in the header label. SelectedProperty must be a key of PresentationDictionary, or the
        /// indexer throws.
        /// </summary>
        private void PageItemSelectedPropertyChanged(
            object sender,
            EventArgs e)
        {
            // get the presentation object from cachecontainer
            IPresentation presentation = this.presentationManager.GetPresentation(
                this.Controller.PresentationDictionary[this.Controller.PageItem.SelectedProperty].PresentationKey,
                this.WorkItem);
            if (presentation == null)
            {
                presentation = this.presentationManager.AddNewPresentation(
                   this.Controller.PresentationDictionary[this.Controller.PageItem.SelectedProperty].PresentationKey,
                   this.WorkItem);

                // The resource data handler reference is set only on a newly created presentation;
                // a cached one keeps its own.
                presentation.ResourceDataHandlerRef =
                    this.Controller.PresentationDictionary[this.Controller.PageItem.SelectedProperty].PropertyResourceDataHandlerKey;
            }

            presentation.Update();

            if (!string.IsNullOrEmpty(presentation.Text))
            {
                // Every ampersand is removed, so "&Print" is shown as "Print". Empty text leaves
                // the previous label unchanged.
                this.labelSelectedProperty.Text = presentation.Text.Replace("&", string.Empty);
            }
        }

        // reset event of resize splitcontainer.
        private void PageItemDisplayTypeChanged(
            object sender,
            EventArgs e)
        {
            this.splitContainerResizedOnPaint = false;
            this.Paint += this.PropertyNavigatorViewPaint;
        }

        // if set to invisible - > create new status of list without item
        private void OnPropertyChoiceItemVisibleChanged(
            object sender,
            EventArgs e)
        {
            this.propertyWorkspace.Visible = true;

            // The tag is remembered before InitListView clears the list, because the old
            // ListViewItem objects are discarded and only their keys can be matched.
            string selectedItemTag = string.Empty;
            bool selectionRestored = false;

            // Mark the last selected item to set it selected again after remove/add
            if (this.previousSelectedItem != null)
            {
                selectedItemTag = this.previousSelectedItem.Tag as string;
            }

            this.InitListView();

            // Select the previous selected item again. If the item has been removed select the first item in list.
            if (!string.IsNullOrEmpty(selectedItemTag))
            {
                // Rebuilt items are new objects, so they are matched by Tag. Selecting one runs
                // the selection handler, which restyles it and notifies the controller again.
                foreach (ListViewItem item in this.listViewPropertyChoice.Items)
                {
                    if ((item.Tag as string) == selectedItemTag)
                    {
                        item.Selected = true;
                        selectionRestored = true;
                    }
                }
            }

            // If the previous choice was hidden, or nothing was chosen, the first item is chosen.
            // An empty list leaves nothing selected.
            if (!selectionRestored && this.listViewPropertyChoice.Items.Count > 0)
            {
                this.listViewPropertyChoice.Items[0].Selected = true;
            }

            // The item count may have changed, so the splitter is resized right away instead of
            // waiting for a paint.
            this.ResizeSplitContainer();
        }

        /// <summary>
        /// Turns a ListView selection into a navigation. It restyles the old and new items, records
        /// the new one, clears the selection and passes the item's key to the controller.
        /// </summary>
        private void ListViewPropertyChoiceSelectedIndexChanged(
            object sender,
            EventArgs e)
        {
            if (!this.inSelectMode)
            {
                if (this.listViewPropertyChoice.SelectedItems.Count > 0)
                {
                    this.inSelectMode = true;

                    ListViewItem selectedItem = this.listViewPropertyChoice.SelectedItems[0];

                    // In arrow mode the previous item goes back to the plain arrow in black, and
                    // the new item gets the pressed arrow in green.
                    if (this.useArrowImages)
                    {
                        if (this.previousSelectedItem != null)
                        {
                            this.previousSelectedItem.ImageIndex = this.arrowImageIndex;
                            this.previousSelectedItem.ForeColor = Color.FromKnownColor(KnownColor.Black);
                        }

                        selectedItem.ImageIndex = this.arrowImagePressedIndex;
                        selectedItem.ForeColor = Color.FromArgb(43, 104, 36);

                        ISkinningManager skinningManager = ((Torderel.Framework.WorkItemModel.WorkItem)this.WorkItem).Services.Get<ISkinningManager>();
                        if (skinningManager != null)
                        {
                            // The active skin's ExtendedLinkLabel style can override the green
                            // through its ActivatedLinkColor parameter, which is parsed as an HTML
                            // color such as "#FF0000".
                            ISkinStyle activeSkinStyle = skinningManager.ActiveSkin.FindStyle(elem => "ExtendedLinkLabel".Equals(elem.TargetType));
                            if (activeSkinStyle != null)
                            {
                                if (activeSkinStyle.CustomParameters.ContainsKey("ActivatedLinkColor"))
                                {
                                    selectedItem.ForeColor = ColorTranslator.FromHtml(activeSkinStyle.CustomParameters["ActivatedLinkColor"].ToString());
                                }
                            }
                        }
                    }

                    // Only a font whose style is exactly Underline counts as hovered. An item in
                    // standardUnderlineFont turns into boldUnderlineFont, while one in
                    // boldUnderlineFont (Bold|Underline) falls through to boldFont.
                    if (this.previousSelectedItem != null)
                    {
                        if (this.previousSelectedItem.Font.Style == FontStyle.Underline)
                        {
                            this.previousSelectedItem.Font = this.standardUnderlineFont;
                        }
                        else
                        {
                            this.previousSelectedItem.Font = this.standardFont;
                        }
                    }

                    if (selectedItem.Font.Style == FontStyle.Underline)
                    {
                        selectedItem.Font = this.boldUnderlineFont;
                    }
                    else
                    {
                        selectedItem.Font = this.boldFont;
                    }

                    this.previousSelectedItem = selectedItem;

                    // Clearing the selection hides the system highlight and lets the same item be
                    // chosen again. The nested SelectedIndexChanged that it raises is skipped
                    // because inSelectMode is still true.
                    selectedItem.Selected = false;

                    // The Tag holds the PresentationDictionary key that InitListView assigned.
                    this.Controller.OnPropertySelected(selectedItem.Tag as string);

                    this.inSelectMode = false;
                }
            }
        }

        private void ListViewPropertyChoiceMouseMove(
            object sender,
            MouseEventArgs e)
        {
            // GetItemAt returns null over empty space, which clears the hover underline the same
            // way a mouse leave does.
            this.CheckOwnHottracking(this.listViewPropertyChoice.GetItemAt(e.X, e.Y));
        }

        private void ListViewPropertyChoiceMouseLeave(
            object sender, 
            EventArgs e)
        {
            this.CheckOwnHottracking(null);
        }

        /// <summary>
        /// Custom hot tracking. The item under the pointer is underlined, and the chosen item keeps
        /// bold in both states. Null means no item is under the pointer.
        /// </summary>
        private void CheckOwnHottracking(
            ListViewItem item)
        {
            if (item != null)
            {
                // Check if the mouse is holver another item
                if (!item.Equals(this.lastHighlightedListViewItem))
                {
                    if (this.lastHighlightedListViewItem != null)
                    {
                        // reset last hovered item
                        if (this.lastHighlightedListViewItem.Equals(this.previousSelectedItem))
                        {
                            this.lastHighlightedListViewItem.Font = this.boldFont;
                        }
                        else
                        {
                            this.lastHighlightedListViewItem.Font = this.standardFont;
                        }
                    }

                    if (item.Equals(this.previousSelectedItem))
                    {
                        item.Font = this.boldUnderlineFont;
                    }
                    else
                    {
                        item.Font = this.standardUnderlineFont;
                    }

                    this.lastHighlightedListViewItem = item;
                }
            }
            else if (this.lastHighlightedListViewItem != null)
            {
                if (this.lastHighlightedListViewItem.Equals(this.previousSelectedItem))
                {
                    this.lastHighlightedListViewItem.Font = this.boldFont;
                }
                else
                {
                    this.lastHighlightedListViewItem.Font = this.standardFont;
                }

                this.lastHighlightedListViewItem = null;
            }
        }

        /// <summary>
        /// Rebuilds every list item from the visible entries of PresentationDictionary, in the
        /// dictionary's enumeration order. It also derives the font set and decides between arrow
        /// images and icons.
        /// </summary>
        private void InitListView()
        {
            this.listViewPropertyChoice.Items.Clear();
            this.listViewPropertyChoice.Columns.Clear();

            // New derived fonts are created on each rebuild from the list view's current font.
            this.standardFont = this.listViewPropertyChoice.Font;
            this.standardUnderlineFont = new Font(this.standardFont, FontStyle.Underline);
            this.boldFont = new Font(this.standardFont, FontStyle.Bold);
            this.boldUnderlineFont = new Font(this.standardFont, FontStyle.Bold | FontStyle.Underline);

            this.listViewPropertyChoice.LargeImageList = this.imageList;
            this.listViewPropertyChoice.SmallImageList = this.imageList;
            this.imageList.ImageSize = new Size(16, 16);

            var propertyNavigator = this.WorkItem as IPropertyNavigator;
            if (propertyNavigator != null)
            {
                if (propertyNavigator.UseArrowLinkImages)
                {
                    this.useArrowImages = true;
                }
            }

            // Entries that aren't Visible get no list item; the else branch traces an error with
            // their key.
            foreach (KeyValuePair<string, PropertyChoiceItem> element in this.Controller.PresentationDictionary)
            {
                if (element.Value.Visible)
                {
                    // get the presentation object from cachecontainer
                    IPresentation presentation = this.presentationManager.GetPresentation(element.Key, this.WorkItem);
                    if (presentation == null)
                    {
                        // A newly created presentation gets its resource data handler reference.
                        // Update then loads its text, image and hint.
                        presentation = this.presentationManager.AddNewPresentation(element.Key, this.WorkItem);

                        presentation.ResourceDataHandlerRef = element.Value.PropertyResourceDataHandlerKey;
                    }

                    // let the presentation object retrieve it's property values
                    presentation.Update();

                    ListViewItem item;

                    if (!string.IsNullOrEmpty(presentation.Text))
                    {
                        item = new ListViewItem(presentation.Text.Replace("&", string.Empty));
                    }
                    else
                    {
                        // Falls back to the dictionary key as the caption when the presentation
                        // has no text.
                        item = new ListViewItem(element.Key);
                    }

                    if (element.Value.Visible)
                    {
                        if (this.useArrowImages)
                        {
                            var skinning = ((Torderel.Framework.WorkItemModel.WorkItem)this.WorkItem).Services.Get<ISkinningManager>();

                            // Each arrow image is loaded once. It comes from the active skin's
                            // folder when a skinning manager exists, otherwise from the embedded
                            // resources.
                            if (this.arrowImage == null)
                            {
                                if (skinning != null)
                                {
                                    this.arrowImage = (Bitmap)this.GetImageFromFile(skinning.ActiveSkin.Path.AbsolutePath + "\\ExtendedLinkLabelArrow_standard.png");
                                }
                                else
                                {
                                    this.arrowImage = (Bitmap)Resources.ResourceManager.GetObject("FI_Link_LL_16x16", Resources.Culture);
                                }
                            }

                            if (this.arrowImagePressed == null)
                            {
                                if (skinning != null)
                                {
                                    this.arrowImagePressed = (Bitmap)this.GetImageFromFile(skinning.ActiveSkin.Path.AbsolutePath + "\\ExtendedLinkLabelArrow_activated.png");
                                }
                                else
                                {
                                    this.arrowImagePressed = (Bitmap)Resources.ResourceManager.GetObject("FI_Link_pressed_LL_16x16", Resources.Culture);
                                }
                            }

                            // With an empty image list the pressed arrow gets index 0 and the
                            // plain arrow index 1. White is treated as transparent.
                            if (this.imageList.Images.Count < 2)
                            {
                                this.arrowImagePressedIndex = this.imageList.Images.Add(this.arrowImagePressed, Color.White);
                                this.arrowImageIndex = this.imageList.Images.Add(this.arrowImage, Color.White);
                            }

                            item.ImageIndex = this.arrowImageIndex;
                        }
                        else
                        {
                            // A separate icon presentation key takes precedence over the property
                            // presentation's own image. Without either image, the item has no icon
                            // and a warning is traced.
                            if (!string.IsNullOrEmpty(element.Value.PresentationKeyIcon))
                            {
                                IPresentation iconPresentation = this.presentationManager
                                    .GetPresentation(element.Value.PresentationKeyIcon, this.WorkItem);
                                if (iconPresentation == null)
                                {
                                    iconPresentation = this.presentationManager
                                        .AddNewPresentation(element.Value.PresentationKeyIcon, this.WorkItem);

                                    iconPresentation.ResourceDataHandlerRef = element.Value.IconResourceDataHandlerKey;
                                }

                                iconPresentation.Update();
                                if (iconPresentation.Image != null)
                                {
                                    // Each icon is appended with InactiveCaptionText as its
                                    // transparent color, and the returned index is stored on the
                                    // item.
                                    int imgKey = this.imageList.Images.Add(iconPresentation.Image, SystemColors.InactiveCaptionText);
                                    item.ImageIndex = imgKey;
                                    Tracer.Information(TraceCategories.Default, "Presentation - Image set as special presentation key: {0}", element.Value.PresentationKeyIcon);
                                }
                                else
                                {
                                    Tracer.Warning(TraceCategories.Default, "Presentation - Image set as special presentation key missing: {0}", element.Value.PresentationKeyIcon);
                                }
                            }
                            else if (presentation.Image != null)
                            {
                                int imgKey = this.imageList.Images.Add(presentation.Image, SystemColors.InactiveCaptionText);
                                item.ImageIndex = imgKey;
                            }
                            else
                            {
                                Tracer.Warning(TraceCategories.Default, "Presentation - Image missing: {0}", element.Key);
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(presentation.Hint))
                    {
                        item.ToolTipText = presentation.Hint;
                    }
                    else
                    {
                        Tracer.Warning(TraceCategories.Default, "Presentation - ToolTip null or empty: {0}", element.Key);
                    }

                    // The key stored in the Tag is the one matched by selection handling,
                    // selection restore and OnSelectProperty.
                    item.Tag = element.Key;
                    item.Font = this.boldFont;

                    // add them all to the ListView
                    this.listViewPropertyChoice.Items.Add(item);
                    item.Font = this.standardFont;
                }
                else
                {
                    Tracer.Error(TraceCategories.Default, "Presentation missing: {0}", element.Key);
                }
            }
        }

        // Workaround:
        // Loading an image by filename keeps an internal reference on the file, which prohibits deleting files
        // If the image is cloned, no reference will remain
        private Image GetImageFromFile(string fullname)
        {
            // A missing or unreadable file makes Image.FromFile throw, and the exception
            // propagates to InitListView. The finally block disposes the file-backed image even if
            // copying it fails.
            Image i = Image.FromFile(fullname);
            try
            {
                return new Bitmap(i);
            }
            finally
            {
                i.Dispose();
            }
        }

        /// <summary>
        /// Height for the list panel in vertical layout. It sums the item heights, adds one extra
        /// row of the tallest item plus the panel's vertical padding and the list's vertical
        /// margin, and never returns less than 20. For example, three 17-pixel items with padding 8
        /// and margin 6 give 51 + 17 + 8 + 6 = 82.
        /// </summary>
        private int RecalculateListViewHeight()
        {
            if (this.listViewPropertyChoice == null || this.listViewPropertyChoice.Items == null || this.listViewPropertyChoice.Items.Count == 0)
            {
                return 20;
            }

            int calculatedHeight = 0;
            int maxItemHeight = 0;

            foreach (ListViewItem o in this.listViewPropertyChoice.Items)
            {
                int itemHeight = o.GetBounds(ItemBoundsPortion.Entire).Height;

                calculatedHeight += itemHeight;

                if (itemHeight > maxItemHeight)
                {
                    maxItemHeight = itemHeight;
                }
            }

            calculatedHeight += (maxItemHeight + this.splitContainer1.Panel1.Padding.Vertical + this.listViewPropertyChoice.Margin.Vertical);

            if (calculatedHeight < 20)
            {
                calculatedHeight = 20;
            }

            return calculatedHeight;
        }

        /// <summary>
        /// Width for the list panel in side-by-side layout. It takes the widest caption measured in
        /// bold, raises it to at least 70, then adds the 16-pixel image width and 15. A widest
        /// caption of 120 gives 151, and short captions give 101.
        /// </summary>
        private int RecalculateListViewWidth()
        {
            int maxItemWidth = 0;
            foreach (ListViewItem o in this.listViewPropertyChoice.Items)
            {
                int itemLength = this.GetStringWidth(o.Text, this.boldFont);

                if (maxItemWidth < itemLength)
                {
                    maxItemWidth = itemLength;
                }
            }

            if (maxItemWidth < 70)
            {
                maxItemWidth = 70;
            }

            return maxItemWidth + this.imageList.ImageSize.Width + 15;
        }

        /// <summary>
        /// MeasureString wraps at a width of 400, so the result is at most about 400. ToSize
        /// truncates fractional pixels.
        /// </summary>
        private int GetStringWidth(
            string s,
            Font f)
        {
            Graphics g = this.listViewPropertyChoice.CreateGraphics();
            Size s2 = g.MeasureString(s, f, 400).ToSize();

            g.Dispose();
            return s2.Width;
        }

        private void ResizeSplitContainer()
        {
            try
            {
                // A Vertical display type stacks the list above the workspace (a horizontal
                // splitter) sized by height. Any other type places them side by side, sized by
                // width.
                if (this.Controller.PageItem.DisplayType == DisplayType.Vertical)
                {
                    this.splitContainer1.Orientation = Orientation.Horizontal;
                    this.splitContainer1.SplitterDistance = this.RecalculateListViewHeight();
                }
                else
                {
                    this.splitContainer1.Orientation = Orientation.Vertical;
                    this.splitContainer1.SplitterDistance = this.RecalculateListViewWidth();
                }
            }
            catch (InvalidOperationException exception)
            {
                // An InvalidOperationException raised while setting these properties is traced and
                // not rethrown.
                TraceEvent.TraceError(exception);
            }
        }

        /// <summary>
        /// Receives selection requests on the UI thread. Before Load the latest request is stored,
        /// so the last one wins. After Load, the item with the matching key on the same page is
        /// selected, and the normal selection handler does the rest.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.SelectProperty", ThreadOption.UserInterface)]
        public void OnSelectProperty(
            object sender,
            PropertyNavigatorSelectedPropertyEventArgs e)
        {
            if (!this.IsDisposed && e != null)
            {
                if (this.viewLoaded)
                {
                    if (this.Controller.PageKey == e.PageKey)
                    {
                        foreach (ListViewItem item in this.listViewPropertyChoice.Items)
                        {
                            if (item.Tag.ToString() == e.PropertyPresentationKey)
                            {
                                item.Selected = true;
                            }
                        }
                    }
                }
                else
                {
                    this.initialSelection = e;
                }
            }
        }

        /// <summary>
        /// Builds the layout. splitContainer1's fixed Panel1 holds the list with 8-pixel top and
        /// left padding. Its Panel2 holds splitContainer2, whose label panel starts collapsed and
        /// whose second panel holds the property workspace. It also wires the list view's mouse and
        /// selection events and the Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new SplitContainer();
            this.listViewPropertyChoice = new ListView();
            this.splitContainer2 = new SplitContainer();
            this.labelSelectedProperty = new Label();
            this.propertyWorkspace = new DeckWorkspace();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();

            // splitContainer1
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.listViewPropertyChoice);
            this.splitContainer1.Panel1.Padding = new Padding(8, 8, 0, 0);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new Size(219, 488);
            this.splitContainer1.SplitterDistance = 231;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 1;
            this.splitContainer1.TabStop = false;

            // listViewPropertyChoice
            this.listViewPropertyChoice.AutoArrange = false;
            this.listViewPropertyChoice.BorderStyle = BorderStyle.None;
            this.listViewPropertyChoice.Dock = DockStyle.Fill;
            this.listViewPropertyChoice.FullRowSelect = true;
            this.listViewPropertyChoice.Location = new Point(8, 8);
            this.listViewPropertyChoice.MultiSelect = false;
            this.listViewPropertyChoice.Name = "listViewPropertyChoice";
            this.listViewPropertyChoice.ShowItemToolTips = true;
            this.listViewPropertyChoice.Size = new Size(211, 223);
            this.listViewPropertyChoice.TabIndex = 1;
            this.listViewPropertyChoice.UseCompatibleStateImageBehavior = false;
            this.listViewPropertyChoice.View = View.List;
            this.listViewPropertyChoice.SelectedIndexChanged += this.ListViewPropertyChoiceSelectedIndexChanged;
            this.listViewPropertyChoice.MouseMove += this.ListViewPropertyChoiceMouseMove;
            this.listViewPropertyChoice.MouseLeave += this.ListViewPropertyChoiceMouseLeave;

            // splitContainer2
            this.splitContainer2.Dock = DockStyle.Fill;
            this.splitContainer2.FixedPanel = FixedPanel.Panel1;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.labelSelectedProperty);
            this.splitContainer2.Panel1Collapsed = true;
            this.splitContainer2.Panel1MinSize = 15;
            this.splitContainer2.Panel2.Controls.Add(this.propertyWorkspace);
            this.splitContainer2.Size = new Size(219, 256);
            this.splitContainer2.SplitterDistance = 15;
            this.splitContainer2.SplitterWidth = 1;
            this.splitContainer2.TabIndex = 0;
            this.splitContainer2.TabStop = false;

            // labelSelectedProperty
            this.labelSelectedProperty.AutoSize = true;
            this.labelSelectedProperty.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelSelectedProperty.Location = new Point(3, 0);
            this.labelSelectedProperty.Name = "labelSelectedProperty";
            this.labelSelectedProperty.Size = new Size(102, 13);
            this.labelSelectedProperty.TabIndex = 0;
            this.labelSelectedProperty.Text = "selectedProperty";

            // propertyWorkspace
            this.propertyWorkspace.Dock = DockStyle.Fill;
            this.propertyWorkspace.Location = new Point(0, 0);
            this.propertyWorkspace.Name = "propertyWorkspace";
            this.propertyWorkspace.Size = new Size(219, 256);
            this.propertyWorkspace.TabIndex = 1;
            this.propertyWorkspace.TabStop = false;
            this.propertyWorkspace.Text = "deckWorkspace1";
            this.propertyWorkspace.WorkItem = null;
            this.propertyWorkspace.WorkspaceManager = null;

            // PropertyNavigatorView
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "PropertyNavigatorView";
            this.Size = new Size(219, 488);
            this.Load += this.PropertyNavigatorViewLoad;
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
