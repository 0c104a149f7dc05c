using System;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// Attribut welche steuert ob das Control für das Einstellungen vorgenommen werden soll
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SettingSupportAttribute : Attribute
    {
        /// <summary>
        /// The attribute applies to classes only; RegisterControl reads it through TypeDescriptor.
        /// </summary>
        private readonly bool supportSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingSupportAttribute"/> class.
        /// </summary>
        /// <param name="supportSettings">if set to <c>true</c> [support settings].</param>
        public SettingSupportAttribute(bool supportSettings)
        {
            this.supportSettings = supportSettings;
        }

        /// <summary>
        /// Gets a value indicating whether [support settings].
        /// </summary>
        /// <value>
        /// <c>true</c> if [support settings]; otherwise, <c>false</c>.
        /// </value>
        public bool SupportSettings
        {
            get { return supportSettings; }
        }
    }
}
