using System;
using System.Xml.Serialization;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// The XML representation of the AvailableLockCondition.
    /// </summary>
    /// <remarks>
    /// Ein IND darf nur einmal in der m_available_lock_condition aller Use Cases
    /// zugeordnet werden. Bei mehrfacher Vergabe kommt es automatisch wegen des 
    /// unique index (context_condition_key, action_key) zu einem error in der CtrlDB.
    /// Es kommt leider auch zu keiner angemessenen Meldung.
    /// </remarks>
    [Serializable, XmlSerializerAssembly, XmlRoot(ElementName = "availableLockCondition")]
    public sealed class AvailableLockConditionSetupXml
    {
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public AvailableLockConditionSetupXml()
        {
            // Every string starts out empty rather than null, so a missing XML attribute reads
            // back as empty.
            Key = String.Empty;
            // A condition without lockStatus in the XML stays inactive.
            LockStatus = LockStatus.Disabled;
            ActionKey = String.Empty;
            ComponentId = String.Empty;
            ComponentVersion = String.Empty;
            // Equal is the comparison used when compareOperator is absent.
            CompareOperator = CompareOperator.Equals;
            Derivate = String.Empty;
            // This default message id is used when the XML gives no messageId.
            MessageId = "Torderel.Irw.Basis.10027";
        }


        #region IND der Bedingung

        /// <summary>
        /// Condition key, serialized as the "key" attribute. Per the remarks, each key may be
        /// assigned to only one action across all use cases.
        /// </summary>
        [XmlAttribute("key")]
        public string Key { get; set; }

        #endregion

        #region Lock-Status

        [XmlAttribute("lockStatus")]
        public LockStatus LockStatus { get; set; }
        #endregion

        #region ActionKey

        [XmlAttribute("actionKey")]
        public string ActionKey { get; set; }

        #endregion



        #region Kontextbedingung


        /// <summary>
        /// Rule: Komponente
        /// </summary>
        [XmlAttribute("componentId")]
        public string ComponentId { get; set; }


        /// <summary>
        /// Rule: Komponentenversion
        /// </summary>
        [XmlAttribute("componentVersion")]
        public string ComponentVersion { get; set; }

        /// <summary>
        /// Rule: Vergleichsoperator
        /// </summary>
        [XmlAttribute("compareOperator")]
        public CompareOperator CompareOperator { get; set; }

        /// <summary>
        /// Message ID
        /// </summary>
        [XmlAttribute("messageId")]
        public string MessageId { get; set; }

        #endregion


        #region Derivate

        /// <summary>
        /// Derivatinformation
        /// </summary>
        [XmlAttribute("derivate")]
        public string Derivate { get; set; }

        #endregion

    }
}
