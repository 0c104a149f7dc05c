/*
 * Holds the shared selection state for choosing a standard building block and turns view requests
 * into global events. StandardBausteine, StandardNode and SelectedBausteinNode are filled through
 * state keys, and the view reads the last two when it loads. ShowData and Save store nothing
 * themselves. Each one raises an event that carries the given node, so subscribers elsewhere do
 * the displaying and saving.
 */
using System;
using System.Collections.Generic;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.StateModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.BSV
{
    public class IrwDruckBSVStandardDatenController : ControllerBase
    {
        private IWorkItemManager workItemManager;
        [ServiceDependency(Type = typeof(IWorkItemManager))]
        public IWorkItemManager WorkItemManager
        {
            get { return workItemManager; }
            set
            {
                // The setter rejects null through Guard, so the injected work item manager must be
                // present.
                Guard.ArgumentNotNull(value, "WorkItemManager");
                workItemManager = value;
            }
        }

        /// <summary>
        /// State keys share these values with any other part that uses the same key.
        /// </summary>
        [State("Torderel.Irw.SystemComponents.IrwDruck.BSV.StandardBausteine")]
        public List<RdlBaustein> StandardBausteine { get; set; }

        [State("Torderel.Irw.SystemComponents.IrwDruck.BSV.StandardNode")]
        public BausteinNode StandardNode { get; set; }

        [State("Torderel.Irw.SystemComponents.IrwDruck.BSV.SelectedBausteinNode")]
        public BausteinNode SelectedBausteinNode { get; set; }

        /// <summary>
        /// Global scope means subscribers outside this work item also receive the selected node.
        /// </summary>
        [EventPublication("IRWDruck.BSV.SelectedStandardBausteinChanged", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<BausteinNode>> SelectedBausteinChanged;

        [EventPublication("IRWDruck.BSV.SaveStandardData", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<BausteinNode>> SaveStandardData;

        public void ShowData(BausteinNode standardNode)
        {
            BroadcastSelectedBausteinChanged(standardNode);
        }

        private void BroadcastSelectedBausteinChanged(BausteinNode standardNode)
        {
            SelectedBausteinChanged(this, new DataEventArgs<BausteinNode>(standardNode));
        }

        /// <summary>
        /// Called when the user confirms in the view. The node may be null if nothing was selected.
        /// </summary>
        internal void Save(BausteinNode standardNode)
        {
            BroadcastSaveStandardData(standardNode);
        }

        private void BroadcastSaveStandardData(BausteinNode standardNode)
        {
            SaveStandardData(this, new DataEventArgs<BausteinNode>(standardNode));
        }
    }
}
