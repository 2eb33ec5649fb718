/*
 * Keeps a list of task pane entries, each tied to a window caption and a shopper type. It looks
 * entries up by caption and type or by pane, adds and removes them, and disposes all panes on
 * Clear. The two Reassign methods move entries from a window caption that no longer exists to a
 * new one, given the current window collection of PowerPoint (DocumentWindows) or Word (Windows).
 */
using System.Collections.Generic;
using System.Linq;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools;

namespace BRINENOR.EngineComponents.ObjectShopper.Managers
{
	public class TaskPanesManager
	{
		#region Logging
		private static Logger logger = LogManager.GetCurrentClassLogger();
		#endregion

		#region Fields
		private List<TaskPaneItem> taskPanesCollection;
		#endregion

		#region Constructor
		public TaskPanesManager()
		{
			taskPanesCollection = new List<TaskPaneItem>();
		}
		#endregion

		#region Methods
		public TaskPaneItem Current(ShopperType shopperType, string windowCaption)
		{
			// Caption and shopper type together act as the key, and the first matching entry wins.
			return taskPanesCollection.FirstOrDefault(item => item.Window.Equals(windowCaption) &&
				item.ShopperType == shopperType);
		}

		public TaskPaneItem Current(CustomTaskPane customTaskPane)
		{
			return taskPanesCollection.FirstOrDefault(item => item.CustomTaskPane.Equals(customTaskPane));
		}

		public bool Exists(ShopperType shopperType, string windowCaption)
		{
			return taskPanesCollection.Exists(item => item.ShopperType == shopperType &&
				item.Window.Equals(windowCaption));
		}

		public void Add(TaskPaneItem taskPane)
		{
			taskPanesCollection.Add(taskPane);
		}

		public bool Remove(TaskPaneItem taskPane)
		{
			return taskPanesCollection.Remove(taskPane);
		}

		/// <summary>
		/// Only the first entry matching caption and type is removed. Returns false when none
		/// matches.
		/// </summary>
		public bool Remove(ShopperType shopperType, string windowCaption)
		{
			var taskPaneItem = taskPanesCollection.FirstOrDefault(item => item.Window.Equals(windowCaption) &&
				item.ShopperType == shopperType);

			if (taskPaneItem != null)
			{
				return taskPanesCollection.Remove(taskPaneItem);
			}
			return false;
		}

		public int Count(string windowCaption)
		{
			return taskPanesCollection.Count(item => item.Window.Equals(windowCaption));
		}

		/// <summary>
		/// Each pane is taken out of the host collection, then its control and the pane are
		/// disposed. If any step throws, the loop stops and the error is logged. The internal list
		/// is still emptied afterwards.
		/// </summary>
		public void Clear(CustomTaskPaneCollection collection)
		{
			try
			{
				foreach (var item in taskPanesCollection)
				{
					collection.Remove(item.CustomTaskPane);
					item.CustomTaskPane.Control.Dispose();
					item.CustomTaskPane.Dispose();
				}
			}
			catch (System.Exception ex)
			{
				logger.LogExceptionTrace(ex);
			}

			taskPanesCollection.Clear();
		}

		/// <summary>
		/// Reads the current window captions first, and a failure while reading them aborts with a
		/// log entry.
		/// </summary>
		public void ReassignPE(DocumentWindows windowsCollection, string newWindowCaption)
		{
			List<string> windowsNames;
			try
			{
				windowsNames = windowsCollection.OfType<DocumentWindow>().Select(window => window.Caption).ToList();
			}
			catch (System.Exception ex)
			{
				logger.LogExceptionTrace(ex);
				return;
			}

			if (taskPanesCollection.Count == 0)
				return;

			// Nothing is reassigned if an entry already uses the new caption.
			if (taskPanesCollection.Select(item => item.Window).Contains(newWindowCaption))
				return;

			// Reassignment only happens when the number of distinct tracked captions equals the
			// number of open windows.
			if (taskPanesCollection.Select(item => item.Window).Distinct(System.StringComparer.Ordinal).Count() != windowsNames.Count)
				return;

			// Example: entries on "A" and "B" while the open windows are "A" and "C" gives 2 = 2.
			// The "B" entries become "C", with identifier "C - " followed by their shopper type.
			foreach (var taskPaneItemToReassign in taskPanesCollection.Where(item => !windowsNames.Contains(item.Window)))
			{
				taskPaneItemToReassign.Window = newWindowCaption;
				taskPaneItemToReassign.Identifier = newWindowCaption + " - " + taskPaneItemToReassign.ShopperType;
			}
		}

		/// <summary>
		/// Same steps as ReassignPE, but reading captions from the Word Windows collection.
		/// </summary>
		public void ReassignDB(Windows windowsCollection, string newWindowCaption)
		{
			List<string> windowsNames;
			try
			{
				windowsNames = windowsCollection.OfType<Window>().Select(window => window.Caption).ToList();
			}
			catch (System.Exception ex)
			{
				logger.LogExceptionTrace(ex);
				return;
			}

			if (taskPanesCollection.Count == 0)
				return;

			if (taskPanesCollection.Select(item => item.Window).Contains(newWindowCaption))
				return;

			// The same count check as in ReassignPE: distinct tracked captions must equal the
			// number of open Word windows.
			if (taskPanesCollection.Select(item => item.Window).Distinct(System.StringComparer.Ordinal).Count() != windowsNames.Count)
				return;

			// Every entry whose caption matches no open window takes the new caption and a rebuilt
			// identifier.
			foreach (var taskPaneItemToReassign in taskPanesCollection.Where(item => !windowsNames.Contains(item.Window)))
			{
				taskPaneItemToReassign.Window = newWindowCaption;
				taskPaneItemToReassign.Identifier = newWindowCaption + " - " + taskPaneItemToReassign.ShopperType;
			}
		}
		#endregion
	}
}
