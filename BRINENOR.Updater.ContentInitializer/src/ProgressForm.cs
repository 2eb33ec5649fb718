using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using BRINENOR.Updater.Administrator.View;
using BRINENOR.Updater.CommonLibrary.FileTransferObjects;

namespace BRINENOR.Updater.ContentInitializer
{
    /// <summary>
    /// Shows a run: its main status, the detail messages by level, the progress, the result and
    /// where a profile was published. Once shown it opens the runner's gate, so the work starts
    /// with the window on screen. Closing it (or Cancel) raises RunCancelled, whose handler may
    /// keep it open while the run is cancelled.
    /// </summary>
    public class ProgressForm : BaseForm
    {
        private const int CloseDelay = 5000;
        private readonly Label status = new Label { Dock = DockStyle.Top, Height = 24, Text = "Starting..." };
        private readonly ProgressBar progress = new ProgressBar { Dock = DockStyle.Top, Height = 20 };
        private readonly ListBox messages = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };
        private readonly Label result = new Label { Dock = DockStyle.Bottom, Height = 24 };
        private readonly LinkLabel publishLocation = new LinkLabel { Dock = DockStyle.Bottom, Height = 24, Visible = false };
        private readonly Button cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom };
        private readonly ManualResetEvent uiSync;

        public event CancelEventHandler RunCancelled;

        public ProgressForm(ManualResetEvent uiSync)
        {
            this.uiSync = uiSync;
            this.Text = "Content initializer";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new System.Drawing.Size(520, 340);
            this.Controls.Add(this.messages);
            this.Controls.Add(this.progress);
            this.Controls.Add(this.status);
            this.Controls.Add(this.publishLocation);
            this.Controls.Add(this.result);
            this.Controls.Add(this.cancel);
            this.cancel.Click += (s, e) => Close();
            this.publishLocation.LinkClicked += (s, e) => System.Diagnostics.Process.Start(this.publishLocation.Text);
            this.Shown += (s, e) => this.uiSync?.Set();
        }

        public string Status { get { return this.status.Text; } }

        public string Result { get { return this.result.Text; } }

        public string PublishLocation { get { return this.publishLocation.Text; } }

        public ListBox.ObjectCollection Messages { get { return this.messages.Items; } }

        public void RunStarted()
        {
            this.status.Text = "Running...";
        }

        public void RunFinished()
        {
            this.cancel.Text = "Close";
        }

        /// <summary>
        /// Main and progress messages are the status line; warnings, errors and details are
        /// listed, each with its level. An update replaces the last one instead of adding one.
        /// Debug messages are not shown.
        /// </summary>
        public void SetDetailMessage(string message, TransferProgressLevel level, bool update)
        {
            if (string.IsNullOrEmpty(message) || level == TransferProgressLevel.Debug || level == TransferProgressLevel.None)
                return;
            if (level == TransferProgressLevel.Main || level == TransferProgressLevel.ProgressMessage)
            {
                this.status.Text = message;
                return;
            }
            string line = level == TransferProgressLevel.Warning || level == TransferProgressLevel.Critical ? level + ": " + message : message;
            if (update && this.messages.Items.Count > 0)
                this.messages.Items[this.messages.Items.Count - 1] = line;
            else
                this.messages.Items.Add(line);
            this.messages.TopIndex = this.messages.Items.Count - 1;
        }

        public void SetMaxProgress(int maxValue)
        {
            this.progress.Maximum = maxValue;
        }

        public void SetProgress(int value)
        {
            this.progress.Value = Math.Min(value, this.progress.Maximum);
        }

        public void SetResult(string result)
        {
            this.result.Text = result;
        }

        public void SetPublishLocation(string path)
        {
            this.publishLocation.Text = path;
            this.publishLocation.Visible = true;
        }

        /// <summary>Closes the window a few seconds after a successful run.</summary>
        public void DelayClose()
        {
            var timer = new System.Windows.Forms.Timer { Interval = CloseDelay };
            timer.Tick += (s, e) =>
            {
                timer.Dispose();
                Close();
            };
            timer.Start();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            var args = new CancelEventArgs();
            RunCancelled?.Invoke(this, args);
            e.Cancel = args.Cancel;
            base.OnFormClosing(e);
        }
    }
}
