/*
 * Links an identifier and a window string to an Office CustomTaskPane (from
 * Microsoft.Office.Tools) and a ShopperType value. It holds no logic, so creating and disposing
 * the pane is up to its owner.
 */
using Microsoft.Office.Tools;
using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.EngineComponents.Configurations.Models
{
	public class TaskPaneItem
	{
		private string _identifier;

		private CustomTaskPane _customTaskPane;

		private string _window;

		private ShopperType _ShopperType;

		public string Identifier
		{
			get
			{
				return this._identifier;
			}
			set
			{
				this._identifier = value;
			}
		}

		public CustomTaskPane CustomTaskPane
		{
			get
			{
				return this._customTaskPane;
			}
			set
			{
				this._customTaskPane = value;
			}
		}

		public string Window
		{
			get
			{
				return this._window;
			}
			set
			{
				this._window = value;
			}
		}

		public ShopperType ShopperType
		{
			get
			{
				return this._ShopperType;
			}
			set
			{
				this._ShopperType = value;
			}
		}

		public TaskPaneItem()
		{
		}
	}
}
