namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    using System.Collections.Generic;
    using System.Linq;
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Diagnostics;

    /// <summary>
    /// Klasse, die die Aktionselemente entfernt, die von Torderel.Irw.SystemComponents.StandardUI.Presentation.ContextLinkLabel angelegt wurden.
    /// </summary>
    internal sealed class ActionItemsRemover
    {
        /// <summary>
        /// Lvar für die vom Aufrufer hinzugefügten IActionSource-Objekte.
        /// </summary>
        private List<IActionSource> addedActionSources;

        /// <summary>
        /// Lvar für die IActionSource-Objekte und deren IActionStatusBinding-Bindungen, die
        /// vom Aufrufer hinzugefügt wurden.
        /// </summary>
        private Dictionary<IActionSource, List<IActionStatusBinding>> addedActionStatusBindings;

        /// <summary>
        /// Lvar für die IActionSource-Objekte und deren IActionTargetBinding-Bindungen, die
        /// vom Aufrufer hinzugefügt wurden.
        /// </summary>
        private Dictionary<IActionSource, List<IActionTargetBinding>> addedActionTargetBindings;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionItemsRemover" /> class.
        /// </summary>
        public ActionItemsRemover()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionItemsRemover" /> class.
        /// </summary>
        /// <param name="actManager">IActionManager</param>
        /// <param name="actSourceHost">IActionSourceHost</param>
        public ActionItemsRemover(IActionManager actManager, IActionSourceHost actSourceHost)
            : this()
        {
            // These guards apply only to this constructor; the parameterless one leaves both
            // properties null until set.
            Guard.ArgumentNotNull(actManager, "actManager");
            Guard.ArgumentNotNull(actSourceHost, "actSourceHost");
            
            this.ActionManager = actManager;
            this.ActionSourceHost = actSourceHost;
        }

        /// <summary>
        /// Gets or sets das Objekt, das die Gesamtheit der IActionManager-Schnittstellen implementiert.
        /// </summary>
        public IActionManager ActionManager { get; set; }

        /// <summary>
        /// Gets or sets das Objekt, das die Gesamtheit der IActionSource-Schnittstellen implementiert.
        /// </summary>
        public IActionSourceHost ActionSourceHost { get; set; }

        /// <summary>
        /// Fügt den Aufrufer des IActionSourceHost übermittelte Informationen zu einem hinzugefügten Element hinzu.
        /// </summary>
        /// <param name="actionSource">Objekt, das die IActionSource-Schnittstelle für die Aktion darstellt.</param>
        public void AddActionSource(IActionSource actionSource)
        {
            Guard.ArgumentNotNull(actionSource, "actionSource");

            // The collections are created on first use, so each one may still be null when removal
            // runs.
            if (addedActionSources == null)
            {
                addedActionSources = new List<IActionSource>();
            }

            addedActionSources.Add(actionSource);
        }

        /// <summary>
        /// Fügt den Aufrufer des IActionSourceHost übermittelte Informationen zu einem hinzugefügten Element hinzu.
        /// </summary>
        /// <param name="actionSource">Objekt, das die IActionSource-Schnittstelle für die Aktion darstellt.</param>
        /// <param name="actionTargetBinding">Informationen zum Hinzufügen einer Aktionsquelle.</param>
        public void AddActionTargetBinding(IActionSource actionSource, IActionTargetBinding actionTargetBinding)
        {
            Guard.ArgumentNotNull(actionSource, "actionSource");
            Guard.ArgumentNotNull(actionTargetBinding, "actionTargetBinding");

            if (addedActionTargetBindings == null)
            {
                addedActionTargetBindings = new Dictionary<IActionSource, List<IActionTargetBinding>>();
            }

            // Several bindings can be recorded per source; they are kept together under that
            // source.
            if (!addedActionTargetBindings.ContainsKey(actionSource))
            {
                addedActionTargetBindings.Add(actionSource, new List<IActionTargetBinding>());
            }

            addedActionTargetBindings[actionSource].Add(actionTargetBinding);
        }

        /// <summary>
        /// Fügt den Aufrufer des IActionSourceHost übermittelte Informationen zu einem hinzugefügten Element hinzu.
        /// </summary>
        /// <param name="actionSource">Objekt, das die IActionSource-Schnittstelle für die Aktion darstellt.</param>
        /// <param name="actionStatusBinding">Informationen zur Überwachung des Status von Aktionsobjekten.</param>
        public void AddActionStatusBinding(IActionSource actionSource, IActionStatusBinding actionStatusBinding)
        {
            Guard.ArgumentNotNull(actionSource, "actionSource");
            Guard.ArgumentNotNull(actionStatusBinding, "actionStatusBinding");

            if (addedActionStatusBindings == null)
            {
                addedActionStatusBindings = new Dictionary<IActionSource, List<IActionStatusBinding>>();
            }

            if (!addedActionStatusBindings.ContainsKey(actionSource))
            {
                addedActionStatusBindings.Add(actionSource, new List<IActionStatusBinding>());
            }

            addedActionStatusBindings[actionSource].Add(actionStatusBinding);
        }

        /// <summary>
        /// Entfernt die Elemente aus dem IActionManager und IActionHost, welche von ContextLinkLabel für die Referenzzählungsverwaltung angelegt worden sind.
        /// </summary>
        /// <param name="actionKey">Eindeutiger Schlüssel für die Aktion.</param>
        public void RemoveAddedActionItem(string actionKey)
        {
            // Failures during removal are traced as warnings and not thrown, so dispose of the
            // label always completes.
            try
            {
                if (addedActionTargetBindings != null)
                {
                    // Only the first source whose key matches is handled; a second source with the
                    // same action key keeps its target bindings.
                    var queryActionTargetBindings =
                                addedActionTargetBindings.Where(
                                    kvp => kvp.Value != null &&
                                           kvp.Key != null &&
                                           kvp.Key.ActionKey == actionKey).FirstOrDefault();

                    // FirstOrDefault on pairs gives a default pair with a null key when nothing
                    // matches, which is why the key is checked.
                    if (queryActionTargetBindings.Key != null)
                    {
                        this.RemoveAddedActionTargetBindings(queryActionTargetBindings.Key);
                    }
                }

                if (this.addedActionStatusBindings != null)
                {
                    var queryActionStatusBindings =
                                this.addedActionStatusBindings.Where(
                                    kvp => kvp.Value != null &&
                                           kvp.Key != null &&
                                           kvp.Key.ActionKey == actionKey).FirstOrDefault();

                    if (queryActionStatusBindings.Key != null)
                    {
                        foreach (var actionStatusBinding in queryActionStatusBindings.Value.Where(actionStatusBinding => actionStatusBinding != null))
                        {
                            queryActionStatusBindings.Key.RemoveActionStatusBinding(actionStatusBinding);
                        }

                        // Status bindings are removed from the map as a whole, while target
                        // bindings keep an empty list under their source.
                        this.addedActionStatusBindings.Remove(queryActionStatusBindings.Key);
                    }
                }

                if (this.addedActionSources != null)
                {
                    // Every recorded source with this key is removed from the host, but it stays
                    // in the list, so a later call with the same key removes it again.
                    foreach (var actionSource in this.addedActionSources.Where(s => s.ActionKey == actionKey))
                    {
                        this.ActionSourceHost.RemoveActionSource(actionSource);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Tracer.Warning(TraceCategories.Default, ex);
            }
        }

        /// <summary>
        /// Entfernt die IActionTargetBinding-Elemente, welche vom Aufrufer in IActionSourceHost hinzugefügt worden sind.
        /// </summary>
        /// <param name="actionSource">Objekt, das die IActionSource-Schnittstelle für die Aktion darstellt.</param>
        private void RemoveAddedActionTargetBindings(IActionSource actionSource)
        {
            Guard.ArgumentNotNull(actionSource, "actionSource");
            if (this.addedActionTargetBindings == null)
            {
                return;
            }

            if (!this.addedActionTargetBindings.ContainsKey(actionSource))
            {
                return;
            }

            // find the action target bindings for the given ActionSourceHostKey
            var actionTargetBindings = this.addedActionTargetBindings[actionSource];
            foreach (var actionTargetBinding in actionTargetBindings.Where(actionTargetBinding => actionTargetBinding != null))
            {
                actionSource.RemoveActionTargetBinding(actionTargetBinding);
            }

            // The list is emptied rather than dropped, so the source stays as a key in the map.
            this.addedActionTargetBindings[actionSource].Clear();
        }
    }
}
