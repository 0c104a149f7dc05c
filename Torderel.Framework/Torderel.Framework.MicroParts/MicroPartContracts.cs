using System;
using System.Collections.Generic;
using System.Drawing;
using Torderel.Framework.MicroParts.InfoDialog;

// The micro parts' contracts stand in the work item model's namespace, where the callers find them
// (ISpecificEnvironmentService imports only Torderel.Framework.WorkItemModel); their work items are in
// Torderel.Framework.MicroParts.*.
namespace Torderel.Framework.WorkItemModel
{
    /// <summary>
    ///     The calculator micro part: a small calculator window whose result is published under the topic
    ///     "topic://CalculatorResultAvailable".
    /// </summary>
    public interface ICalculatorWorkItem
    {
        /// <summary>Shows the calculator.</summary>
        void Run();

        /// <summary>Brings the calculator's window to the front.</summary>
        void BringToFront();
    }

    /// <summary>
    ///     The data of the calculator's result publication.
    /// </summary>
    public class CalculatorEventArgs : EventArgs
    {
        /// <summary>
        ///     Creates the event data.
        /// </summary>
        /// <param name="calculationResult">The result as shown by the calculator.</param>
        public CalculatorEventArgs(string calculationResult)
        {
            this.CalculationResult = calculationResult;
        }

        /// <summary>Gets the result as shown by the calculator.</summary>
        public string CalculationResult { get; private set; }
    }

    /// <summary>
    ///     The info dialog micro part: a modal "about" dialog showing the data the caller fills in.
    /// </summary>
    public interface IInfoDialogWorkItem
    {
        /// <summary>Gets the data the dialog shows.</summary>
        IInfoDialogData InfoData { get; }

        /// <summary>Shows the dialog until the user closes it.</summary>
        void Run();
    }

    /// <summary>
    ///     What the info dialog shows: the application, its copyright and a table of components.
    /// </summary>
    public interface IInfoDialogData
    {
        /// <summary>Gets or sets the application's name and version.</summary>
        string ApplicationName { get; set; }

        /// <summary>Gets or sets the application's image.</summary>
        Image ApplicationImage { get; set; }

        /// <summary>Gets or sets the copyright text.</summary>
        string CopyrightText { get; set; }

        /// <summary>Gets or sets further text shown under the name.</summary>
        string AdditionalApplicationInfo { get; set; }

        /// <summary>Gets the columns of the component table.</summary>
        IList<InfoDialogColumnHeaderData> ComponentColumnHeader { get; }

        /// <summary>Gets the rows of the component table, a value per column.</summary>
        IList<object[]> ComponentInfo { get; }
    }
}
