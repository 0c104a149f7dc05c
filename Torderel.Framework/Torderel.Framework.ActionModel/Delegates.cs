namespace Torderel.Framework.ActionModel
{
    /// <summary>
    /// The method an action target runs when its action is executed.
    /// </summary>
    public delegate void CommandExecuter();

    /// <summary>
    /// The method an action status runs to fill in the status of its action.
    /// </summary>
    /// <param name="result">The status to fill in.</param>
    public delegate void CommandStatusQueryExecuter(CommandStatusQueryResult result);
}
