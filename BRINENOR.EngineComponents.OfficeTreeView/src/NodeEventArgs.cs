/*
 * Event arguments that carry one node name; the parameterless constructor leaves Name null.
 */
using System;

namespace BRINENOR.EngineComponents.OfficeTreeView
{

	public class NodeEventArgs : EventArgs 
	{
		private string m_sName;
		public NodeEventArgs()
		{
			
		}
		public NodeEventArgs(string name)
		{
			this.Name=name;
		}
		public string Name
		{
			get{return m_sName;}
			set{m_sName = value;}
		}
	}
}
