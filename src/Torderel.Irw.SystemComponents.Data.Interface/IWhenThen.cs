using Torderel.Framework.Data.StatementManager;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    /// <summary>
    /// Interface are represented an SQL When Then conclusion
    /// </summary>
    public interface IWhenThen : ISqlStatementBuilder, IHasInnerFields
    {
        #region Properties

        /// <summary>
        /// Property for saving the When string
        /// </summary>
        object When { get; set; }
        /// <summary>
        /// Property for saving the Then string
        /// </summary>
        object Then { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Method for deep copying the WhenThen object
        /// </summary>
        /// <returns>deep copy of the WhenThen object</returns>
        IWhenThen Clone();

        #endregion
    }
}
