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
}
