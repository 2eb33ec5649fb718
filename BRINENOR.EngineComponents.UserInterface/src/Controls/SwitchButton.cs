using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace BRINENOR.EngineComponents.UserInterface.Controls
{
    /// <summary>
    /// An on / off switch button.
    /// </summary>
    public class SwitchButton : UserControl
    {
        private const string Category = "Switch Properties";

        /// <summary>
        /// Event raised when the button state was toggled.
        /// </summary>
        [Description("Event raised when the button was toggled.")]
        [Category("Switch Properties")]
        public event ToggleChangedHandler ToggleChanged;

        /// <summary>
        /// The un-highlighted colours. Highlight restores the labels to these on mouse leave, so
        /// the OnColor and OffColor setters keep them in step with the label colours.
        /// </summary>
        private Color defaultOnColor = Color.FromArgb(0, 169, 254);
        private Color defaultOffColor = Color.Gray;

        private bool isToggled;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="SwitchButton"/> class.
        /// </summary>
        public SwitchButton()
        {
            InitializeComponent();
            // This runs the full setter: it shows onLabel, hides offLabel and raises
            // ToggleChanged, which has no subscribers yet at this point.
            Toggled = true;
            // These values match the DefaultValue attributes, so the designer treats them as
            // defaults and does not serialize them.
            OnText = "ON";
            OffText = "OFF";
            OnColor = defaultOnColor;
            OffColor = defaultOffColor;
        }

        /// <summary>
        /// Gets or sets the on text.
        /// </summary>
        /// <value>The on text.</value>
        [Category("Switch Properties")]
        [Description("Provide the ON text, when the button is toggled.")]
        [DefaultValue("ON")]
        public string OnText
        {
            get
            {
                return onLabel.Text;
            }
            set
            {
                onLabel.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the off text.
        /// </summary>
        /// <value>The off text.</value>
        [DefaultValue("OFF")]
        [Description("Provide the OFF text, when the button is not toggled.")]
        [Category("Switch Properties")]
        public string OffText
        {
            get
            {
                return offLabel.Text;
            }
            set
            {
                offLabel.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is toggled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if toggled; otherwise, <c>false</c>.
        /// </value>
        [DefaultValue(true)]
        [Category("Switch Properties")]
        [Description("Specify if the button is toggled by default")]
        public bool Toggled
        {
            get
            {
                return isToggled;
            }
            set
            {
                // The field is set before the event fires, so handlers read the new state. The
                // event is raised on every assignment, even when the value is unchanged.
                isToggled = value;
                SwitchLabels(value);
                OnToggleChanged(EventArgs.Empty);
            }

        }

        /// <summary>
        /// Gets or sets the color of the on.
        /// </summary>
        /// <value>The color of the on.</value>
        [Category("Switch Properties")]
        [Description("Specify the color of the button when toggled.")]
        public Color OnColor
        {
            get
            {
                // Reads the live label colour. While the mouse is over the visible on label, this
                // returns the highlighted colour rather than the stored one.
                return onLabel.BackColor;
            }
            set
            {
                onLabel.BackColor = value;
                defaultOnColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the off.
        /// </summary>
        /// <value>The color of the off.</value>
        [Category("Switch Properties")]
        [Description("Specify the default color of the button.")]
        public Color OffColor
        {
            get
            {
                return offLabel.BackColor;
            }
            set
            {
                offLabel.BackColor = value;
                defaultOffColor = value;
            }
        }

        /// <summary>
        /// Handles the MouseEnter event of the onLabel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void onLabel_MouseEnter(object sender, EventArgs e)
        {
            // Only one label is visible at a time, so hovering either one highlights the label
            // that matches the current state.
            Highlight(Toggled, true);
        }

        /// <summary>
        /// Handles the MouseLeave event of the onLabel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void onLabel_MouseLeave(object sender, EventArgs e)
        {
            Highlight(Toggled, false);
        }

        /// <summary>
        /// Handles the MouseEnter event of the offLabel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void offLabel_MouseEnter(object sender, EventArgs e)
        {
            Highlight(Toggled, true);
        }

        /// <summary>
        /// Handles the MouseLeave event of the offLabel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void offLabel_MouseLeave(object sender, EventArgs e)
        {
            Highlight(Toggled, false);
        }

        /// <summary>
        /// Handles the Click event of the onLabel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void onLabel_Click(object sender, EventArgs e)
        {
            // Whichever label is visible acts as the whole switch. Clicking it hides it and shows
            // the other.
            Toggled = !Toggled;
        }

        /// <summary>
        /// Handles the Click event of the offLabel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void offLabel_Click(object sender, EventArgs e)
        {
            Toggled = !Toggled;
        }

        /// <summary>
        /// Raises the <see cref="E:ToggleChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void OnToggleChanged(EventArgs e)
        {
            // ToggleChanged is null when nothing has subscribed.
            if (ToggleChanged != null)
            {
                ToggleChanged(this, e);
            }
        }

        /// <summary>
        /// Gets the highlight color.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns></returns>
        private Color GetHighlightColor(Color color)
        {
            // Blends the colour halfway toward white. For example, (0, 169, 254) gives (127, 212,
            // 254), because the casts truncate. Each channel stays between 127 and 255, so the
            // byte casts cannot overflow. Alpha is kept as is.
            double alpha = 0.5;
            byte red = (byte)(alpha * color.R + alpha * 255);
            byte green = (byte)(alpha * color.G + alpha * 255);
            byte blue = (byte)(alpha * color.B + alpha * 255);

            return Color.FromArgb(color.A, red, green, blue);
        }

        /// <summary>
        /// Highlights the labels.
        /// </summary>
        /// <param name="isOn">if set to <c>true</c> [is on].</param>
        /// <param name="enter">if set to <c>true</c> [enter].</param>
        private void Highlight(bool isOn, bool enter)
        {
            // The visible label gets either the highlight or its stored colour. The hidden label
            // is reset to its stored colour on every call, which clears any highlight left on it
            // from before a toggle.
            if (isOn)
            {
                onLabel.BackColor = (enter) ? GetHighlightColor(defaultOnColor) : defaultOnColor;
                offLabel.BackColor = defaultOffColor;
            }
            else
            {
                offLabel.BackColor = (enter) ? GetHighlightColor(defaultOffColor) : defaultOffColor;
                onLabel.BackColor = defaultOnColor;
            }
        }

        /// <summary>
        /// Switches the labels.
        /// </summary>
        /// <param name="isOn">if set to <c>true</c> [is on].</param>
        private void SwitchLabels(bool isOn)
        {
            // Exactly one label is visible at a time, and the hover and click handlers rely on
            // this.
            onLabel.Visible = isOn;
            offLabel.Visible = !isOn;
        }

        /// <summary>
        /// Autoes the size labels.
        /// </summary>
        private void AutoSizeLabels()
        {
            int onLabelWidth = MeasureText(onLabel).Width;
            int offLabelWidth = MeasureText(offLabel).Width;

            if (onLabelWidth > onLabel.Width)
            {
                if (onLabelWidth > offLabelWidth)
                {
                    onLabel.AutoSizeMode = LabelAutoSizeMode.Vertical;
                    offLabel.AutoSizeMode = LabelAutoSizeMode.Horizontal;
                }
                else
                {
                    offLabel.AutoSizeMode = LabelAutoSizeMode.Vertical;
                    onLabel.AutoSizeMode = LabelAutoSizeMode.Horizontal;
                }
            }
            else if (offLabelWidth > offLabel.Width)
            {
                if (offLabelWidth > onLabelWidth)
                {
                    offLabel.AutoSizeMode = LabelAutoSizeMode.Vertical;
                    onLabel.AutoSizeMode = LabelAutoSizeMode.Horizontal;
                }
                else
                {
                    onLabel.AutoSizeMode = LabelAutoSizeMode.Vertical;
                    offLabel.AutoSizeMode = LabelAutoSizeMode.Horizontal;
                }
            }
        }

        /// <summary>
        /// Measures the text.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="useLabelWidth">if set to <c>true</c> [use label width].</param>
        /// <returns></returns>
        private Size MeasureText(LabelControl label, bool useLabelWidth = true)
        {
            Graphics g = label.CreateGraphics();

            SizeF size = useLabelWidth
                ? g.MeasureString(label.Text, label.Font, label.Width - label.Padding.Horizontal)
                : g.MeasureString(label.Text, label.Font, new PointF(0, 0), StringFormat.GenericDefault);

            return new Size((int)size.Width, (int)size.Height);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components in this class, so only the base
            // disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        
        private void InitializeComponent()
        {
            this.offLabel = new DevExpress.XtraEditors.LabelControl();
            this.onLabel = new DevExpress.XtraEditors.LabelControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // offLabel
            // 
            this.offLabel.Appearance.BackColor = System.Drawing.Color.Gray;
            this.offLabel.Appearance.ForeColor = System.Drawing.Color.White;
            this.offLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.offLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.offLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.offLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.offLabel.Location = new System.Drawing.Point(0, 0);
            this.offLabel.Margin = new System.Windows.Forms.Padding(0);
            this.offLabel.MinimumSize = new System.Drawing.Size(0, 15);
            this.offLabel.Name = "offLabel";
            this.offLabel.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.offLabel.Size = new System.Drawing.Size(40, 15);
            this.offLabel.TabIndex = 0;
            this.offLabel.Text = "OFF";
            this.offLabel.Click += new System.EventHandler(this.offLabel_Click);
            this.offLabel.MouseEnter += new System.EventHandler(this.offLabel_MouseEnter);
            this.offLabel.MouseLeave += new System.EventHandler(this.offLabel_MouseLeave);
            // 
            // onLabel
            // 
            this.onLabel.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(169)))), ((int)(((byte)(254)))));
            this.onLabel.Appearance.ForeColor = System.Drawing.Color.White;
            this.onLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.onLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.onLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.onLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.onLabel.Location = new System.Drawing.Point(40, 0);
            this.onLabel.Margin = new System.Windows.Forms.Padding(0);
            this.onLabel.MinimumSize = new System.Drawing.Size(0, 15);
            this.onLabel.Name = "onLabel";
            this.onLabel.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.onLabel.Size = new System.Drawing.Size(40, 15);
            this.onLabel.TabIndex = 1;
            this.onLabel.Text = "ON";
            this.onLabel.Click += new System.EventHandler(this.onLabel_Click);
            this.onLabel.MouseEnter += new System.EventHandler(this.onLabel_MouseEnter);
            this.onLabel.MouseLeave += new System.EventHandler(this.onLabel_MouseLeave);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.offLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.onLabel, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.MinimumSize = new System.Drawing.Size(0, 15);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(80, 15);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // SwitchButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximumSize = new System.Drawing.Size(0, 15);
            this.MinimumSize = new System.Drawing.Size(0, 15);
            this.Name = "SwitchButton";
            this.Size = new System.Drawing.Size(80, 15);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl offLabel;
        private DevExpress.XtraEditors.LabelControl onLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
