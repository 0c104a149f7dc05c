namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The filters stored for one evaluation (Auswertung): the key of the evaluation and its
    /// filters, each serialized as an XML document. Kept in the filter selection settings.
    /// </summary>
    [Serializable]
    public class AuswertungFilter
    {
        /// <summary>
        /// Gets or sets the key of the evaluation the filters belong to.
        /// </summary>
        public string Auswertung { get; set; }

        /// <summary>
        /// Gets or sets the serialized filters of the evaluation.
        /// </summary>
        public List<SerializableXmlDocument> FilterList { get; set; }
    }
}
