using System.Collections.Generic;
using Torderel.Framework.Collections;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Specifies patterns for context area customization.
    /// </summary>
    public enum CustomizeMode
    {
        /// <summary>
        /// Customization is turned off.
        /// </summary>
        None,

        /// <summary>
        /// Customization in its default mode.
        /// </summary>
        Simple
    }

    /// <summary>
    /// An interface that defines all required methods of a context area customizer class
    /// </summary>
    internal interface ICustomizeCategoryWorkItem
    {
        /// <summary>
        /// Modifies a given hierarchical collection, e.g., userrole permissions
        /// </summary>
        /// <param name="collection">A HierarchicalCollection that needs to be modiefied</param>
        /// <param name="currentCategory">First user-defined context area</param>
        /// <param name="availableCategories">A list of known context areas.</param>
        /// <returns>A modified HierarchicalCollection.</returns>
        HierarchicalCollection Run(
            HierarchicalCollection collection, 
            ApplicationAreaCategory currentCategory, 
            System.Collections.Generic.IDictionary<string, ApplicationAreaCategory> availableCategories);
    }

    /// <summary>
    /// An interface that defines methods that are required by some objects.
    /// </summary>
    internal interface IHierarchicalItemInfo
    {
        /// <summary>
        /// Gets the action key.
        /// </summary>
        /// <value>The action key.</value>
        string ActionKey { get; }
        /// <summary>
        /// Gets or sets the action status adapter.
        /// </summary>
        /// <value>The action status adapter.</value>
        ActionStatusAdapterHierarchicalItem ActionStatusAdapter { get; set; }
        /// <summary>
        /// Gets or sets an alternative to "Visible" used to store the entire visibility attribute value
        /// </summary>
        string OpenModes{get; set;}
        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        ApplicationAreaCategory Category { get; set; }
        /// <summary>
        /// Gets or sets the value that determines if an object is enabled.
        /// </summary>
        /// <value>Enabled flag.</value>
        bool Enabled { get; set; }
        /// <summary>
        /// Gets or sets the value that determines if an object is visible.
        /// </summary>
        /// <value>Visible flag.</value>
        bool Visible { get; set; }
    }
}
