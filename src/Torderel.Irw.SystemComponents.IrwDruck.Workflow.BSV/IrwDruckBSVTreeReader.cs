/*
 * Builds the building-block tree: a node list stored as XML in the resources is deserialized and
 * then walked recursively. The walk applies the application and category filters, loads display
 * texts, sets parent links and preselection, and attaches the matching RdlBaustein entries to the
 * nodes. SetBausteineToNodeList drives the recursion and calls GetBausteineToNode for each node's
 * matches and NodeSelected for its preselection. The public properties are read during the walk,
 * so they must be set before GetTreeNodeList is called.
 */
using Torderel.Irw.Kernel.Streaming;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV;
using Torderel.Framework.ResourceDataModel;
using System.Collections.Generic;
using System.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;

namespace Torderel.Irw.SystemComponents.IrwDruck.Workflow.BSV
{
    public class IrwDruckBSVTreeReader
    {
        /// <summary>
        /// Read only when texts are refreshed, so it must be set before any call with
        /// refreshParentNodeAndText true.
        /// </summary>
        public IResourceDataManager ResourceDataManager
        {
            get;
            set;
        }

        /// <summary>
        /// Together with Category2 picks the node to preselect; if either is null or empty, each
        /// node keeps its own SelectOnLoad value.
        /// </summary>
        public string Category1
        {
            get;
            set;
        }

        public string Category2
        {
            get;
            set;
        }

        /// <summary>
        /// Null or empty turns the filter off; otherwise a node is kept only if its Anwendung is
        /// empty or in this list. FilterCategory applies the same rule to Kategorie1.
        /// </summary>
        public List<string> FilterAnwendung
        {
            get;
            set;
        }

        public List<string> FilterCategory
        {
            get;
            set;
        }

        internal List<BausteinNode> GetTreeNodeList(List<RdlBaustein> rdlBausteine)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<BausteinNode>));
            using (var stream = new System.IO.MemoryStream(SerializationHelper.ToByteArray(Resources.BausteinNodes)))
            {
                var treeNodes = (List<BausteinNode>)serializer.Deserialize(stream);

                // Passing true loads texts, parent links and preselection; the top-level nodes
                // have no parent, hence null.
                SetBausteineToNodeList(treeNodes, rdlBausteine, null, true);

                return treeNodes;
            }
        }

        internal List<BausteinNode> SetBausteineToNodeList(List<BausteinNode> nodes, List<RdlBaustein> bausteine, BausteinNode parent, bool refreshParentNodeAndText = false)
        {
            // Filtering builds a new list instead of removing from the caller's, so it only takes
            // effect where the returned list is stored.
            if (FilterAnwendung!= null && FilterAnwendung.Count > 0)
                nodes = nodes.Where(e => string.IsNullOrEmpty(e.Anwendung) || FilterAnwendung.Contains(e.Anwendung)).ToList();

            if (FilterCategory != null && FilterCategory.Count > 0)
                nodes = nodes.Where(e => string.IsNullOrEmpty(e.Kategorie1) || FilterCategory.Contains(e.Kategorie1)).ToList();

            foreach (var node in nodes)
            {
                if (refreshParentNodeAndText)
                {
                    node.Text = ResourceDataManager.Get<string>("Torderel.IrwBasis.SystemComponents.IrwDruck.Presentation." + node.Key, "Torderel.Irw.Basis");
                    node.ParentNode = parent;
                    node.SelectOnLoad = NodeSelected(node.Kategorie1, node.Kategorie2, node.SelectOnLoad);
                    // A parent that shows its bausteine on itself takes this child's selection;
                    // with several such children the last one wins.
                    if (node.IsRdlBaustein && parent.ShowBausteineOnNode)
                    {
                        parent.SelectOnLoad = node.SelectOnLoad;
                    }
                }

                if (node.ChildItems != null)
                {
                    // Children are processed before this node gets its generated leaves, so those
                    // leaves are never filtered, re-texted or searched for bausteine.
                    node.ChildItems = SetBausteineToNodeList(node.ChildItems, bausteine, node, refreshParentNodeAndText);
                }
                var rdlBausteine = GetBausteineToNode(node, bausteine);
                if (node.IsRdlBaustein)
                {
                    // Takes the first match in Kategorie1, Kategorie2, Kategorie3 order, or null
                    // when nothing matches.
                    node.RdlBaustein = rdlBausteine.FirstOrDefault();
                }
                else if (node.ChildItems != null)
                {
                    // Only nodes with a child list receive bausteine, as generated leaves that use
                    // NameOfl as their text; a node with null ChildItems gets none.
                    foreach (var bausteinData in rdlBausteine)
                    {
                        var rdlBausteinNode = new BausteinNode()
                        {
                            Anwendung = bausteinData.Anwendung,
                            Kategorie1 = bausteinData.Kategorie1,
                            Kategorie2 = bausteinData.Kategorie2,
                            Kategorie3 = bausteinData.Kategorie3,
                            NameIntern = bausteinData.NameIntern,
                            IsRdlBaustein = true,
                            ParentNode = node,
                            Text = bausteinData.NameOfl,
                            RdlBaustein = bausteinData
                        };

                        node.ChildItems.Add(rdlBausteinNode);
                    }
                }
            }

            return nodes;
        }

        private IEnumerable<RdlBaustein> GetBausteineToNode(BausteinNode node, List<RdlBaustein> bausteine)
        {
            var rdlBausteine = bausteine;
            bool isFilteredByNode = false;

            if (node.IsStructuralNode)
                return new List<RdlBaustein>(); //Structural node click does not expect data

            // Each non-empty node field narrows the list further, so the criteria combine: a node
            // with Anwendung A and Kategorie1 K keeps only bausteine having both.
            if (!string.IsNullOrEmpty(node.Anwendung))
            {
                rdlBausteine = rdlBausteine.Where(e => e.Anwendung == node.Anwendung).ToList();
                isFilteredByNode = true;
            }

            if (!string.IsNullOrEmpty(node.Kategorie1))
            {
                rdlBausteine = rdlBausteine.Where(e => e.Kategorie1 == node.Kategorie1).ToList();
                isFilteredByNode = true;
            }
            if (!string.IsNullOrEmpty(node.Kategorie2))
            {
                rdlBausteine = rdlBausteine.Where(e => e.Kategorie2 == node.Kategorie2).ToList();
                isFilteredByNode = true;
            }

            if (!string.IsNullOrEmpty(node.Kategorie3))
            {
                rdlBausteine = rdlBausteine.Where(e => e.Kategorie3 == node.Kategorie3).ToList();
                isFilteredByNode = true;
            }
            if (!string.IsNullOrEmpty(node.NameIntern))
            {
                rdlBausteine = rdlBausteine.Where(e => e.NameIntern == node.NameIntern).ToList();
                isFilteredByNode = true;
            }

            // A node with none of the five fields set gets an empty list, not all bausteine.
            if (isFilteredByNode)
            {
                //OrderBy in extra Block aufgrund namespace conflicts mit lambda kompilierung
                return rdlBausteine.OrderBy(x => x.Kategorie1).
                                     ThenBy(x => x.Kategorie2).
                                     ThenBy(x => x.Kategorie3).ToList();
            }
            return new List<RdlBaustein>();
        }

        private bool NodeSelected(string category1, string category2, bool defaultValue)
        {
            // Example: Category1 set but Category2 empty returns defaultValue; with both set, only
            // a node matching both is selected and every other node is deselected.
            if (string.IsNullOrEmpty(Category1) || string.IsNullOrEmpty(Category2))
            {
                return defaultValue;
            }

            return Category1 == category1 && Category2 == category2;

        }
    }
}
