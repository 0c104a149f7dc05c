using System.Linq;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The workflows on the SQL stores (SqlWorkflowStore, SqlKeyValueStore in the database RWMisc of the stand-in), as the
    /// workflow example (examples/WorkflowHost --sql) runs the engine on them: each workflow's storyboard is kept as a
    /// row with its state, the values the activities hand on under their keys.
    /// </summary>
    [Collection("DatabaseMode")]
    public class WorkflowSqlStoreTests
    {
        [Fact]
        public void WorkflowsAndTheirValuesAreKeptInTheSqlStores()
        {
            SqlStandIn standIn = SqlStandIn.Shared;
            string output = standIn.Run("WorkflowHost", "--sql", "4711:119.00", "4712:0");

            Assert.Contains("Beleg 4711: Beleg.Erfassen=Finished Beleg.Pruefen=Finished Checkpoint=Finished Beleg.Buchen=Finished, completed True", output);
            Assert.Contains("[Fail: Beleg 4712 hat keinen Betrag]", output);
            Assert.Contains("restarted: Beleg.Freigeben=Finished Beleg.Buchen=Finished, completed True", output);
            var workflows = standIn.Query("RWMisc", "SELECT CAST(id AS nvarchar(40)), state, xmlData FROM TORDEREL.u_irw_ccs_workflow");
            Assert.Equal(4, workflows.Count);
            Assert.Equal(new[] { 0, 1, 1, 1 }, workflows.Select(w => System.Convert.ToInt32(w[1])).OrderBy(s => s));
            Assert.All(workflows, w => Assert.Contains("workflow " + ((string)w[0]).Replace("-", string.Empty), output));
            Assert.All(standIn.Query("RWMisc", "SELECT [key], [value] FROM TORDEREL.u_irw_ccs_workflow_store"),
                value => Assert.EndsWith("::WorkflowHost.Beleg", (string)value[0]));
        }
    }
}
