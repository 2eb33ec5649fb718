/*
 * Hosts a standard WinForms CheckBox as a menu-strip item and exposes its Checked state, image and
 * CheckedChanged event on the item itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace BRINENOR.EngineComponents.ObjectShopper.Forms
{
	[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.MenuStrip)]
	public class CheckBoxMenuItem : ToolStripControlHost
	{
		#region Constructor
		public CheckBoxMenuItem()
			: base(new CheckBox())
		{ }
		#endregion

		#region Overridden methods
		/// <summary>
		/// The host calls this when the control is attached, so the CheckBox's event is forwarded
		/// only while it is hosted.
		/// </summary>
		protected override void OnSubscribeControlEvents(Control control)
		{
			base.OnSubscribeControlEvents(control);
			CheckBoxControl.CheckedChanged += OnCheckedChanged;
		}

		/// <summary>
		/// Detaches the forwarding handler in step with the subscribe override, so a detached
		/// CheckBox no longer raises this item's event.
		/// </summary>
		protected override void OnUnsubscribeControlEvents(Control control)
		{
			base.OnUnsubscribeControlEvents(control);
			CheckBoxControl.CheckedChanged -= OnCheckedChanged;
		}

		/// <summary>
		/// Re-raises with the inner CheckBox as sender, not this menu item.
		/// </summary>
		private void OnCheckedChanged(object sender, EventArgs e)
		{
			if (CheckedChanged != null)
			{
				CheckedChanged(sender, e);
			}
		}
		#endregion

		#region Events
		public event EventHandler CheckedChanged; 
		#endregion

		#region Properties
		private CheckBox CheckBoxControl
		{
			get
			{
				// The base constructor always receives a CheckBox, so this cast is expected to
				// succeed.
				return Control as CheckBox;
			}
		}

		public bool Checked
		{
			get { return CheckBoxControl.Checked; }
			set { CheckBoxControl.Checked = value; }
		}

		public Image BoxImage
		{
			get { return CheckBoxControl.Image; }
			set { CheckBoxControl.Image = value; }
		}
		#endregion
	}
}
