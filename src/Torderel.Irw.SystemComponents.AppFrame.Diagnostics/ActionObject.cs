using System.ComponentModel;
using Torderel.Framework.ActionModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// One row of the actions grid: the action's key and short name and the context levels its
    /// target and status handlers are registered at. The grid binds the four text columns in this
    /// order and looks actions up by the property names; the live action is kept for the handlers
    /// but not shown.
    /// </summary>
    public class ActionObject
    {
        public string ActionKey { get; set; }

        public string ActionName { get; set; }

        public string ActionContextLevelTarget { get; set; }

        public string ActionContextLevelStatus { get; set; }

        [Browsable(false)]
        public IAction Action { get; set; }
    }
}
