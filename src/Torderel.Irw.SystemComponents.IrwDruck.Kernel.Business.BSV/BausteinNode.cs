namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;

  	using Torderel.Irw.SystemComponents.IrwDruck.Interface;
	using Torderel.Irw.Kernel;

	/// <summary>
	/// Repräsentiert einen Knoten bzw. die Beschreibung 
	/// eines Knotens in der Baustein-Struktur
	/// </summary>
	[Serializable]
	public class  BausteinNode
	{
		public string		Anwendung;
		public List<BausteinNode> ChildItems;
		public bool					IsRdlBaustein;
		public string		Kategorie1;
		public string		Kategorie2;
		public string		Kategorie3;

		public string		Key;
		public string		NameIntern;
		[NonSerialized,XmlIgnore]
		public BausteinNode ParentNode;

		//
		// datafields
		//
		public bool					ResetToStandardVisible;
		public bool					SelectOnLoad;
		public bool					ShowBausteineOnNode;

		public bool IsStructuralNode;

		// den Key des Nodes auf den bei einem ResetToStandard gesprungen
		// werden soll
		public string		StandardNodeKey;
		public string		Text;

		/// <summary>
		/// <see cref="RdlBaustein"/>. Gehört zu dem Node.
		/// </summary>
		[NonSerialized,XmlIgnore]
		public RdlBaustein RdlBaustein;

        /// <summary>
        /// Returns Text unchanged, which can be null if Text was never assigned.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }

        /// <summary>
		/// Erzeugt eine neue Instanz des Nodes.
		/// <para>ChildItems werden nicht kopiert.</para>
		/// </summary>
		/// <returns></returns>
		public BausteinNode Clone()
		{
			BausteinNode newNode = new BausteinNode();
			newNode.Anwendung = this.Anwendung;
			newNode.Kategorie1 = this.Kategorie1;
			newNode.Kategorie2 = this.Kategorie2;
			newNode.Kategorie3 = this.Kategorie3;
			newNode.NameIntern = this.NameIntern;
			newNode.Key = this.Key;
			newNode.ResetToStandardVisible = this.ResetToStandardVisible;
			newNode.ShowBausteineOnNode = this.ShowBausteineOnNode;
			newNode.StandardNodeKey = this.StandardNodeKey;
			newNode.Text = this.Text;
			newNode.IsRdlBaustein = this.IsRdlBaustein;
			// IsStructuralNode is copied along with the other flags so the clone keeps its node
			// kind.
			newNode.IsStructuralNode = IsStructuralNode;
			
			// The clone always gets a non-null ChildItems list, even when the source has none.
			newNode.ChildItems = new List<BausteinNode>();

			if (this.ChildItems != null)
			{
			  // Children are cloned recursively, so the whole subtree is duplicated. The copied
			  // children's ParentNode is never set, and RdlBaustein and SelectOnLoad are not
			  // carried over.
			  foreach (BausteinNode item in this.ChildItems)
			  {
			  	newNode.ChildItems.Add(item.Clone());
			  }
            }
			
			return newNode;
		}

	}

}
