/*
 * Models one workflow step as a node in a chain of activities, linked both ways through
 * predecessor and successor lists. Each node carries declared input and output data, messages and
 * topics. A workflow is built by calling AddSuccessor from each activity to the next, then calling
 * Freeze on the last one. Freeze walks backward, freezes every predecessor first and checks that
 * each input without a value is produced upstream. Keys with a reserved prefix mark internal nodes
 * such as checkpoints and lease scope open and close markers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace Torderel.Irw.Workflow.ActivityModel
{
    /// <summary>
    /// IsReference keeps object identity during data contract serialization. The predecessor and
    /// successor links point back at each other, so they round-trip as the same instances.
    /// </summary>
    [DataContract(IsReference = true)]
    public class Activity
    {
        #region Fields

        [DataMember]
        private readonly List<ActivityData> input = new List<ActivityData>();

        [DataMember]
        private readonly List<Tuple<Status, string>> messages = new List<Tuple<Status, string>>();

        [DataMember]
        private readonly List<ActivityData> output = new List<ActivityData>();

        [DataMember]
        private readonly List<Activity> precessors = new List<Activity>();

        [DataMember]
        private readonly List<ActivityTopic> topics = new List<ActivityTopic>();

        /// <summary>
        /// Not readonly, because freezing a close lease scope replaces the successors list of the
        /// activity before each scope marker.
        /// </summary>
        [DataMember]
        private List<Activity> successors = new List<Activity>();

        #endregion

        #region Constructor
        /// <summary>
        /// Public constructors reject a null key or a key with the reserved internal prefix, and
        /// ComponentId stays null here. Each instance gets a fresh GUID token and starts in
        /// StoryboardState.None.
        /// </summary>
        public Activity(string key)
        {
            CheckKey(key);

            Key = key;
            Token = Guid.NewGuid().ToString();
            State = StoryboardState.None;
        }

        public Activity(string key, string componentId)
        {
            CheckKey(key);

            Key = key;
            ComponentId = componentId;
            Token = Guid.NewGuid().ToString();
            State = StoryboardState.None;
        }

        /// <summary>
        /// Passing false skips CheckKey entirely, which lets CreateCheckPoint use a reserved key; a
        /// null key is then accepted as well.
        /// </summary>
        internal Activity(string key, bool checkPrefix)
        {
            if (checkPrefix)
            {
                CheckKey(key);
            }

            Key = key;
            Token = Guid.NewGuid().ToString();
            State = StoryboardState.None;
        }

        #endregion

        #region Properties

        [DataMember]
        public string ComponentId { get; private set; }

        public IEnumerable<ActivityData> Input { get { return input; } }

        public bool IsCheckpoint { get { return "Torderel.Irw.Workflow.Internal.Checkpoint".Equals(Key); } }

        [DataMember]
        public bool IsFrozen { get; private set; }

        [DataMember]
        public string Key { get; private set; }

        [DataMember]
        public string LeaseKey { get; set; }

        public IEnumerable<Tuple<Status, string>> Messages
        {
            get { return messages; }
        }

        public IEnumerable<ActivityData> Output { get { return output; } }

        [DataMember]
        public StoryboardState State { get; set; }

        [DataMember]
        public string Token { get; private set; }

        public IEnumerable<ActivityTopic> Topics { get { return topics; } }

        [DataMember]
        public string Workflow { get; set; }

        /// <summary>
        /// Yields the successors, then recursively their successors, depth first and lazily. For
        /// the chain A→B→C, calling it on A gives B, then C.
        /// </summary>
        internal IEnumerable<Activity> Decendants
        {
            get
            {
                return successors.Concat(successors.SelectMany(x => x.Decendants));
            }
        }

        internal IEnumerable<Activity> Precessors { get { return precessors; } }

        internal IEnumerable<Activity> Successors { get { return successors; } }
        #endregion

        #region Public Methods

        public static Activity CreateCheckPoint()
        {
            return new Activity("Torderel.Irw.Workflow.Internal.Checkpoint", false);
        }

        public void AddInput(ActivityData data)
        {
            CheckFrozen();
            input.Add(data);
        }

        public void AddOutput(ActivityData data)
        {
            CheckFrozen();
            output.Add(data);
        }

        /// <summary>
        /// Returns the given activity so calls can be chained, and a second successor throws. The
        /// successor records this activity as its predecessor before the link is added. If the
        /// successor is already frozen it throws, and this activity is left unchanged.
        /// </summary>
        public Activity AddSuccessor(Activity activity)
        {
            if (activity == null)
            {
                throw new System.ArgumentNullException("activity");
            }

            CheckFrozen();
            if (successors.Count > 0)
            {
                throw new InvalidWorkflowException("Currently only linear workflow without branches are supported. Wait for \"Stufe 2\" or refeactor your code!");
            }

            activity.AddPrecessor(this);
            successors.Add(activity);
            return activity;
        }

        public void AppendMessage(Status status, string message)
        {
            messages.Add(Tuple.Create(status, message));
        }

        public void ClearMessages()
        {
            messages.Clear();
        }
        
        public void Freeze()
        {
            // For a close lease scope marker, finds the matching open marker upstream with the
            // same LeaseKey and stamps that key on every activity between the two. It then routes
            // around both markers: the activity before each marker takes over that marker's
            // successors. Single throws unless each marker has exactly one predecessor.
            if (Key == "Torderel.Irw.Workflow.Internal.Lease.Scope.Close")
            {
                if (successors.Count > 1)
                {
                    throw new InvalidWorkflowException(string.Format(CultureInfo.InvariantCulture, "A close Lease Scope can only have a single successor! Lease Key: {0}", LeaseKey));
                }

                Activity open = this.GetPrevOpenScope(this, LeaseKey);

                if (open == null)
                {
                    throw new InvalidWorkflowException(string.Format(CultureInfo.InvariantCulture, "There is no opening scope for the Leasekey: {0}", LeaseKey));
                }

                if (open.precessors.Count > 1)
                {
                    throw new InvalidWorkflowException(string.Format(CultureInfo.InvariantCulture, "A open Lease Scope can only have a single precessor! Lease Key: {0}", LeaseKey));
                }

                SetLeaseKey(open, this, LeaseKey);
                open.precessors.Single().successors = open.successors;
                precessors.Single().successors = successors;
            }
            
            // Predecessors are frozen first, which recursively freezes the chain back to its
            // start.
            Helper.Do(precessors, x => x.Freeze());

            // Gathers the outputs of every upstream activity, not only the direct predecessors.
            List<ActivityData> allPrecessorOutput =
                precessors.SelectMany(GetOutputDecendants).ToList();

            // Inputs that already carry a value need no producer; every other input must appear,
            // by Equals, among the upstream outputs. Example: for A→B where B has input x with no
            // value, B freezes only if A, or an activity before A, lists x as output.
            if (input.Where(x => !x.HasValue).All(allPrecessorOutput.Contains))
            {
                IsFrozen = true;
            }
            else
            {
                List<ActivityData> unsatisfied = input.Where(x => !allPrecessorOutput.Contains(x)).ToList();

                string msg = string.Format(CultureInfo.InvariantCulture, "Input {0} of status {1} not satisfied!", unsatisfied.First().Name, unsatisfied.First().Type);

                throw new InvalidOperationException(msg);
            }
        }

        #endregion
        #region Internal Methods

        /// <summary>
        /// Keeps at most one topic per key. An existing topic with the same key is dropped, and the
        /// new one goes to the end.
        /// </summary>
        internal void AddTopic(ActivityTopic topic)
        {
            topics.RemoveAll(a => a.Key == topic.Key);
            topics.Add(topic);
        }
        #endregion

        #region Protected Methods
        protected void AddPrecessor(Activity activity)
        {
            CheckFrozen();

            precessors.Add(activity);
        }
        #endregion
        #region Private Methods
        private static void CheckKey(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            if (key.StartsWith("Torderel.Irw.Workflow.Internal.", StringComparison.Ordinal))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "The key {0} starts with the prefix {1} which is reserved for internal usage", key, "Torderel.Irw.Workflow.Internal."));
            }
        }

        /// <summary>
        /// Walks backward despite its name. It returns this activity's outputs united with those of
        /// all its ancestors, freezing each activity it visits if needed.
        /// </summary>
        private static IEnumerable<ActivityData> GetOutputDecendants(Activity activity)
        {
            if (!activity.IsFrozen)
            {
                activity.Freeze();
            }

            List<ActivityData> outputs = activity.output;

            List<ActivityData> decendantsOutputs = activity.precessors.SelectMany(GetOutputDecendants).ToList();

            return outputs.Union(decendantsOutputs).ToList();
        }

        /// <summary>
        /// Walks forward from the open marker along single successors and sets the key on each one,
        /// stopping once the next one is the close marker. For Open→A→B→Close it stamps A and B.
        /// Single throws if any activity on the way has zero or several successors.
        /// </summary>
        private static void SetLeaseKey(Activity open, Activity close, string key)
        {
            if (!open.successors.Single().Equals(close))
            {
                Helper.Do(open.successors, x =>
                {
                    x.LeaseKey = key;
                    SetLeaseKey(x, close, key);
                });
            }
        }

        /// <summary>
        /// Guards only the input, output and link lists. Messages, topics, State and LeaseKey stay
        /// writable after freezing.
        /// </summary>
        private void CheckFrozen()
        {
            if (IsFrozen)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture,
                        "The instance with the key {0} is frozen!",
                        Key));
            }
        }

        /// <summary>
        /// Searches backward through predecessors, depth first, for the nearest open scope marker
        /// with the same lease key. Returns null when none is found.
        /// </summary>
        private Activity GetPrevOpenScope(Activity tail, string leaseKey)
        {
            foreach (Activity activity in tail.precessors)
            {
                if (activity.Key == "Torderel.Irw.Workflow.Internal.Lease.Scope.Open" && activity.LeaseKey == leaseKey)
                {
                    return activity;
                }

                Activity result = GetPrevOpenScope(activity, leaseKey);

                if(result != null)
                {
                    return result;
                }
            }

            return null;
        }

        #endregion
    }
}
