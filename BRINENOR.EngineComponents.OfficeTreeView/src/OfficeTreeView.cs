using System.Drawing;
using System.Windows.Forms;

namespace BRINENOR.EngineComponents.OfficeTreeView
{
	/// <summary>
	/// Event handler for node image clicked
	/// </summary>
	public delegate void NodeImageClickHandler(object sender, NodeEventArgs eventArgs);

	/// <summary>
	/// Event handler for node activated
	/// </summary>
	public delegate void NodeActivatedHandler(object sender, NodeEventArgs eventArgs);

	/// <summary>
	/// The repository tree: a TreeView that draws its nodes in the theme's colours (the selected node on
	/// NodeColor, the node under the mouse on NodeBaseColor) with an OfficeNode's font, highlight and trailing text.
	/// </summary>
	public class OfficeTreeView : TreeView
	{
		Color nodeBaseColor = SystemColors.ControlLight, nodeColor = SystemColors.Highlight;
		Color fontColorHotTracking = SystemColors.HotTrack, fontColorSelected = SystemColors.HighlightText;

		public OfficeTreeView()
		{
			DrawMode = TreeViewDrawMode.OwnerDrawText;
		}

		public Color NodeBaseColor { get { return nodeBaseColor; } set { nodeBaseColor = value; Invalidate(); } }
		public Color NodeColor { get { return nodeColor; } set { nodeColor = value; Invalidate(); } }
		public Color FontColorHotTracking { get { return fontColorHotTracking; } set { fontColorHotTracking = value; Invalidate(); } }
		public Color FontColorSelected { get { return fontColorSelected; } set { fontColorSelected = value; Invalidate(); } }

		public event NodeImageClickHandler NodeImageClick;
		public event NodeActivatedHandler NodeActivated;

		/// <summary>Sorts the nodes at every level by their sort group, then by text.</summary>
		public void SortByType()
		{
			TreeViewNodeSorter = new SortByType();
			Sort();
		}

		protected override void OnDrawNode(DrawTreeNodeEventArgs e)
		{
			var node = e.Node as OfficeNode;
			bool selected = (e.State & TreeNodeStates.Selected) != 0, hot = (e.State & TreeNodeStates.Hot) != 0;
			Color back = selected ? NodeColor : hot ? NodeBaseColor : node != null && node.Highlighted ? node.HighlightedColor : BackColor;
			Color fore = selected ? FontColorSelected : hot ? FontColorHotTracking : e.Node.ForeColor.IsEmpty ? ForeColor : e.Node.ForeColor;
			Font font = node?.Font ?? e.Node.NodeFont ?? Font;
			var bounds = FullRowSelect ? new Rectangle(e.Bounds.X, e.Bounds.Y, ClientSize.Width - e.Bounds.X, e.Bounds.Height) : e.Bounds;
			using (var brush = new SolidBrush(back)) e.Graphics.FillRectangle(brush, bounds);
			TextRenderer.DrawText(e.Graphics, e.Node.Text, font, e.Bounds.Location, fore, TextFormatFlags.NoPrefix);
			if (node != null && node.PostTextShow && !string.IsNullOrEmpty(node.PostText))
			{
				var at = new Point(e.Bounds.X + TextRenderer.MeasureText(e.Node.Text, font).Width, e.Bounds.Y);
				TextRenderer.DrawText(e.Graphics, node.PostText, font, at, node.PostTextColor.IsEmpty ? fore : node.PostTextColor, TextFormatFlags.NoPrefix);
			}
		}

		protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
		{
			base.OnNodeMouseClick(e);
			if (ImageList != null && e.X < e.Node.Bounds.Left && e.X >= e.Node.Bounds.Left - ImageList.ImageSize.Width - 3)
				NodeImageClick?.Invoke(this, new NodeEventArgs(e.Node.Name));
		}

		protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e)
		{
			base.OnNodeMouseDoubleClick(e);
			NodeActivated?.Invoke(this, new NodeEventArgs(e.Node.Name));
		}
	}
}
