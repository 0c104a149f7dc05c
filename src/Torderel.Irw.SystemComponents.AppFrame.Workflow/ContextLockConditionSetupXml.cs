/*
 * Describes one context lock condition as it is read from or written to XML. It names the
 * condition, the lock status, the action key and the context rule. The rule picks a property of a
 * context object and compares its value using CompareOperator. Each setting maps to an attribute
 * of the contextLockCondition element.
 */
using System;
using System.Xml.Serialization;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    [Serializable, XmlRoot(ElementName = "contextLockCondition"), XmlSerializerAssembly]
    public sealed class ContextLockConditionSetupXml
    {
        /// <summary>
        /// Every string starts out empty rather than null. The lock status starts as Disabled, and
        /// the comparison starts as Equals.
        /// </summary>
        public ContextLockConditionSetupXml()
        {
            MessageId = "Torderel.Irw.Basis.10076";
            CompareOperator = CompareOperator.Equals;
            PropertyValue = string.Empty;
            PropertyName = string.Empty;
            ContextObjectKey = string.Empty;
            ActionKey = string.Empty;
            LockStatus = LockStatus.Disabled;
            Key = string.Empty;
            Derivate = string.Empty;
        }

        #region IND der Bedingung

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

        #region Kontextbedingungen

        /// <summary>
        /// The three attributes below, together with CompareOperator, form the rule: the property
        /// named PropertyName on the object ContextObjectKey is compared with PropertyValue.
        /// </summary>
        [XmlAttribute("contextObjectKey")]
        public string ContextObjectKey { get; set; }

        [XmlAttribute("propertyName")]
        public string PropertyName { get; set; }

        [XmlAttribute("propertyValue")]
        public string PropertyValue { get; set; }

        [XmlAttribute("compareOperator")]
        public CompareOperator CompareOperator { get; set; }

        /// <summary>
        /// The message identifier used for this condition, with a default set in the constructor.
        /// </summary>
        [XmlAttribute("messageId")]
        public string MessageId { get; set; }

        #endregion

        #region Derivat

        /// <summary>
        /// Empty by default.
        /// </summary>
        [XmlAttribute("derivate")]
        public string Derivate { get; set; }

        #endregion

    }
}
