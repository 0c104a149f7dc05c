/*
 * Holds one workflow run as a serializable record: the root activity, the system and user that
 * started it, and a finished flag. Activity operations are addressed by token. Each lookup checks
 * the root first and then searches the root's descendants, so state, messages and the indexer all
 * resolve a token the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Torderel.Irw.Workflow.ActivityModel;

namespace Torderel.Irw.Workflow
{
    [DataContract]
    public class StoryboardItem
    {
        public StoryboardItem(Activity activity, string username, string system)
        {
            Root = activity;
            System = system;
            Username = username;
        }

        /// <summary>
        /// A settable flag kept separately from the activity states; AreAllFinished computes its
        /// answer from those states and does not update this flag.
        /// </summary>
        [DataMember]
        public bool IsFinished { get; set; }

        [DataMember]
        public Activity Root { get; private set; }

        [DataMember]
        public string System { get; private set; }

        [DataMember]
        public string Username { get; private set; }

        public Activity this[string token]
        {
            get { return GetActivity(token); }
        }

        public void AppendMessage(string token, Status status, string message)
        {
            GetActivity(token).AppendMessage(status, message);
        }

        public bool AreAllFinished()
        {
            // The root is put in front of its descendants so its own state is checked too. With no
            // descendants, the root's state alone decides.
            var alldescentants = new[] {Root}.Concat(Root.Decendants);
            return alldescentants.All(a => a.State == StoryboardState.Finished);
        }

        public IEnumerable<Tuple<Status, string>> GetMessages(string token)
        {
            return GetActivity(token).Messages;
        }

        public StoryboardState GetState(string token)
        {
            return GetActivity(token).State;
        }

        public void SetState(string token, StoryboardState state)
        {
            GetActivity(token).State = state;
        }

        private Activity GetActivity(string token)
        {
            if (Root.Token == token)
            {
                return Root;
            }
            else
            {
                // SingleOrDefault returns null when no descendant has the token, so callers that
                // dereference the result then throw. It also throws if two descendants share a
                // token.
                return Root.Decendants.SingleOrDefault(a => a.Token == token);
            }
        }
    }
}
