/*
 * A tree node extended with display settings: trailing post text with its own color and
 * visibility, a font, a highlight flag and color, a title flag and a sort group. Every display
 * setter except Title calls ForceUpdate after storing its value.
 */
using System;
using System.Security;
using System.Runtime.Serialization;
using System.Drawing;

namespace BRINENOR.EngineComponents.OfficeTreeView
{
	[Serializable]
	public class OfficeNode : System.Windows.Forms.TreeNode
	{

		public int SortGroup { get; set; }
		/// <summary>
		/// Serialization constructor; it passes info only to the base TreeNode, so PostText stays
		/// null and PostTextShow false, unlike the parameterless constructor.
		/// </summary>
		protected OfficeNode(SerializationInfo info, StreamingContext context): base(info, context){}
		
		public OfficeNode()
		{	
			postTextColor = Color.Empty;
			postTextShow = true;
			postText = string.Empty;
			font = null;
			highlighted = false;
			highlightedColor = Color.Empty;
			title = false;
		}

		private string postText;
		
		public string PostText   // property
		{
			get {return postText;} 
			set {postText = value; ForceUpdate();}
		}

		private Color postTextColor;

		public Color PostTextColor   // property
		{
			get {return postTextColor;} 
			set {postTextColor = value; ForceUpdate();}
		}


		private Font font;

		public Font Font   // property
		{
			get { return font; }
			set { font = value; ForceUpdate();}
		}

		private Color highlightedColor;

		public Color HighlightedColor   // property
		{
			get {return highlightedColor;}
			set {highlightedColor = value; ForceUpdate();}
		}

		private bool highlighted;

		public bool Highlighted   // property
		{
			get { return highlighted; }
			set { highlighted = value; ForceUpdate();}
		}

		private bool postTextShow;

		public bool PostTextShow   // property
		{
			get { return postTextShow; }
			set { postTextShow = value; ForceUpdate();}
		}

		private bool title;

		public bool Title   // property
		{
			get { return title; }
			// This setter does not call ForceUpdate, unlike the other display setters.
			set { title = value; }
		}


		private void ForceUpdate()
		{
			// Reassigning Text to itself goes through the base TreeNode setter, which pushes the
			// node to its owning tree.
			this.Text = this.Text;
		}



	}
}
