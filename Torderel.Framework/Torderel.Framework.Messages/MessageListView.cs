using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.Events.Messages;
using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Framework.Messages
{
    /// <summary>
    /// The list of the messages a <see cref="ListMessageListener"/> collected (severity, title, text), shown as it
    /// changes; a double-click on a message raises <see cref="MessageEvent"/> with that message.
    /// </summary>
    public class MessageListView : UserControl, ISmartPart, IMessageListView
    {
        private readonly ListView list = new ListView { Name = "meldungen", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        /// <summary>
        /// Initializes a new instance that shows the messages of the listener.
        /// </summary>
        public MessageListView(string key, IListMessageListener messageListener)
        {
            this.Key = key;
            this.MessageListener = messageListener;
            this.list.Columns.Add("Art", 80);
            this.list.Columns.Add("Titel", 120);
            this.list.Columns.Add("Meldung", 400);
            this.Controls.Add(this.list);
            this.MessageListener.Messages.ListChanged += this.OnMessagesChanged;
            this.list.DoubleClick += this.OnListDoubleClick;
            this.Fill();
        }

        /// <inheritdoc />
        public event EventHandler<MessageEventArgs<object>> MessageEvent;

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <summary>Gets the view itself.</summary>
        public object PlatformObject
        {
            get { return this; }
        }

        /// <summary>Gets false: the view is a smart part of its own.</summary>
        public bool IsAdapter
        {
            get { return false; }
        }

        /// <inheritdoc />
        public IListMessageListener MessageListener { get; private set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.MessageListener.Messages.ListChanged -= this.OnMessagesChanged;
            }

            base.Dispose(disposing);
        }

        private void OnMessagesChanged(object sender, ListChangedEventArgs e)
        {
            this.Fill();
        }

        private void Fill()
        {
            this.list.Items.Clear();
            this.list.Items.AddRange(this.MessageListener.Messages
                .Select(m => new ListViewItem(new[] { m.Severity, m.Title, m.TextWithReplacedParameters }) { Tag = m }).ToArray());
        }

        private void OnListDoubleClick(object sender, EventArgs e)
        {
            EventHandler<MessageEventArgs<object>> handler = this.MessageEvent;
            if (handler != null && this.list.SelectedItems.Count > 0)
            {
                handler(this, new MessageEventArgs<object>(null, this.list.SelectedItems[0].Tag));
            }
        }
    }
}
