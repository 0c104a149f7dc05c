/*
 * Carries a single public flag, PerformQueryStatus, which the constructor sets from its one
 * argument.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow {
  #region using

  #endregion

  internal struct AutoStatingInfo {
    public bool PerformQueryStatus;
    public AutoStatingInfo(bool performQueryStatus) {
      this.PerformQueryStatus = performQueryStatus;
    }
  }
}
