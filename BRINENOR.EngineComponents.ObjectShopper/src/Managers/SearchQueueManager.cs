/*
 * Runs queued search items one at a time through a GeneratorManager. StartDequeueLoop takes one
 * item and starts preview generation for it. The generator's Completed event calls back into
 * generatorManager_Completed, which starts the next item. When the queue is empty or the loop was
 * stopped, it raises this class's Completed event instead. IsRunning keeps two items from being
 * started at the same time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.Configurations.Search.Models;
using BRINENOR.EngineComponents.ObjectShopper.Delegates;
using BRINENOR.EngineComponents.OpenXML.Factory;

namespace BRINENOR.EngineComponents.ObjectShopper.Managers
{
	public class SearchQueueManager
	{
		#region Fields
		private Queue<QueueItem> searchQueue;
		private GeneratorManager generatorManager;
		private bool isStopped;
		#endregion

		#region Events
		public event SearchEnqueuedHandler Enqueued;
		public event EventHandler Completed;
		public event EventHandler StartDequeue;
		#endregion

		#region Constructor
		/// <summary>
		/// The null check comes after the assignment but before the event subscription, so a null
		/// argument throws before the subscription is attempted.
		/// </summary>
		public SearchQueueManager(GeneratorManager generatorManager)
		{
			searchQueue = new Queue<QueueItem>();
			this.generatorManager = generatorManager;

			if (this.generatorManager == null) throw new ArgumentNullException("generatorManager", "Generator Manager cannot be null!");
			this.generatorManager.Completed += generatorManager_Completed;
		}
		#endregion

		#region Properties
		public bool IsRunning { get; private set; }
		#endregion

		#region Overridden methods
		protected void OnEnqueued(EventArgs eventArgs)
		{
			if (Enqueued != null)
			{
				Enqueued(this, eventArgs);
			}
		}

		protected void OnCompleted(EventArgs eventArgs)
		{
			if (Completed != null)
			{
				Completed(this, eventArgs);
			}
		}

		protected void OnStartDequeue(EventArgs eventArgs)
		{
			if (StartDequeue != null)
			{
				StartDequeue(this, eventArgs);
			}
		}
		#endregion

		#region Methods
		public void Enqueue(QueueItem item, bool suppressEvent = false)
		{
			// Duplicates are detected with Queue.Contains, so an item whose Equals matches one
			// already waiting is silently dropped.
			if (searchQueue.Contains(item)) return;
			searchQueue.Enqueue(item);

			if (suppressEvent) return;

			OnEnqueued(EventArgs.Empty);
		}

		public bool IsEmpty()
		{
			return searchQueue.Count == 0;
		}

		public void Clear()
		{
			searchQueue.Clear();
		}

		/// <summary>
		/// A dequeue cycle normally ends when the generator raises Completed. That event leads back
		/// here through generatorManager_Completed.
		/// </summary>
		public void StartDequeueLoop()
		{
			// An empty queue only clears IsRunning and returns, so Completed is not raised on this
			// path.
			if (searchQueue.Count == 0)
			{
				IsRunning = false;
				return;
			}

			if (IsRunning)
				return;

			Debug.WriteLine("START ---------------------------------------");
			Debug.WriteLine("SearchQueueManager - Start Dequeue Loop" + "\n" + "Remaining items: " + searchQueue.Count);

			OnStartDequeue(EventArgs.Empty);

			IsRunning = true;
			// Starting a new loop clears any earlier stop request.
			isStopped = false;

			var firstItem = searchQueue.Dequeue();
			// A null item is skipped: the completion handler is called directly, which moves on to
			// the next item or finishes.
			if (firstItem == null)
			{
				generatorManager_Completed(this, null);
				return;
			}

			IParser<BaseData> parser = null;
			// Only slides need the parser (their previews are made per slide id); for other shopper types it stays null.
			if (generatorManager.ShopperType == ShopperType.Slide)
			{
				if (firstItem.Repository == null)
				{
					generatorManager_Completed(this, null);
					return;
				}

				parser = ParserFactory.CreateInstance(firstItem.Source, firstItem.Source.GetIdentifier());
				// The cache is looked up by repository and by the identifier of the item's
				// repository path. When there is a match, the parsed data lives at
				// CachePath\<source identifier>.xml.
				var cache = Settings.Instance.CacheRepositories.FirstOrDefault(x => (x.Repository == firstItem.Repository.Repository) && (x.Identifier.Equals(firstItem.Repository.Path.GetIdentifier())));
				var filePath = cache == null ? null : cache.CachePath + "\\" + firstItem.Source.GetIdentifier() + ".xml";
				if (filePath == null)
					parser.Parse();
				else if (!parser.Deserialize(filePath))
				{
					parser.Parse();
					parser.Serialize(filePath);
				}
			}

			// Both start variants are supplied; ApplyAppropriateAction picks one from the shopper
			// type. The slide variant uses the parser and the item's slide ids, the other uses
			// only the source.
			AppropriateAction.ApplyAppropriateAction(generatorManager.ShopperType,
				() => generatorManager.StartPreviewGeneratorForEntity(parser, firstItem.SlideIds),
				() => generatorManager.StartPreviewGeneratorForEntity(firstItem.Source));
		}

		/// <summary>
		/// This cancels the current generation. isStopped makes the next generator completion raise
		/// Completed instead of dequeuing, so waiting items stay in the queue.
		/// </summary>
		public void StopDequeueLoop()
		{
			Debug.WriteLine("STOP ---------------------------------------");
			Debug.WriteLine("SearchQueueManager - Stop Dequeue Loop");

			generatorManager.CallCancelActions();

			IsRunning = false;
			isStopped = true;
		}
		#endregion

		#region Protected
		protected void generatorManager_Completed(object sender, System.ComponentModel.AsyncCompletedEventArgs eventArgs)
		{
			Debug.WriteLine("SearchQueueManager - Generator completed" + "\n" + "Remaining items: " + searchQueue.Count);

			IsRunning = false;

			if (isStopped || IsEmpty())
			{
				OnCompleted(EventArgs.Empty);
				return;
			}

			StartDequeueLoop();
		}
		#endregion
	}
}
