/*
 * Pairs each entity of an Aspose.Words page layout with the document node it renders, and keeps
 * one TorderelEntity record per pair and page. The constructor first renders every page to a PNG.
 * It then records every layout entity under the enumerator's Current object. Next it walks each
 * page's layout tree while moving a node cursor (CurrentWordNode) through the document tree in
 * step, splitting and joining runs and paragraphs so that nodes match spans. Several cleanup
 * passes follow, then CheckNavigationError places image shapes for entries that matched badly or
 * never got a node. Both the enumerator position and the node cursor are shared state, and the
 * document itself is changed along the way.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Fields;
using Aspose.Words.Layout;
using Aspose.Words.Saving;
using Aspose.Words.Tables;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter
{
    /// <summary>
    /// Because this class derives from LayoutEnumerator, Kind, Type, Text, Rectangle, PageIndex and
    /// Current always describe the layout entity the cursor sits on. Every Move call in these
    /// methods shifts that cursor, so the node cursor has to be moved alongside it.
    /// </summary>
    class DLayoutEnumerator : LayoutEnumerator
    {
        /// <summary>
        /// Set in ProcessParent whenever the enumerator lands on a Column entity while climbing.
        /// The constructor copies it into CurrentWordNode once each page is done.
        /// </summary>
        Node lastNodeOnPage;
        /// <summary>
        /// Nesting depth of the recursive walks, raised before each descent and lowered after it.
        /// ReinitNavigation and InitNavigation reset it to 1.
        /// </summary>
        int currentZIndex;
        /// <summary>
        /// Hierarchical key that ProcessWordObjects builds and stores as PkEntity. Childless
        /// siblings under a key K get K-0, then K-0-1, then K-0-1-2, because each sibling's key
        /// extends the previous one.
        /// </summary>
        string currentKey;
        internal List<Shape> Shapes = new List<Shape>();
        /// <summary>
        /// Source nodes that GenerateImageFromNode has already rendered. A later mismatch that
        /// points at the same node, such as a second cell of an already rendered table, is then
        /// skipped.
        /// </summary>
        List<Node> done = new List<Node>();
        /// <summary>
        /// Layout objects (Current values) that CropImageFromNode has already cut from a page
        /// image, so that none is cropped twice.
        /// </summary>
        List<object> doneNav = new List<object>();
        /// <summary>
        /// Node-keyed entries whose node type and layout type disagree according to IsTypeEqual.
        /// </summary>
        internal List<KeyValuePair<Node, TorderelEntity>> ErrorMapping;
        /// <summary>
        /// Layout-keyed entries whose TorderelEntity never ended up in the node-keyed map, meaning
        /// navigation never reached them.
        /// </summary>
        internal List<KeyValuePair<object, TorderelEntity>> ErrorMappingNode;
        /// <summary>
        /// Whole-page PNG renders keyed by 0-based page index, whereas entity PageIndex is 1-based.
        /// Lookups therefore subtract 1.
        /// </summary>
        internal Dictionary<int, Image> DictPageImages = new Dictionary<int, Image>();
        /// <summary>
        /// Nodes taken over from the nested layout of a text box in ExtendMapping. These nodes
        /// belong to a separate generated document.
        /// </summary>
        internal List<Node> ListOfShapes = new List<Node>();
        /// <summary>
        /// Maps 1-based page to node to entity, filled during navigation. A node keeps the first
        /// entity mapped to it on a page.
        /// </summary>
        internal Dictionary<int, Dictionary<Node, TorderelEntity>> DictTorderelEntitiesNodes =
            new Dictionary<int, Dictionary<Node, TorderelEntity>>();
        /// <summary>
        /// Maps 1-based page to layout object (Current) to entity. ProcessWordObjects fills it for
        /// every layout entity before navigation starts.
        /// </summary>
        internal Dictionary<int, Dictionary<object, TorderelEntity>> DictTorderelEntities =
            new Dictionary<int, Dictionary<object, TorderelEntity>>();

        public DLayoutEnumerator(Document doc)
            : base(doc)
        {
            // Saves the starting layout position, so that each page's walk restarts from the
            // entity reached for that page.
            var merkCurrent = Current;
            InitNavigation();

            // Every layout entity must exist here before navigation. When navigation reaches one,
            // CreateTorderelEntity finds the existing record and only fills in its node links.
            ProcessWordObjects();
            for (int i = 0; i < Document.PageCount; i++)
            {
                // Puts the node cursor back on the first section and records the page entity
                // itself.
                ReinitNavigation(merkCurrent);
                ProcessNavigation();

                // Climbs from the page's content to the page entity and moves to the next page. If
                // either step fails, the loop ends before PageCount passes.
                if (!MoveParent() || !MoveNext())
                    break;

                merkCurrent = Current;

                CurrentWordNode = lastNodeOnPage;
            }
            // The cleanup passes run before CheckNavigationError so that removed entries are never
            // turned into images.
            RemoveNodesWithWidth0();
            RemoveConditionalSeperator();
            RemoveParagraphsWithoutChildren();
            CorrectCellHeight();
            CheckNavigationError();

            // Diagnostic check: counts nodes held by layout-keyed entries that never became keys
            // of the node-keyed map, and writes the count to the console together with the file
            // name.
            var entityNodes = DictTorderelEntities.SelectMany(m => m.Value.Select(n => n.Value.Node)).Distinct().ToList();
            var keyedNodes = DictTorderelEntitiesNodes.SelectMany(m => m.Value.Select(n => n.Key)).ToList();
            var unkeyedNodes = entityNodes.Except(keyedNodes).ToList();
            if (unkeyedNodes.Count > 0)
                System.Console.WriteLine("Fehler" + Document.OriginalFileName + "(" + unkeyedNodes.Count + ")");
        }

        /// <summary>
        /// Walks the node's previous siblings, nearest first, and returns the entity of the first
        /// one mapped on the entity's page. Returns null if none is mapped. The page must exist in
        /// DictTorderelEntitiesNodes, otherwise the indexer throws.
        /// </summary>
        public TorderelEntity GetPreviousEntity(TorderelEntity entity, Node node)
        {
            Node previom = node;
            while ((previom = previom.PreviousSibling) != null)
            {
                if (DictTorderelEntitiesNodes[entity.PageIndex].ContainsKey(previom))
                    return DictTorderelEntitiesNodes[entity.PageIndex][previom];
            }
            return null;
        }

        /// <summary>
        /// Drops entries whose layout width is zero from both maps. Field markers (kinds starting
        /// with FIELD) are kept even at zero width. Scaling by 1.333f does not change whether a
        /// width is zero.
        /// </summary>
        void RemoveNodesWithWidth0()
        {
            foreach (var items in DictTorderelEntities)
            {
                var remove = items.Value.Where(c => !c.Value.Kind.StartsWith("FIELD") && c.Value.Rectangle.Width * 1.333f == 0)
                    .ToList();
                // Matches are collected with ToList first, because removing from a dictionary
                // while enumerating it throws.
                foreach (var item in remove)
                {
                    items.Value.Remove(item.Key);
                }
            }
            foreach (var items in DictTorderelEntitiesNodes)
            {
                var remove = items.Value.Where(
                     c => !c.Value.Kind.StartsWith("FIELD") && c.Value.Rectangle.Width*1.333f == 0)
                    .ToList();
                foreach (var item in remove)
                {
                    items.Value.Remove(item.Key);
                }

            }
        }

        /// <summary>
        /// Turns entries that could not be matched into positioned image shapes on the first
        /// paragraph of the first section. Mismatched node entries are re-rendered from their
        /// nodes; never-visited layout entries are cut from the whole-page image. An exception on
        /// one entry only skips that entry.
        /// </summary>
        void CheckNavigationError()
        {
            // Clears the duplicate guards and the shape list, so repeated calls start fresh.
            done.Clear();
            doneNav.Clear();
            Shapes.Clear();
            ErrorMapping =
                DictTorderelEntitiesNodes.Values.SelectMany(v => v)
                                      .Where(item => !IsTypeEqual(item.Key, item.Value))
                                      .ToList();
            // Contains compares each layout entry against every node-keyed value, so this pass
            // grows with the square of the number of entries.
            ErrorMappingNode =
             DictTorderelEntities.Values.SelectMany(v => v)
                              .Where(item => !DictTorderelEntitiesNodes.Values.SelectMany(m => m.Values).Contains(item.Value))
                                   .ToList();

            foreach (KeyValuePair<Node, TorderelEntity> element in ErrorMapping)
            {
                try
                {
                    // Nodes of a text box's nested layout (ListOfShapes) belong to another document
                    // and are skipped. Entries with no area are skipped because they cannot be
                    // rendered or cropped.
                    if (done.Contains(element.Key) ||
                         ListOfShapes.Contains(element.Key) ||
                          element.Value.Rectangle.Width <= 0 || element.Value.Rectangle.Height <= 0)
                        continue;

                    // A Shape node is reused and only repositioned. Any other node is rendered
                    // into a new image shape of the same size.
                    switch (element.Key.NodeType)
                    {
                        case NodeType.Shape:
                            {
                                var shape = element.Key as Shape;
                                // The layout rectangle is scaled by 1.333f. Example: X 10, Y 20,
                                // width 30, height 40 becomes Left 13.33, Top 26.66, Width 39.99,
                                // Height 53.32.
                                shape.Height = element.Value.Rectangle.Height * 1.333f;
                                shape.Width = element.Value.Rectangle.Width * 1.333f;
                                shape.Top = element.Value.Rectangle.Y * 1.333f;
                                shape.Left = element.Value.Rectangle.X * 1.333f;
                                shape.ImageData.ImageBytes = shape.ImageData.ImageBytes;
                                Document.FirstSection.Body.Paragraphs[0].AppendChild(shape);
                                Shapes.Add(shape);
                            }
                            break;
                        default:
                            {
                                // GenerateImageFromNode adds the rendered source node to done,
                                // which makes later entries for that node skip.
                                var image = GenerateImageFromNode(element.Value);
                                var shape = new Shape(element.Value.Document, ShapeType.Image)
                                {
                                    Height = element.Value.Rectangle.Height * 1.333f,
                                    Width = element.Value.Rectangle.Width * 1.333f,
                                    Top = element.Value.Rectangle.Y * 1.333f,
                                    Left = element.Value.Rectangle.X * 1.333f
                                };
                                shape.ImageData.ImageBytes = image.ImageToByteArray();
                                Document.FirstSection.Body.Paragraphs[0].AppendChild(shape);
                                Shapes.Add(shape);
                            }
                            break;

                    }

                }
                catch (Exception)
                {
                }
            }

            // Keeps entries that have no parent entity or whose parent entity is itself unvisited,
            // and drops those whose parent was visited.
            var ids = ErrorMappingNode.Select(item => item.Value.Current).ToList();
            {
                var removelist = ErrorMappingNode.Where(m => m.Value.Parent != null && !ids.Contains(m.Value.Parent.Current)).ToList();
                removelist.ForEach(m => { ErrorMappingNode.Remove(m); });
                foreach (KeyValuePair<object, TorderelEntity> element in ErrorMappingNode)
                {
                    try
                    {
                        // The key here is the same Current that CropImageFromNode puts into
                        // doneNav, so each layout object is handled only once.
                        if (doneNav.Contains(element.Key) || element.Value.Rectangle.Width <= 0 || element.Value.Rectangle.Height <= 0)
                            continue;

                        // An entry without a node throws at this line, and the catch below skips
                        // it.
                        switch (element.Value.Node.NodeType)
                        {
                            case NodeType.Shape:
                                {
                                    var shape = element.Value.Node as Shape;
                                    shape.Height = element.Value.Rectangle.Height * 1.333f;
                                    shape.Width = element.Value.Rectangle.Width * 1.333f;
                                    shape.Top = element.Value.Rectangle.Y * 1.333f;
                                    shape.Left = element.Value.Rectangle.X * 1.333f;
                                    shape.ImageData.ImageBytes = shape.ImageData.ImageBytes;
                                    Document.FirstSection.Body.Paragraphs[0].AppendChild(shape);
                                    Shapes.Add(shape);
                                }

                                break;
                            default:
                                {
                                    // Cuts the entry's rectangle out of the rendered page image,
                                    // without rendering its node again.
                                    var image = CropImageFromNode(element.Value);
                                    var shape = new Shape(element.Value.Document, ShapeType.Image)
                                    {
                                        Height = element.Value.Rectangle.Height * 1.333f,
                                        Width = element.Value.Rectangle.Width * 1.333f,
                                        Top = element.Value.Rectangle.Y * 1.333f,
                                        Left = element.Value.Rectangle.X * 1.333f
                                    };
                                    shape.ImageData.ImageBytes = image.ImageToByteArray();
                                    Document.FirstSection.Body.Paragraphs[0].AppendChild(shape);
                                    Shapes.Add(shape);
                                }
                                break;

                        }

                    }
                    catch (Exception)
                    {
                    }
                }
            }

        }
        /// <summary>
        /// Decides whether a node type fits the layout type, and for spans the kind, that
        /// navigation paired it with. Containers such as Section, Table, Document and Footnote are
        /// only accepted against a Page entity. Node types not listed return false.
        /// </summary>
        static bool IsTypeEqual(Node node, TorderelEntity torderelEntity)
        {

            var id = node.NodeType;
            var type = torderelEntity.Type;
            var kind = torderelEntity.Kind;

            switch (id)
            {
                case NodeType.Body:
                    return type == LayoutEntityType.Column;
                case NodeType.BookmarkEnd:
                    return type == LayoutEntityType.Span && kind == "BOOKMARKEND";
                case NodeType.BookmarkStart:
                    return type == LayoutEntityType.Span && kind == "BOOKMARKSTART";
                case NodeType.BuildingBlock:
                    return type == LayoutEntityType.Page;
                case NodeType.Cell:
                    return type == LayoutEntityType.Cell;
                case NodeType.Comment:
                    return type == LayoutEntityType.Line;
                case NodeType.CommentRangeEnd:
                case NodeType.CommentRangeStart:
                case NodeType.Document:
                case NodeType.EditableRangeEnd:
                case NodeType.EditableRangeStart:
                    return type == LayoutEntityType.Page;
                case NodeType.FieldEnd:
                    return type == LayoutEntityType.Span && kind == "FIELDEND";
                case NodeType.FieldSeparator:
                    return type == LayoutEntityType.Span && kind == "FIELDSEPARATOR";
                case NodeType.FieldStart:
                    return type == LayoutEntityType.Span && kind == "FIELDSTART";
                case NodeType.Footnote:
                case NodeType.FormField:
                case NodeType.GlossaryDocument:
                case NodeType.GroupShape:
                    return type == LayoutEntityType.Page;
                case NodeType.HeaderFooter:
                    return type == LayoutEntityType.HeaderFooter;
                case NodeType.Null:
                case NodeType.OfficeMath:
                    return type == LayoutEntityType.Page;
                case NodeType.Paragraph:
                    return type == LayoutEntityType.Line;
                case NodeType.Row:
                    return type == LayoutEntityType.Row;
                case NodeType.Run:
                    // Contains on the pipe-joined string is a substring test. TEXT, SPACES,
                    // SYMBOL, LINE and TAB all pass, and so would any other kind that occurs
                    // inside that string.
                    return type == LayoutEntityType.Span && "TEXT|SPACES|SYMBOL|LINE|TAB".Contains(kind);
                case NodeType.Section:
                    return type == LayoutEntityType.Page;
                case NodeType.Shape:
                    return type == LayoutEntityType.Span && kind == "SHAPE";
                case NodeType.SmartTag:
                case NodeType.SpecialChar:
                case NodeType.StructuredDocumentTag:
                case NodeType.SubDocument:
                case NodeType.System:
                case NodeType.Table:
                    return type == LayoutEntityType.Page;
            }
            return false;
        }

        /// <summary>
        /// Cells taller than 1000 take the height of their parent entity. Example: a cell reported
        /// as 1200 high inside a row 45 high becomes 45. Every page from 1 to PageCount must have a
        /// layout map.
        /// </summary>
        void CorrectCellHeight()
        {
            for (int i = 0; i < Document.PageCount; i++)
            {
                var tmp = DictTorderelEntities[i + 1].Where(item => item.Value.Type == LayoutEntityType.Cell && item.Value.Rectangle.Height > 1000);
                foreach (var item in tmp)
                {
                    item.Value.Rectangle.Height = item.Value.Parent.Rectangle.Height;
                }
            }
        }
        /// <summary>
        /// Runs before each page walk. It restarts the node cursor at the first section and maps
        /// the current page entity so that its children can find it as a parent.
        /// </summary>
        void ReinitNavigation(object merkCurrent)
        {
            CurrentWordNode = Document.FirstSection;
            currentZIndex = 1;
            Current = merkCurrent;

            AddTorderelEntitiyToDict();
        }
        /// <summary>
        /// Creates both per-page maps and renders each page once to PNG with its 0-based index. The
        /// MemoryStream is left open because Image.FromStream needs the stream for as long as the
        /// image lives.
        /// </summary>
        void InitNavigation()
        {
            for (int i = 0; i < Document.PageCount; i++)
            {
                DictTorderelEntitiesNodes.Add(i + 1, new Dictionary<Node, TorderelEntity>());
                DictTorderelEntities.Add(i + 1, new Dictionary<object, TorderelEntity>());

                ImageSaveOptions opts = new ImageSaveOptions(Aspose.Words.SaveFormat.Png) { PageCount = 1 };
                var ms = new MemoryStream();
                opts.PageIndex = i;
                Document.Save(ms, opts);
                DictPageImages[i] = Image.FromStream(ms);
            }
            // The CurrentWordNode setter ignores null, so this line leaves the node cursor
            // unchanged.
            CurrentWordNode = null;
            currentKey = "doc";
            currentZIndex = 1;
        }
        /// <summary>
        /// Removes layout entries that never got a node. The list is gathered from all pages and
        /// removed from every page map. Removing a key that is not present just returns false.
        /// </summary>
        void RemoveParagraphsWithoutChildren()
        {
            foreach (var item in DictTorderelEntities.Values)
            {
                var list =
                    DictTorderelEntities.Values.SelectMany(v => v).Where(v => v.Value.Node == null)
                                     .Select(v => v.Value)
                                     .ToList();
                foreach (TorderelEntity torderelEntity in list)
                {
                    item.Remove(torderelEntity.Current);
                }
            }
        }
        /// <summary>
        /// Removes runs paired with a SYMBOL span whose text is "-" and that have a following
        /// sibling. Each such run is taken out of the current map and out of the document itself. A
        /// run that has been removed has no NextSibling, so it no longer matches on later passes.
        /// </summary>
        void RemoveConditionalSeperator()
        {
            foreach (var dictTorderelEntitiesNodese in DictTorderelEntitiesNodes.Values)
            {
                var list =
                    DictTorderelEntitiesNodes.Values.SelectMany(v => v).Where(
                        v => v.Key as Run != null && v.Value.Kind == "SYMBOL" && (v.Key as Run).Text == "-" && v.Key.NextSibling != null)
                                     .Select(v => v)
                                     .ToList();
                foreach (var node in list)
                {
                    var nodeissueNode = node.Key;
                    dictTorderelEntitiesNodese.Remove(node.Key);
                    nodeissueNode.Remove();
                }
            }
        }
        Node currentWordNode;
        /// <summary>
        /// A failed lookup returns null, and the setter ignores null, so the cursor stays on its
        /// last node instead of being lost.
        /// </summary>
        Node CurrentWordNode
        {
            get
            {
                return currentWordNode;
            }
            set
            {
                if (value == null) return;
                currentWordNode = value;
            }
        }

        /// <summary>
        /// Returns true only when the enumerator stepped into a child and a matching node was
        /// mapped. The caller then recurses. On false the caller does not descend, and the
        /// enumerator has either been moved back up or stayed on a sibling.
        /// </summary>
        bool ProcessFirstChild()
        {
            bool result = MoveFirstChild();

            // For a list-item paragraph, it moves three siblings past the first child and lands on
            // the fourth. The result of that last move decides whether to go on.
            if (CurrentWordNode as Paragraph is Paragraph && (CurrentWordNode as Paragraph).IsListItem)
            {
                MoveNext(); MoveNext();
                result = MoveNext();
            }
            if (!result)
                return result;

            // A PARAGRAPH or PAGE child never gets a node here, so the enumerator climbs back and
            // descent stops.
            if (Kind == "PARAGRAPH" || Kind == "PAGE")
            {
                MoveParent(); return false;
            }

            // A cell or row whose text is "¤" is skipped. If no sibling follows, the enumerator
            // moves back or up. Both paths return false.
            if (Kind == "CELL" && Text == "¤")
            {
                result = MoveNext();
                if (!result)
                    MovePrevious();
                return false;
            }

            if (Kind == "ROW" && Text == "¤")
            {
                result = MoveNext();
                if (!result)
                    MoveParent();
                return false;
            }

            // An empty span that is not a shape or bookmark moves the node cursor one sibling
            // forward before the lookup.
            if (Type == LayoutEntityType.Span && string.IsNullOrEmpty(Text) && IsNodeToSkip())
                CurrentWordNode = CurrentWordNode.NextSibling;

            var node = GetFirstChild(this, CurrentWordNode);
            if (node != null)
            {
                CurrentWordNode = node;
                DoCorrections();
                AddTorderelEntitiyToDict();
            }
            else
            {
                MoveParent();
                return false;
            }
            return result;
        }

        /// <summary>
        /// Runs after a subtree. It lifts both cursors one level, except on the last row of a
        /// table, where only the node cursor moves up to the table.
        /// </summary>
        void ProcessParent()
        {
            if (CurrentWordNode as Row != null && CurrentWordNode.NodeType == NodeType.Row &&
                (CurrentWordNode as Row).IsLastRow)
            {
                CurrentWordNode = CurrentWordNode.ParentNode;
                return;
            }

            bool movedToParent = MoveParent();
            if (Type == LayoutEntityType.Column)
            {
                lastNodeOnPage = CurrentWordNode;
            }
            if (movedToParent)
            {
                // GetParent goes past a Table to the table's parent. The row's parent entity is
                // therefore paired with the node that holds the table.
                var node = GetParent(CurrentWordNode);
                CurrentWordNode = node;
                AddTorderelEntitiyToDict();
            }
        }

        /// <summary>
        /// Moves to the next layout sibling and finds the node that matches it. Returns false to
        /// end the current level. It can also split a paragraph where the layout wraps to a lower
        /// top, because the remaining runs then belong to another line.
        /// </summary>
        bool ProcessNext()
        {
            // The top is taken before moving, so a move to a lower line can be detected further
            // down.
            var old = Rectangle;
            var oldTop = old.Top;
            // Skips the node cursor over a field's code. The counter tracks nested FieldStart and
            // FieldEnd nodes, and the cursor stops just before the FieldSeparator at depth 0.
            // Example: FieldStart, Run, FieldSeparator stops on the Run after one step.
            if (Kind == "FIELDSTART")
            {
                int counter = 0;
                while (true)
                {
                    CurrentWordNode = CurrentWordNode.NextSibling;

                    if (CurrentWordNode.NextSibling == null) break;
                    if (CurrentWordNode.NextSibling.NodeType == NodeType.FieldStart)
                        counter++;
                    if (CurrentWordNode.NextSibling.NodeType == NodeType.FieldEnd)
                        counter--;
                    if (CurrentWordNode.NextSibling != null && CurrentWordNode.NextSibling.NodeType != NodeType.FieldSeparator)
                        continue;

                    if (counter == 0) break;
                }
            }

            // Advances until the next sibling is a FieldEnd at depth 0, counting nested fields the
            // same way as above.
            if (Kind == "FIELDSSEPERATOR")
            {
                int counter = 0;
                while (true)
                {
                    CurrentWordNode = CurrentWordNode.NextSibling;
                    if (CurrentWordNode != null && CurrentWordNode.NextSibling.NodeType == NodeType.FieldStart)
                        counter++;
                    if (CurrentWordNode != null && CurrentWordNode.NextSibling.NodeType == NodeType.FieldEnd)
                        counter--;
                    if (CurrentWordNode == null)
                        break;
                    if (CurrentWordNode.NextSibling != null && CurrentWordNode.NextSibling.NodeType != NodeType.FieldEnd)
                        continue;

                    if (counter == 0) break;
                }
            }

            bool result = MoveNext();
            // Stepping off the last row of a table moves the enumerator back and ends this level,
            // so ProcessParent can handle the table.
            if (CurrentWordNode as Row != null && CurrentWordNode.NodeType == NodeType.Row && (CurrentWordNode as Row).IsLastRow)
            {
                MovePrevious();

                return false;
            }

            if (Kind == "LINE" && Type == LayoutEntityType.Span && Text == "\uF038")
            {
                if (result)
                {
                    CurrentWordNode = CurrentWordNode.NextSibling;
                    DoCorrections();
                    AddTorderelEntitiyToDict();
                    return true;
                }
                // With no next sibling, the enumerator climbs one level, steps to the next sibling
                // there and descends to its first child. The node cursor still advances by one
                // sibling.
                MoveParent();
                MoveNext();
                MoveFirstChild();
                CurrentWordNode = CurrentWordNode.NextSibling;
                DoCorrections();
                AddTorderelEntitiyToDict();
                return true;
            }
            var newone = Rectangle;
            var newTop = newone.Top;
            // Example: the old top is 100 and the new top is 114. The run starts a new line, so
            // its paragraph is split after it, as long as more siblings follow.
            if ((CurrentWordNode.NodeType == NodeType.Run && oldTop < newTop) || !result)
            {
                if (CurrentWordNode.NodeType == NodeType.Run && CurrentWordNode.NextSibling != null)
                    if (oldTop < newTop || !result)
                    {
                        SplitParagraph(CurrentWordNode as Run);
                        return false;
                    }
                    else
                    {
                        AddTorderelEntitiyToDict();
                        MoveParent();
                        result = MoveNext();
                        if (result)
                            result = MoveFirstChild();
                    }
            }
            if (result)
            {
                if (Kind == "CELL" && Text == "¤")
                {
                    result = MoveNext();
                    if (!result)
                        MovePrevious();
                    return false;
                }
                if (Kind == "ROW" && Text == "¤")
                {
                    result = MoveNext();
                    if (!result)
                        MoveParent();
                    return false;
                }
                // HeaderFooter entities are paired with the first section's matching header or
                // footer through the fallbacks in GetHeader and GetFooter.
                if (Kind.EndsWith("HEADER"))
                {
                    CurrentWordNode = GetHeader();
                    AddTorderelEntitiyToDict();
                    return true;
                }
                if (Kind.EndsWith("FOOTER"))
                {
                    CurrentWordNode = GetFooter();
                    AddTorderelEntitiyToDict();
                    return true;
                }
                // A PARAGRAPH entity reached while the node cursor is on a run has no node here,
                // so this level ends.
                if (Kind == "PARAGRAPH" && CurrentWordNode.NodeType == NodeType.Run)
                {
                    return false;

                }
                // If no further node is found, the enumerator has still moved, while the node
                // cursor stays where it was.
                var node = GetNextChild(this, CurrentWordNode);
                if (node == null)
                    return result;
                CurrentWordNode = node;
                DoCorrections();
                AddTorderelEntitiyToDict();

            }
            else if (CurrentWordNode.NodeType == NodeType.Run || CurrentWordNode.NodeType == NodeType.Shape)
            {
                if (CurrentWordNode.NextSibling != null)
                {
                    SplitParagraph(CurrentWordNode);
                    return false;
                }
            }

            return result;
        }

        /// <summary>
        /// Chooses the first section's footer from Kind. If that type is missing it tries the
        /// first-page footer, then the primary footer, then the even-page footer. Returns null only
        /// when the section has no footer at all.
        /// </summary>
        Node GetFooter()
        {
            Node currentWordNodeInner;
            switch (Kind)
            {
                case "PRIMARYFOOTER":
                    currentWordNodeInner = Document.FirstSection.HeadersFooters.Cast<HeaderFooter>().FirstOrDefault(item => item.HeaderFooterType == HeaderFooterType.FooterPrimary);
                    break;
                case "FIRSTFOOTER":
                    currentWordNodeInner = Document.FirstSection.HeadersFooters.Cast<HeaderFooter>().FirstOrDefault(item => item.HeaderFooterType == HeaderFooterType.FooterFirst);
                    break;
                case "EVENFOOTER":
                    currentWordNodeInner = Document.FirstSection.HeadersFooters.Cast<HeaderFooter>().FirstOrDefault(item => item.HeaderFooterType == HeaderFooterType.FooterEven);
                    break;
                default:
                    currentWordNodeInner = null;
                    break;
            }
            if (currentWordNodeInner == null)
            {
                currentWordNodeInner =
                    Document.FirstSection.HeadersFooters.Cast<HeaderFooter>()
                            .FirstOrDefault(item => item.HeaderFooterType == HeaderFooterType.FooterFirst);
            }
            if (currentWordNodeInner == null)
            {
                currentWordNodeInner =
                    Document.FirstSection.HeadersFooters.Cast<HeaderFooter>()
                            .FirstOrDefault(item => item.HeaderFooterType == HeaderFooterType.FooterPrimary);
            }
            if (currentWordNodeInner == null)
            {
                currentWordNodeInner =
                    Document.FirstSection.HeadersFooters.Cast<HeaderFooter>()
                            .FirstOrDefault(item => item.HeaderFooterType == HeaderFooterType.FooterEven);
            }
            return currentWordNodeInner;
        }

        /// <summary>
        /// Same rule for headers as GetFooter: the type from Kind, then first, primary and even.
        /// Only the first section is searched.
        /// </summary>
        Node GetHeader()
        {
            Node currentWordNodeInner;
            switch (Kind)
            {
                case "PRIMARYHEADER":
                    currentWordNodeInner = Document.FirstSection.HeadersFooters.Cast<HeaderFooter>().FirstOrDefault(item => item.HeaderFooterType == HeaderFooterType.HeaderPrimary);
                    break;
                case "FIRSTHEADER":
                    currentWordNodeInner = Document.FirstSection.HeadersFooters.Cast<HeaderFooter>().FirstOrDefault(item => item.HeaderFooterType == HeaderFooterType.HeaderFirst);
                    break;
                case "EVENHEADER":
                    currentWordNodeInner = Document.FirstSection.HeadersFooters.Cast<HeaderFooter>().FirstOrDefault(item => item.HeaderFooterType == HeaderFooterType.HeaderEven);
                    break;
                default:
                    currentWordNodeInner = null;
                    break;
            }
            if (currentWordNodeInner == null)
            {
                currentWordNodeInner =
                    Document.FirstSection.HeadersFooters.Cast<HeaderFooter>()
                            .FirstOrDefault(item => item.HeaderFooterType == HeaderFooterType.HeaderFirst);
            }
            if (currentWordNodeInner == null)
            {
                currentWordNodeInner =
                    Document.FirstSection.HeadersFooters.Cast<HeaderFooter>()
                            .FirstOrDefault(item => item.HeaderFooterType == HeaderFooterType.HeaderPrimary);
            }
            if (currentWordNodeInner == null)
            {
                currentWordNodeInner =
                    Document.FirstSection.HeadersFooters.Cast<HeaderFooter>()
                            .FirstOrDefault(item => item.HeaderFooterType == HeaderFooterType.HeaderEven);
            }
            return currentWordNodeInner;
        }
        /// <summary>
        /// Depth-first walk of one page. Each child that gets mapped is descended into, then
        /// ProcessParent realigns the node cursor. The loop repeats over siblings while ProcessNext
        /// returns true.
        /// </summary>
        void ProcessNavigation()
        {
            do
            {
                if (ProcessFirstChild())
                {
                    currentZIndex++;
                    ProcessNavigation();
                    ProcessParent();
                    currentZIndex--;
                }
            }
            while (ProcessNext());
        }
        /// <summary>
        /// Records a TorderelEntity with a hierarchical key for every layout entity in the tree,
        /// keyed by Current. No nodes are paired yet at this point. Children are handled
        /// recursively, and each key is restored once a subtree returns.
        /// </summary>
        void ProcessWordObjects()
        {
            int childIndex = 0;
            bool moveNext = true;

            do
            {
                currentKey = string.Format("{0}-{1}", currentKey, childIndex);
                CreateTorderelEntity();
                if (MoveFirstChild())
                {
                    childIndex = 0;
                    var beforeKey = currentKey;
                    var previousZIndex = currentZIndex++;
                    ProcessWordObjects();
                    MoveParent();
                    currentKey = beforeKey;
                    currentZIndex = previousZIndex - 1;
                }
                moveNext = MoveNext();
                if (moveNext)
                {
                    // After a move, a cell or row with text "¤" is stepped over once, so it does
                    // not get a key of its own.
                    if ((Kind == "CELL" && Text == "¤") ||
                        (Kind == "ROW" && Text == "¤"))
                        moveNext = MoveNext();
                    childIndex++;
                }

            } while (moveNext == true);

        }

        /// <summary>
        /// Creates or updates the entity for the current layout position and maps it under its
        /// node. If the node is already mapped on this page, the first mapping is kept.
        /// </summary>
        void AddTorderelEntitiyToDict()
        {
            var torderelEntity = CreateTorderelEntity();
            if (DictTorderelEntitiesNodes[PageIndex].ContainsKey(torderelEntity.Node))
                return;

            DictTorderelEntitiesNodes[PageIndex].Add(torderelEntity.Node, torderelEntity);

            // "&&" binds tighter than "||". A Shape node, or a Run node under a SHAPE span,
            // triggers ExtendMapping.
            if ((CurrentWordNode.NodeType == NodeType.Shape || CurrentWordNode.NodeType == NodeType.Run && Kind == "SHAPE"))
                ExtendMapping(torderelEntity);

        }

        /// <summary>
        /// Makes the run under the cursor match the text span. If the span is shorter, the run is
        /// split. Otherwise following runs are joined, and the result is split again if it still
        /// differs. Example: span "Hello " with run "Hello world" becomes runs "Hello " and
        /// "world".
        /// </summary>
        void DoCorrections()
        {
            if (CurrentWordNode.NodeType == NodeType.Cell)
                return;
            // A tab in the node text forces the correction even when span and run text are equal.
            // Cells are left alone.
            if (Type == LayoutEntityType.Span && (Kind == "TEXT" || Kind == "SPACES" || Kind == "SYMBOL" || Kind == "LINE")
                && (Text != CurrentWordNode.GetText() || (CurrentWordNode.GetText()).Contains("\t")))
            {
                var current = CurrentWordNode as Run;
                if (current == null)
                    return;

                if (Text.Length < current.Text.Length)
                {
                    SplitRunIfNeeded(current);
                }
                else
                {
                    JoinRunIfNeeded(current);
                    if (Type == LayoutEntityType.Span)
                    {
                        if (Kind == "TEXT" || Kind == "SPACES" || Kind == "SYMBOL"
                            )
                        {
                            if (Text != CurrentWordNode.GetText() || (CurrentWordNode.GetText()).Contains("\t"))
                            {
                                SplitRunIfNeeded(current);

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Substring test against the pipe string: returns false for SHAPE, BOOKMARKSTART,
        /// BOOKMARKEND and any kind contained in that string.
        /// </summary>
        bool IsNodeToSkip()
        {
            return !"SHAPE|BOOKMARKSTART|BOOKMARKEND".Contains(Kind);

        }

        /// <summary>
        /// On first sight it fills every field from the enumerator, including key, kind, rectangle
        /// and page. Later calls only refresh Node, Parent and ParentNode. Parent is the entity
        /// already mapped to the node's parent on this page, or null.
        /// </summary>
        TorderelEntity CreateTorderelEntity()
        {
            TorderelEntity torderelEntity;
            if (!DictTorderelEntities[PageIndex].ContainsKey(Current))
            {
                torderelEntity = new TorderelEntity();
                DictTorderelEntities[PageIndex].Add(Current, torderelEntity);
                if (Type == LayoutEntityType.Span)
                {
                    torderelEntity.Text = Text;
                }
                torderelEntity.PkEntity = currentKey;
                torderelEntity.Node = CurrentWordNode;
                torderelEntity.Parent =
                    DictTorderelEntitiesNodes[PageIndex].FirstOrDefault(item => item.Value.Node == CurrentWordNode.ParentNode).
                        Value;
                torderelEntity.ParentNode = torderelEntity.Node != null
                    ? torderelEntity.Node.ParentNode
                    : null;
                torderelEntity.Current = Current;
                torderelEntity.Document = Document;
                torderelEntity.Kind = Kind;
                torderelEntity.PageIndex = PageIndex;
                torderelEntity.Type = Type;
                torderelEntity.Rectangle = Rectangle;
            }
            else
            {
                torderelEntity = DictTorderelEntities[PageIndex][Current];
                torderelEntity.Node = CurrentWordNode;
                torderelEntity.Parent =
                DictTorderelEntitiesNodes[PageIndex].FirstOrDefault(item => item.Value.Node == CurrentWordNode.ParentNode).
                    Value;
                torderelEntity.ParentNode = torderelEntity.Node != null
                    ? torderelEntity.Node.ParentNode
                    : null;

            }
            return torderelEntity;
        }

        /// <summary>
        /// Finds the node that matches the first child of en's entity. Page gives the first
        /// section, Column its Body, HeaderFooter the matching header or footer. On pages after the
        /// first, Body continues after the last body paragraph mapped on the previous page.
        /// Otherwise it takes the first child that passes IsNodeWithoutText, and a Table becomes
        /// its first row.
        /// </summary>
        Node GetFirstChild(LayoutEnumerator en, Node current)
        {
            if (en.Kind == "PARAGRAPH")
                return null;

            if (en.Type == LayoutEntityType.Page)
            {
                return en.Document.FirstSection;
            }
            if (en.Type == LayoutEntityType.Column)
            {
                return en.Document.FirstSection.Body;
            }
            if (en.Type == LayoutEntityType.HeaderFooter)
            {
                if (en.Kind.Contains("HEADER"))
                {
                    return GetHeader();
                }

                if (en.Kind.Contains("FOOTER"))
                {
                    return GetFooter();
                }
            }
            if (current as Run != null && current.NodeType == NodeType.Run && (current as Run).Text == "\uF038")
            {
                return current.NextSibling;
            }
            Node result = null;
            // Example: if the last Body paragraph mapped on page 1 is P, page 2's body content
            // starts at the node after P. Returns null when page 1 mapped no such paragraph.
            if (current.NodeType == NodeType.Body && en.PageIndex > 1)
            {
                var kdvalue =
                    DictTorderelEntitiesNodes[PageIndex - 1].LastOrDefault(
                        item =>
                        item.Value.ParentNode.NodeType == NodeType.Body && item.Value.Node != null &&
                        item.Value.Node.NodeType == NodeType.Paragraph);

                return kdvalue.Key == null ? null : kdvalue.Value.Node.NextSibling;
            }
            var nodes = current.GetValue("ChildNodes") as NodeCollection;
            if (nodes != null && nodes.Count > 0)
            {
                result = nodes[0];
                for (int i = 0; i < nodes.Count && result.IsNodeWithoutText(); i++, result = nodes[i])
                {
                    ;
                }

            }

            if (result == null)
                return null;

            if (result.NodeType == NodeType.Table)
            {
                var table = result as Table;
                if (table != null) result = table.FirstRow;
            }
            else
            {
                return result;
            }
            return result;
        }

        /// <summary>
        /// Finds the node for the next layout sibling. FIELDSEPARATOR runs forward to the
        /// FieldSeparator node; otherwise it takes the next sibling, skipping empty runs. If
        /// current has no next sibling, current itself may be returned. A Table becomes its first
        /// row.
        /// </summary>
        static Node GetNextChild(LayoutEnumerator en, Node current)
        {
            if (en.Kind == "PARAGRAPH")
                return null;
            Node nodes = current;
            if (en.Kind == "FIELDSEPARATOR")
            {
                while (nodes.NextSibling != null && nodes.NodeType != NodeType.FieldSeparator)
                    nodes = nodes.NextSibling;
                return nodes;
            }

            if (nodes != null && nodes.NextSibling != null)
                nodes = nodes.NextSibling;
            while (nodes != null && nodes.NodeType == NodeType.Run && String.IsNullOrEmpty(nodes.GetText()))
                nodes = nodes.NextSibling;

            if (nodes == null)
                return null;

            if (nodes.NodeType == NodeType.Table)
            {
                var table = nodes as Table;
                if (table != null) nodes = table.FirstRow;
            }
            else
            {
                return nodes;
            }
            return nodes;
        }

        /// <summary>
        /// Scales the rectangle by 1.333f into page-image coordinates. Example: X 75, width 150
        /// becomes 99.975 and 199.95. The layout object is marked done before cropping.
        /// </summary>
        Image CropImageFromNode(TorderelEntity torderelEntity)
        {
            var img = DictPageImages[torderelEntity.PageIndex - 1];
            RectangleF cropArea = new RectangleF(torderelEntity.Rectangle.X * 1.333f, torderelEntity.Rectangle.Y * 1.333f, torderelEntity.Rectangle.Width * 1.333f, torderelEntity.Rectangle.Height * 1.333f);
            doneNav.Add(torderelEntity.Current);
            return CropImage(img, cropArea);

        }

        /// <summary>
        /// Renders a node at its layout size on a blank page with no margins and no header or
        /// footer. Rows and cells bring their whole table along, and field markers and bookmarks
        /// their paragraph, because they cannot stand alone as body content. The source node goes
        /// into done.
        /// </summary>
        public Image GenerateImageFromNode(TorderelEntity torderelEntity)
        {
            Document documentsourc = Document;
            Node realderidedNode = null;
            Document subDoc = new Document();
            subDoc.FirstSection.PageSetup.LeftMargin = 0;
            subDoc.FirstSection.PageSetup.TopMargin = 0;
            subDoc.FirstSection.PageSetup.PageWidth = torderelEntity.Rectangle.Width * 1.333f;
            subDoc.FirstSection.PageSetup.PageHeight = torderelEntity.Rectangle.Height * 1.333f;
            subDoc.FirstSection.PageSetup.RightMargin = 0;
            subDoc.FirstSection.Body.RemoveAllChildren();
            subDoc.FirstSection.HeadersFooters.Clear();
            subDoc.FirstSection.Body.Paragraphs.Add(new Paragraph(subDoc));

            NodeImporter importer = new NodeImporter(documentsourc, subDoc, ImportFormatMode.KeepSourceFormatting);
            Node tonode = null;
            switch (torderelEntity.Node.NodeType)
            {
                case NodeType.Row:
                    var row = torderelEntity.Node as Row;
                    if (row != null)
                    {
                        tonode = importer.ImportNode(row.ParentTable, true);
                        realderidedNode = row.ParentTable;
                    }
                    break;
                case NodeType.Cell:
                    var cell = torderelEntity.Node as Cell;
                    if (cell != null)
                    {
                        tonode = importer.ImportNode(cell.ParentRow.ParentTable, true);
                        realderidedNode = cell.ParentRow.ParentTable;
                    }
                    break;
                case NodeType.FieldEnd:
                    var fe = torderelEntity.Node as FieldEnd;
                    if (fe != null)
                    {
                        tonode = importer.ImportNode(fe.ParentParagraph, true);
                        realderidedNode = fe.ParentParagraph;
                    }
                    break;
                case NodeType.FieldSeparator:
                    var fs = torderelEntity.Node as FieldSeparator;
                    if (fs != null)
                    {
                        tonode = importer.ImportNode(fs.ParentParagraph, true);
                        realderidedNode = fs.ParentParagraph;
                    }
                    break;
                case NodeType.FieldStart:
                    var fstart = torderelEntity.Node as FieldStart;
                    if (fstart != null)
                    {
                        tonode = importer.ImportNode(fstart.ParentParagraph, true);
                        realderidedNode = fstart.ParentParagraph;
                    }
                    break;
                case NodeType.BookmarkStart:
                case NodeType.BookmarkEnd:
                    tonode = importer.ImportNode(torderelEntity.Node.ParentNode, true);
                    realderidedNode = torderelEntity.Node.ParentNode;
                    break;
                default:
                    {
                        tonode = importer.ImportNode(torderelEntity.Node, true);
                        realderidedNode = torderelEntity.Node;
                    }
                    break;

            }
            // Nodes that Body does not accept, such as a Run, are appended into the empty
            // paragraph instead.
            try
            {
                subDoc.FirstSection.Body.AppendChild(tonode);
                done.Add(realderidedNode);
            }
            catch (Exception)
            {
                subDoc.FirstSection.Body.Paragraphs[0].AppendChild(tonode);
                done.Add(realderidedNode);
            }

            ImageSaveOptions opts = new ImageSaveOptions(SaveFormat.Png) { PageCount = 1 };
            var ms = new MemoryStream();
            // The page is chosen by the entity's page index, even though the generated document
            // only holds the imported node.
            opts.PageIndex = torderelEntity.PageIndex - 1;
            subDoc.Save(ms, opts);
            var returnImage = Image.FromStream(ms);

            return returnImage;
        }

        /// <summary>
        /// Copies the whole image first, then clones the crop rectangle with the same pixel format.
        /// A width of 0 becomes 0.001f. The callers in CheckNavigationError only pass rectangles
        /// with positive width and height.
        /// </summary>
        static Image CropImage(Image img, RectangleF cropArea)
        {
            Bitmap bmpImage = new Bitmap(img);
            var newCropArea = cropArea;
            newCropArea.Width = newCropArea.Width == 0 ? 0.001f : newCropArea.Width;
            Bitmap bmpCrop = bmpImage.Clone(newCropArea, bmpImage.PixelFormat);
            return bmpCrop;
        }

        // Generate Document To a shape Element
        static Document GenerateDocument(Document srcDoc, Shape shape)
        {
            var shapewidth = shape.BoundsInPoints.Width;
            var shapeChields = shape.ChildNodes;

            var doc = new Document();
            doc.FirstSection.PageSetup.LeftMargin = 0;
            doc.FirstSection.PageSetup.TopMargin = 0;
            doc.FirstSection.PageSetup.PageWidth = shapewidth;
            doc.FirstSection.PageSetup.RightMargin = 0;
            doc.FirstSection.Body.RemoveAllChildren();
            doc.FirstSection.HeadersFooters.Clear();
            var imp = new NodeImporter(srcDoc, doc, ImportFormatMode.KeepSourceFormatting);
            foreach (Node i in shapeChields)
            {
                if (i is Paragraph)
                {
                    foreach (Run item in (i as Paragraph).Runs)
                    {
                        item.Text = item.Text.Replace("\uF0B7", "\t");

                    }
                }
                Node toNode = imp.ImportNode(i, true);
                doc.FirstSection.Body.AppendChild(toNode);
            }
            return doc;
        }
        /// <summary>
        /// For a shape with content that is not an image, it lays the content out as a separate
        /// document with a nested DLayoutEnumerator. It then re-keys the entity to a clone of the
        /// shape and merges the nested page 1 entries into this page, moved by the shape's
        /// position.
        /// </summary>
        void ExtendMapping(TorderelEntity entity)
        {
            var current = Current;
            var shape = entity.Node as Shape;
            if (shape != null && shape.IsImage)
                return;

            if (shape != null && shape.ChildNodes.Count == 0)
                return;

            if (shape != null)
                if (shape.Clone(true) is Shape shapeClone)
                {
                    var doc = GenerateDocument(Document, shapeClone);

                    var en = new DLayoutEnumerator(doc);

                    // The entity moves from the original shape key to shapeClone. The shape's
                    // parent must already be mapped on this page, or the indexer on the next lines
                    // throws.
                    DictTorderelEntitiesNodes[PageIndex].Remove(entity.Node);
                    DictTorderelEntitiesNodes[PageIndex].Add(shapeClone, entity);
                    entity.Node = shapeClone;
                    entity.ParentNode = shape.ParentNode;
                    entity.Parent = DictTorderelEntitiesNodes[PageIndex][entity.ParentNode];

                    // The first two nested entries are dropped. Nested entries whose parent is the
                    // second of them are reattached to shapeClone below.
                    var tmp = en.DictTorderelEntitiesNodes[1].ToList();
                    tmp.RemoveAt(0);
                    tmp.RemoveAt(0);

                    // Example: shape at X 50, Y 100 and a nested entry at (5, 10) gives (55, 110)
                    // on this page.
                    tmp.ForEach(item => { item.Value.Rectangle.X += entity.Rectangle.X; item.Value.Rectangle.Y += entity.Rectangle.Y; });
                    var items = tmp.Where(item => item.Value.ParentNode == en.DictTorderelEntitiesNodes[1].ElementAt(1).Key).ToList();
                    items.ForEach(item =>
                    {
                        item.Value.ParentNode = shapeClone;
                        item.Value.Parent = DictTorderelEntitiesNodes[entity.PageIndex][shapeClone];
                    });
                    ListOfShapes.AddRange(tmp.Select(nd => nd.Key));
                    tmp.ForEach(
                        item =>
                        {
                            // Add throws if a key already exists, so the nested nodes and layout
                            // objects must not be in this page's maps yet.
                            DictTorderelEntitiesNodes[entity.PageIndex].Add(item.Key, item.Value);
                            DictTorderelEntities[entity.PageIndex].Add(item.Value.Current, item.Value);
                        });

                }
            Current = current;

        }

        /// <summary>
        /// Returns the parent node, using the table's parent when the parent is a Table. Example:
        /// Row → Table → Body gives Body. A node without a parent is returned as is.
        /// </summary>
        static Node GetParent(Node current)
        {
            Node realnode = null;
            if (current != null && current.ParentNode != null)
            {
                realnode = current.ParentNode;
            }
            if (realnode == null)
                return current;

            if (realnode.NodeType == NodeType.Table)
            {
                Table table = realnode as Table;
                if (table != null) return table.ParentNode;
            }
            else
            {
                return realnode;
            }
            return current;

        }

        #region DoCorrectionFunctions
        void SplitRunIfNeeded(Node current)
        {
            var run = current as Run;

            if (run == null)
                return;

            var para = run.ParentParagraph;

            var boo = Current;
            if (TextStartsWith(run) || (run.Text.StartsWith("\t") && Kind == "TAB") || (run.Text.StartsWith("\x000B") && Kind == "LINE"))
            {
                var origText = run.Text;
                // A leading "\x1f" under a "-" SYMBOL span is turned into "-" first, so the run
                // starts with the span text.
                bool ispesitve = run.Text[0] == '\x1f' && Text == "-" && Kind == "SYMBOL";
                if (ispesitve) run.Text = "-" + run.Text.Substring(1);
                var clone = (Run)run.Clone(true);
                // A TAB span keeps only "\t". A null span text leaves a single space.
                run.Text = Kind == "TAB" ? "\t" : Text ?? " ";
                if (Text != null)
                    clone.Text = origText.Substring(Text.Length).Replace("\x000B", "\uf038");
                if (!String.IsNullOrEmpty(clone.Text))
                {
                    para.InsertAfter(clone, run);
                    MoveNext();
                }

            }
            Current = boo;
        }

        void JoinRunIfNeeded(Run current)
        {

            var run = current;

            if (run == null) return;
            var boo = Current;
            // Appends following siblings until the lengths match. Joining stops at a sibling that
            // is not a Run.
            while (Text.Length != run.Text.Length && run.NextSibling != null && run.NextSibling is Run && RunStartsWith(run))
            {
                // Example: run "Hel", span "Hello", next run "lo" gives one run "Hello".
                run.Text += ((Run)run.NextSibling).Text;

                run.NextSibling.Remove();
            }
            Current = boo;
        }

        /// <summary>
        /// True while the span text still extends the run's text, or in the "-" SYMBOL case where
        /// the run starts with "\x1f".
        /// </summary>
        bool RunStartsWith(Run run)
        {
            if (Text == run.Text) return false;
            if (Text.StartsWith(run.Text))
                return true;
            return Kind == "SYMBOL" && Text == "-" && run.Text[0] == '\x1f';
        }

        /// <summary>
        /// True when the run starts with the span text, ignoring case. Any SYMBOL span counts as a
        /// prefix as long as the texts differ.
        /// </summary>
        bool TextStartsWith(Run run)
        {
            if (Text == run.Text) return false;
            if (run.Text.StartsWith(Text, StringComparison.InvariantCultureIgnoreCase))
                return true;
            return Kind == "SYMBOL";
        }

        /// <summary>
        /// Splits the paragraph after the given node: the original keeps everything up to and
        /// including it, and a clone with the rest is inserted after. Example: children A, B, C, D
        /// split at B (index 1) leaves A, B and a new paragraph C, D.
        /// </summary>
        private static void SplitParagraph(Node run)
        {

            var old = run.Index();
            var par = run.ParentNode as Paragraph;
            if (par == null) return;
            var paragraphClone = (Paragraph)par.Clone(true);
            for (int i = 0; i < old + 1; i++)
            {
                if (paragraphClone != null)
                    paragraphClone.ChildNodes.RemoveAt(0);
            }
            for (int i = par.ChildNodes.Count - 1, k = old; k < i; k++)
            {
                par.ChildNodes.RemoveAt(par.ChildNodes.Count - 1);
            }
            par.ParentNode.InsertAfter(paragraphClone, par);
        }
        #endregion
    }

}
