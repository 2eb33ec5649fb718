/*
 * Shows a MetaTagConverter's output while it runs. Each ProgressChanged message is appended as its
 * own line to a read-only text box, and the Completed message is appended last. Only then is the
 * close button enabled. The converter must be passed in before it starts raising events, because a
 * handler attached after a message was raised never receives it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.ObjectShopper.Engine.MetaTags;

namespace BRINENOR.Addins.PresentationEngine
{
    /// <summary>
    /// The results of a meta-tag conversion: the converter's progress messages, then its summary;
    /// closing it gives the add-in its events back (Ribbon.convertResultDialog_FormClosed).
    /// </summary>
    public class ConvertResultsDialog : Form
    {
        private readonly TextBox resultsTextBox;

        private readonly Button closeButton;

        public ConvertResultsDialog(MetaTagConverter converter)
        {
            Text = Language.CurrentLanguage(ShopperType.PresentationEngine, "CMConvertResults_Title");
            Size = new Size(640, 360);
            StartPosition = FormStartPosition.CenterScreen;

            resultsTextBox = new TextBox
            {
                Name = "resultsTextBox",
                Multiline = true,
                ReadOnly = true,
                WordWrap = false,
                ScrollBars = ScrollBars.Both,
                Dock = DockStyle.Fill
            };
            // The button closes the dialog once the converter has finished.
            closeButton = new Button
            {
                Name = "closeButton",
                Text = Language.CurrentLanguage(ShopperType.PresentationEngine, "CMConvertResults_Close"),
                Dock = DockStyle.Bottom,
                Enabled = false
            };
            closeButton.Click += (sender, e) => Close();
            AcceptButton = closeButton;
            // The text box is added before the button because docking lays out the last-added
            // control first. That gives the button its bottom strip and leaves the text box only
            // the remaining space to fill.
            Controls.Add(resultsTextBox);
            Controls.Add(closeButton);

            // Both handlers touch the controls directly, so they rely on the converter raising its
            // events on the thread that owns the dialog.
            converter.ProgressChanged += (sender, e) => resultsTextBox.AppendText(e.Message + Environment.NewLine);
            converter.Completed += (sender, e) =>
            {
                // The summary gets no trailing newline because nothing is appended after it.
                // Enabling the button here makes closing by button possible only after completion.
                resultsTextBox.AppendText(e.Message);
                closeButton.Enabled = true;
            };
        }
    }
}
