/*
 * Extension methods on PowerPoint interop objects that read page setup, keep custom document
 * properties, export and rebuild meta templates, and open or close presentations with a time
 * limit. Custom document properties act as shared state: SetCustomData, DeleteCustomData,
 * GetQuality and the engine marker all go through GetCustomData, which scans the properties by
 * name. AddSourceProperty writes entries named by fresh GUID strings, and RemoveUnusedProperties
 * later deletes such GUID-named string entries. COM objects are mostly wrapped by WithComCleanup
 * inside using blocks, and heavier PowerPoint calls sit between MessageFilter.Register and
 * MessageFilter.Revoke in try/finally. OpenPresentationWithTimeout runs OpenPresentation inside
 * ExecuteWithTimeLimit, which closes the file if opening finishes only after the wait has run out.
 */
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations;
using BRINENOR.EngineComponents.Configurations.Application;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Wrappers;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using BRINENOR.EngineComponents.VSTOContrib.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PPApplication = Microsoft.Office.Interop.PowerPoint.Application;
using PPPresentation = Microsoft.Office.Interop.PowerPoint.Presentation;
using PPSlide = Microsoft.Office.Interop.PowerPoint.Slide;

namespace BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions
{
	public static class PresentationExtension
	{
		static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Returns (orientation, aspect ratio, width, height). Width and height are truncated to
		/// int by the cast, so 960.5 points becomes 960. Only a vertical orientation maps to
		/// Portrait, and every other value maps to Landscape.
		/// </summary>
		public static Tuple<Orientation, AspectRatio, int, int> EstablishSlidesPageSetup(this PPPresentation presentation)
		{
			using (var pageSetup = presentation.PageSetup.WithComCleanup())
			{
				Orientation orientation = pageSetup.Resource.SlideOrientation == Microsoft.Office.Core.MsoOrientation.msoOrientationVertical ? Orientation.Portrait : Orientation.Landscape;
				int width = (int)pageSetup.Resource.SlideWidth;
				int height = (int)pageSetup.Resource.SlideHeight;
				// None stays as the result when SlideSize matches no case below; a custom size is
				// also mapped to None explicitly.
				AspectRatio aspectRatio = AspectRatio.None;

				switch (pageSetup.Resource.SlideSize)
				{
					case Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeOnScreen:
						aspectRatio = AspectRatio.ONSCREEN;
						break;
					case Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeOnScreen16x9:
						aspectRatio = AspectRatio.ONSCREEN16x9;
						break;
					case Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeOnScreen16x10:
						aspectRatio = AspectRatio.ONSCREEN16x10;
						break;
					case Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeLetterPaper:
						aspectRatio = AspectRatio.LETTERPAPER;
						break;
					case Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeLedgerPaper:
						aspectRatio = AspectRatio.LEDGERPAPER;
						break;
					case Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeA3Paper:
						aspectRatio = AspectRatio.A3PAPER;
						break;
					case Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeA4Paper:
						aspectRatio = AspectRatio.A4PAPER;
						break;
					case Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSize35MM:
						aspectRatio = AspectRatio.SLIDESIZE35MM;
						break;
					case Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeBanner:
						aspectRatio = AspectRatio.BANNER;
						break;
					case Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeOverhead:
						aspectRatio = AspectRatio.OVERHEAD;
						break;
					// ISO and JIS sizes share one AspectRatio value, so the caller cannot tell
					// them apart; B5 below works the same way.
					case Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeB4ISOPaper:
					case Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeB4JISPaper:
						aspectRatio = AspectRatio.B4PAPER;
						break;
					case Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeB5ISOPaper:
					case Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeB5JISPaper:
						aspectRatio = AspectRatio.B5PAPER;
						break;
					case Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeCustom:
						aspectRatio = AspectRatio.None;
						break;
				}

				return new Tuple<Orientation, AspectRatio, int, int>(orientation, aspectRatio, width, height);
			}
		}

		/// <summary>
		/// Adds the property or overwrites it. The check for an existing name goes through
		/// GetCustomData, so a name that is blank after trimming counts as absent and takes the Add
		/// branch.
		/// </summary>
		public static void SetCustomData(this PPPresentation presentation, string propertyName, string propertyValue)
		{
			using (var properties = ((Microsoft.Office.Core.DocumentProperties)presentation.CustomDocumentProperties).WithComCleanup())
			{
				if (presentation.GetCustomData(propertyName) == null)
				{
					// The new property is a string that is not linked to content; Missing.Value
					// leaves the optional link source unset.
					properties.Resource.Add(propertyName, false, Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeString, propertyValue, System.Reflection.Missing.Value);
				}
				else
				{
					using (var property = properties.Resource[propertyName].WithComCleanup())
					{
						property.Resource.Value = propertyValue;
					}
				}
			}
		}

		/// <summary>
		/// Returns the value the property held before deletion, or null when GetCustomData found
		/// nothing; DeleteSourceProperty relies on this returned value.
		/// </summary>
		public static object DeleteCustomData(this PPPresentation presentation, string propertyName)
		{
			using (var properties = ((Microsoft.Office.Core.DocumentProperties)presentation.CustomDocumentProperties).WithComCleanup())
			{
				object value = presentation.GetCustomData(propertyName);

				if (value != null)
				{
					using (var property = properties.Resource[propertyName].WithComCleanup())
					{
						property.Resource.Delete();
					}
				}

				return value;
			}
		}

		/// <summary>
		/// Linear scan over every custom property. Returns null for a blank name, for a name that
		/// is not found, and when enumeration throws (the exception is logged). propertyName must
		/// be non-null, because Trim runs before the emptiness test.
		/// </summary>
		public static object GetCustomData(this PPPresentation presentation, string propertyName)
		{
			if (string.IsNullOrEmpty(propertyName.Trim()))
				return null;

			using (var properties = ((Microsoft.Office.Core.DocumentProperties)presentation.CustomDocumentProperties).WithComCleanup())
			{
				try
				{
					foreach (Microsoft.Office.Core.DocumentProperty property in properties.Resource.ToEnumerable<Microsoft.Office.Core.DocumentProperty>())
					{
						// string == is an ordinal, case-sensitive match, so "quality" does not
						// find "Quality".
						if (property.Name == propertyName)
						{
							return property.Value;
						}
					}
				}
				catch (Exception ex)
				{
					logger.LogExceptionTrace(ex);
				}

				return null;
			}
		}

		/// <summary>
		/// Deletes string-typed custom properties whose names parse as GUIDs, which is the form
		/// AddSourceProperty writes, unless tagList holds that name. An empty tagList removes every
		/// such property. Returns the removed name-to-value pairs, or null when nothing was
		/// removed.
		/// </summary>
		public static Dictionary<string, string> RemoveUnusedProperties(this PPPresentation presentation, List<string> tagList)
		{
			Dictionary<string, string> properities = new Dictionary<string, string>();

			Microsoft.Office.Core.DocumentProperties customDocuments = (Microsoft.Office.Core.DocumentProperties)presentation.CustomDocumentProperties;
			// ToList takes a snapshot first, so properties can be deleted without enumerating a
			// collection that is shrinking.
			foreach (Microsoft.Office.Core.DocumentProperty property in customDocuments.Cast<Microsoft.Office.Core.DocumentProperty>().ToList())
			{
				Guid result;

				// Both tests must pass. Names such as "Quality" or "Engine" fail Guid.TryParse and
				// are kept, and so is a GUID-named property that is not a string.
				if (property.Type == Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeString && Guid.TryParse(property.Name, out result))
				{
					if (tagList.Count > 0)
					{
						if (!tagList.Contains(property.Name))
						{
							properities.Add(property.Name, property.Value.ToString());
							property.Delete();
						}
					}
					else
					{
						properities.Add(property.Name, property.Value.ToString());
						property.Delete();
					}
				}
			}

			// Callers receive null rather than an empty dictionary and must check for it.
			return properities.Count > 0 ? properities : null;
		}

		/// <summary>
		/// Stores a serialized PowerPointProperty under a new GUID name and returns that GUID
		/// string. Slides keep such an id in their "GuidProperty" tag, which DeleteSourceProperty
		/// and CheckAndSetCreationEngine read. An empty checksum stores nothing and returns
		/// string.Empty.
		/// </summary>
		public static string AddSourceProperty(this PPPresentation presentation, string sourcePresentation, int sourceSlideId, int destinationSlideId, string checksum)
		{
			if (!string.IsNullOrEmpty(checksum))
			{
				var powerPointProperty = new PowerPointProperty { Presentation = sourcePresentation, SourceSlideID = sourceSlideId, DestinationSlideID = destinationSlideId, CheckSum = checksum };
				Guid guid = Guid.NewGuid();

				presentation.SetCustomData(guid.ToString(), powerPointProperty.ToString());

				return guid.ToString();
			}

			return string.Empty;
		}

		public static void DeleteSourceProperty(this PPPresentation presentation, PPSlide slide)
		{
			// A slide's "GuidProperty" tag names the custom property to remove. A missing tag
			// reads as empty, and then nothing is deleted.
			string pptPropertyID = slide.Tags["GuidProperty"];

			if (!string.IsNullOrEmpty(pptPropertyID))
			{
				slide.Tags.Delete("GuidProperty");

				// The value returned by the delete is parsed back into a PowerPointProperty when
				// present.
				object value = presentation.DeleteCustomData(pptPropertyID);

				var powerPointProperty = value != null ? value.ToString().ConvertToPowerPointProperty() : null;

				if (powerPointProperty != null)
				{
				}
			}
		}

		/// <summary>
		/// Asks for a file path. On OK, builds a new presentation with the source page setup, then
		/// either adds a blank placeholder slide or pastes a copy for each source slide, saves it
		/// to that path and closes it. Returns false when the new presentation or its slides are
		/// null or when an exception occurs. Returns true on success and also when the dialog is
		/// cancelled.
		/// </summary>
		public static bool SaveAsMetaTemplate(this PPPresentation presentation)
		{
			var saveFileDialog = new System.Windows.Forms.SaveFileDialog();

			saveFileDialog.AddExtension = true;
			saveFileDialog.CheckPathExists = true;
			saveFileDialog.OverwritePrompt = true;
			// Starts in the remembered MetaTemplateLocation when it resolves to a directory;
			// otherwise it starts in the user's %appdata%\Microsoft\Templates folder.
			saveFileDialog.InitialDirectory = UserSettings.Instance.MetaTemplateLocation.ToDirectory()?.FullName ?? System.Environment.ExpandEnvironmentVariables("%appdata%") + @"\Microsoft\Templates";
			// Suggests the presentation name as a template, e.g. "Deck.pptx" becomes "Deck.potx".
			saveFileDialog.FileName = System.IO.Path.GetFileNameWithoutExtension(presentation.Name) + ".potx";
			saveFileDialog.Filter = "PowerPoint Template (*.potx)|*.potx|PowerPoint Presentation (*.pptx)|*.pptx";

			if (System.Windows.Forms.DialogResult.OK == saveFileDialog.ShowDialog())
			{
				// The folder is remembered before the export runs, so it is kept even if the
				// export later fails.
				UserSettings.Instance.MetaTemplateLocation = System.IO.Path.GetDirectoryName(saveFileDialog.FileName);

				// The path is read before the dialog is disposed on the next line.
				string myFile = saveFileDialog.FileName;
				saveFileDialog.Dispose();

				using (var presentations = presentation.Application.Presentations.WithComCleanup())
				{
					MessageFilter.Register();
					try
					{
						using (var newPresentation = presentations.Resource.SDAdd(Microsoft.Office.Core.MsoTriState.msoFalse).WithComCleanup())
						{
							if (newPresentation.Resource == null)
							{
								LoggerX.LogDebugX(logger, "New presentation is null.");
								return false;
							}

							// EditExistingMetaTemplate accepts only presentations that carry this
							// tag.
							newPresentation.Resource.Tags.Add("MetaTemplate", "MetaTemplate"); // mark as meta template plugin

							newPresentation.Resource.CopyPageSetupProperties(presentation);

							using (var slides = newPresentation.Resource.Slides.WithComCleanup())
							{
								if (slides.Resource == null) return false;

								// Each slide is inserted at its source SlideIndex, so while every
								// earlier slide was added the new order matches the source, e.g.
								// source slides 1, 2, 3 go to positions 1, 2, 3.
								foreach (PPSlide slide in presentation.Slides.ComLinq<PPSlide>())
								{
									if (!string.IsNullOrEmpty(slide.Tags["MetaTag"]))
									{
										// A meta-tagged slide is not copied. A blank slide is
										// created on the first custom layout of the new master,
										// and tags taken from the source slide are added to it.
										using (var newSlide = slides.Resource.SDAddSlide(slide.SlideIndex, newPresentation.Resource.SlideMaster.CustomLayouts[1]).WithComCleanup())
										{
											if (newSlide.Resource == null)
											{
												continue;
											}

											newSlide.Resource.AddKeepSourceFormattingTag(slide);
											newSlide.Resource.AddMetaTag(slide);
											newSlide.Resource.AddLinkToSourceTag(slide, newPresentation.Resource, presentation);
											newSlide.Resource.AddEmptyTag(); // blank slides to which objects are copied
										}
									}
									else
									{
										// Other slides are copied through the clipboard. Paste
										// returns a range, and its first item is the pasted slide.
										slide.Copy();

										using (var pastedSlides = slides.Resource.Paste(slide.SlideIndex).WithComCleanup())
										{
											if (pastedSlides.Resource == null || pastedSlides.Resource.Count == 0)
											{
												continue;
											}

											using (var pastedSlide = pastedSlides.Resource[1].WithComCleanup())
											{
												if (pastedSlide.Resource == null)
												{
													continue;
												}

												// The source design and color scheme are reapplied
												// after the paste, and the master background and
												// master shapes are switched on.
												pastedSlide.Resource.Design = slide.Design;
												pastedSlide.Resource.ColorScheme = slide.ColorScheme;
												pastedSlide.Resource.FollowMasterBackground = Microsoft.Office.Core.MsoTriState.msoTrue;
												pastedSlide.Resource.DisplayMasterShapes = Microsoft.Office.Core.MsoTriState.msoTrue;

												pastedSlide.Resource.AddLinkToSourceTag(slide, newPresentation.Resource, presentation);
											}
										}
									}
								}
							}

							// The file is saved to the path the user chose, then closed; the using
							// block then releases the wrapper.
							newPresentation.Resource.SDSaveAs(myFile, Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsDefault, Microsoft.Office.Core.MsoTriState.msoTriStateMixed);
							newPresentation.Resource.SDClose();
						}

						return true;
					}
					catch (Exception ex)
					{
						logger.LogExceptionTrace(ex);
						return false;
					}
					finally
					{
						MessageFilter.Revoke();
					}
				}
			}

			// Reached only when the dialog did not return OK, so a cancel is reported as success.
			return true;
		}

		/// <summary>
		/// Works only on presentations tagged "MetaTemplate" and returns false otherwise. Each
		/// slide that has a MetaTag and no SlideEmpty tag is deleted and replaced by a blank slide
		/// at the same index. The new slide uses the first custom layout and keeps the MetaTag and
		/// KeepSourceFormatting tags.
		/// </summary>
		public static bool EditExistingMetaTemplate(this PPPresentation presentation)
		{
			if (string.IsNullOrEmpty(presentation.Tags["MetaTemplate"]))
				return false;

			MessageFilter.Register();
			try
			{
				using (var slides = presentation.Slides.WithComCleanup())
				{
					foreach (PPSlide slide in slides.Resource.ComLinq<PPSlide>())
					{
						string metaTag = slide.Tags["MetaTag"];

						if (string.IsNullOrEmpty(metaTag))
							continue;

						// Slides already marked empty are left as they are.
						if (!string.IsNullOrEmpty(slide.Tags["SlideEmpty"]))
						{
							continue;
						}

						// recreciar slide gol
						int index = slide.SlideIndex;
						// Tag values are read before Delete, because the slide object cannot be
						// used once it is deleted.
						bool keepSourceFormatting = !string.IsNullOrEmpty(slide.Tags["KeepSourceFormatting"]);

						// Deleting first lets the new slide take the old position, e.g. slide 4 is
						// removed and the new slide is added at index 4.
						slide.Delete();

						using (var newSlide = slides.Resource.SDAddSlide(index, presentation.SlideMaster.CustomLayouts[1]).WithComCleanup())
						{
							if (keepSourceFormatting)
							{
								newSlide.Resource.Tags.Add("KeepSourceFormatting", "KeepSourceFormatting");
							}

							newSlide.Resource.Tags.Add("MetaTag", metaTag); // metamarcaj
						}
					}
				}

				return true;
			}
			catch (Exception ex)
			{
				logger.LogExceptionTrace(ex);
				return false;
			}
			finally
			{
				MessageFilter.Revoke();
			}
		}

		/// <summary>
		/// Parses the "Quality" property as an int: 1 gives OutputScreen, 2 gives OutputPrint, 3
		/// gives VideoExport. A missing value, non-numeric text (TryParse leaves 0) or any other
		/// number falls back to OutputPrint.
		/// </summary>
		public static Quality GetQuality(this PPPresentation presentation)
		{
			int quality = 0;

			object value = presentation.GetCustomData("Quality");
			if (value != null)
			{
				int.TryParse(value.ToString(), out quality);
			}

			switch (quality)
			{
				case 1:
					return Quality.OutputScreen;
				case 2:
					return Quality.OutputPrint;
				case 3:
					return Quality.VideoExport;
				default:
					return Quality.OutputPrint;
			}
		}

		public static void CheckAndSetCreationEngine(this PPPresentation activePresentation)
		{
			// True when at least one slide has a "GuidProperty" tag that parses as a GUID;
			// non-empty tags that are not GUIDs do not count.
			var hasCustomSlides = activePresentation.Slides.Cast<PPSlide>().Where(slide => !string.IsNullOrEmpty(slide.Tags["GuidProperty"])).Any(slide => { Guid guid; return Guid.TryParse(slide.Tags["GuidProperty"], out guid); });

			// The marker is written or removed so that IsCreatedByEngine matches the slides'
			// current state.
			if (hasCustomSlides)
				activePresentation.SetCustomData("Engine", "GalranoEngine");
			else
				activePresentation.DeleteCustomData("Engine");
		}

		public static bool IsCreatedByEngine(this PPPresentation activePresentation)
		{
			object value = activePresentation.GetCustomData("Engine");

			// True only when the property exists and its text exactly equals the value
			// CheckAndSetCreationEngine writes; the comparison is ordinal and case-sensitive.
			return value != null && value.ToString().Equals("GalranoEngine");
		}

		/// <summary>
		/// Checks if the presentation is an admin meta presentation.
		/// </summary>
		public static bool IsAdminMetaPresentation(this PPPresentation presentation)
		{
			// A null presentation gives false instead of throwing, and a tag holding only
			// whitespace counts as unset.
			return (presentation != null && !string.IsNullOrWhiteSpace(presentation.Tags["AdminMetaPresentation"]));
		}

		/// <summary>
		/// Runs codeBlock on a task, waits up to timeSpan, and returns whether the task finished in
		/// that time. Exceptions raised during the wait are logged, and the result stays false.
		/// </summary>
		public static bool ExecuteWithTimeLimit(this Microsoft.Office.Interop.PowerPoint.Application application, TimeSpan timeSpan, string pathPresentation, Action codeBlock)
		{
			bool isCompleted = false;

			LoggerX.LogDebugX(logger, "ExecuteWithTimeLimit - BEGIN ");

			try
			{
				var source = new CancellationTokenSource();
				CancellationToken token = source.Token;

				// The token passed to StartNew only stops a task that has not started yet. A
				// running codeBlock is not interrupted, which is why cancellation is checked after
				// it returns and the late-opened presentation is closed.
				Task task = Task.Factory.StartNew(() =>
				{
					codeBlock();

					if (token.IsCancellationRequested)
					{
						LoggerX.LogDebugX(logger, "ExecuteWithTimeLimit - !!! cancel detected after OPEN! ");
						application.ClosePresentation(pathPresentation);
					}
				}, source.Token);

				LoggerX.LogDebugX(logger, "ExecuteWithTimeLimit - before wait: " + timeSpan.ToString());
				// Wait with a TimeSpan returns false on timeout instead of throwing. If codeBlock
				// throws within the time, Wait throws an AggregateException, which is handled
				// below.
				task.Wait(timeSpan);
				LoggerX.LogDebugX(logger, "ExecuteWithTimeLimit - AFTER wait: " + timeSpan.ToString());

				//code did not complete in time and we want to cancel the external execution
				if (!task.IsCompleted)
				{
					LoggerX.LogDebugX(logger, "ExecuteWithTimeLimit - send CANCEL request");
					// Signals the still-running task so that it closes pathPresentation once
					// codeBlock returns.
					source.Cancel();
				}

				isCompleted = task.IsCompleted;
			}
			catch (AggregateException ex)
			{
				var exStr = new System.Text.StringBuilder();

				foreach (var item in ex.InnerExceptions)
				{
					// Each line pairs the outer message with one inner exception's message.
					exStr.AppendLine(ex.Message + " " + item.Message);
				}

				logger.LogExceptionTrace(ex, string.Format("AggregateException:: {0}ex.Source:{1}{0}ex.Msg:{2}", Environment.NewLine, ex.Source, exStr.ToString()));
			}
			catch (Exception ex)
			{
				logger.LogExceptionTrace(ex, string.Format("Exception:: ex.Source:{0}", ex.Source));
			}

			LoggerX.LogDebugX(logger, "ExecuteWithTimeLimit - return  isCompleted: " + isCompleted.ToString());

			return isCompleted;
		}

		/// <summary>
		/// Convenience overload that discards whether a new presentation was opened.
		/// </summary>
		public static PPPresentation OpenPresentation(this Microsoft.Office.Interop.PowerPoint.Application application, string fileName)
		{
			bool openedNew;

			return OpenPresentation(application, fileName, out openedNew);
		}

		public static PPPresentation OpenPresentationWithTimeout(this Microsoft.Office.Interop.PowerPoint.Application application, string fileName)
		{
			bool opened = false;
			PPPresentation newPresentation = null;

			// The configured timeout is in milliseconds, e.g. 30000 waits 30 seconds.
			double timeout = ConfigValue.Get_OpenPresentationTimeout(ShopperType.PowerPoint);

			bool isCompleted = application.ExecuteWithTimeLimit(TimeSpan.FromMilliseconds(timeout),
																fileName,
																() => newPresentation = application.OpenPresentation(fileName, out opened));
			// Success is judged by whether the lambda has assigned a presentation at this point,
			// not by the completion flag.
			if (newPresentation != null)
			{
				LoggerX.LogDebugX(logger, "Presentation - opened in time: " + timeout.ToString());
			}
			else
			{
				LoggerX.LogDebugX(logger, "Presentation - failed - time exceded!: " + timeout.ToString());
			}

			return newPresentation;
		}

		/// <summary>
		/// Returns an already open presentation whose FullName matches, with openedNew left false.
		/// Otherwise opens the file and sets openedNew to true. On failure returns null and resets
		/// openedNew to false.
		/// </summary>
		public static PPPresentation OpenPresentation(this Microsoft.Office.Interop.PowerPoint.Application application, string fileName, out bool openedNew)
		{
			LoggerX.LogDebugX(logger, "OpenPresentation - begin: " + fileName);

			openedNew = false;

			using (var presentations = application.Presentations.WithComCleanup())
			{
				foreach (PPPresentation presentation in presentations.Resource)
				{
					// FullName is the full path, so fileName must be a full path to match; case is
					// ignored.
					if (presentation.FullName.Equals(fileName, StringComparison.OrdinalIgnoreCase))
					{
						LoggerX.LogDebugX(logger, "Presentation ALREADY opened: " + fileName);
						return presentation;
					}
					else
						presentation.ReleaseComObject();
				}

				try
				{
					LoggerX.LogDebugX(logger, "we open Presentation: " + fileName);

					// Set before the open so that it stays true on success; the catch resets it.
					openedNew = true;

					MessageFilter.Register();

					return presentations.Resource.SDOpen(fileName, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);
				}
				catch (Exception ex)
				{
					openedNew = false;

					logger.LogExceptionTrace(ex, string.Format("Exception:: ex.Source:{0}", ex.Source));
					return null;
				}
				finally
				{
					MessageFilter.Revoke();
				}
			}
		}

		/// <summary>
		/// Close open presentation
		/// </summary>
		/// <param name="application"></param>
		/// <param name="fileName"></param>
		public static void ClosePresentation(this Microsoft.Office.Interop.PowerPoint.Application application, string fileName)
		{
			LoggerX.LogDebugX(logger, "ClosePresentation - begin: " + fileName);

			// This early return comes before the try, so Register and Revoke stay paired.
			if (string.IsNullOrWhiteSpace(fileName))
				return;
			try
			{
				try
				{
					MessageFilter.Register();

					using (var presentations = application.Presentations.WithComCleanup())
					{
						// try close open app
						foreach (PPPresentation presentation in presentations.Resource.ComLinq<PPPresentation>())
						{
							// Closes every presentation with that path except the one shown in the
							// active window.
							if (presentation.FullName.Equals(fileName, StringComparison.OrdinalIgnoreCase)
								&& !application.ActiveWindow.Presentation.FullName.Equals(presentation.FullName, StringComparison.OrdinalIgnoreCase))
							{
								//just in case
								presentation.Saved = Microsoft.Office.Core.MsoTriState.msoTrue;
								// Saved was set to true just above, so the close does not prompt
								// about unsaved changes.
								presentation.SDClose();

								LoggerX.LogDebugX(logger, "ClosePresentation closed: " + fileName);
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Errors are logged and swallowed, and the outer finally still revokes the
					// message filter.
					logger.LogExceptionTrace(ex);
				}
			}
			finally
			{
				MessageFilter.Revoke();
			}
		}

		public static void CheckForActivePresentation(this PPApplication currentApp)
		{
			PPPresentation presentation = null;

			try
			{
				// The protected view lookup runs only for PowerPoint 2010.
				if (Settings.Instance.OfficeVersion == OfficeVersion.PP2010)
				{
					presentation = currentApp.GetProtectedView();
				}
			}
			catch (Exception ex)
			{
				logger.LogExceptionTrace(ex);

				if (presentation == null)
				{
					// A new windowed presentation is added only on this exception path.
					currentApp.Presentations.Add(Microsoft.Office.Core.MsoTriState.msoTrue);
				}
			}
		}

		public static bool HasAnyPresentation(this PPApplication application, bool showWarning = true)
		{
			// A null application gives false instead of throwing. With showWarning, a localized
			// warning is shown when there is no presentation.
			bool hasAnyPresentation = application != null && application.Presentations.Count > 0;

			if (!hasAnyPresentation && showWarning)
				ExceptionManager.ShowWarning(
						Language.CurrentLanguage(ShopperType.PowerPoint, "SSDialogs_NoActivePresentation"));

			return hasAnyPresentation;
		}

		#region private

		/// <summary>
		/// Copies the page setup from the source presentation. SlideSize is set before height and
		/// width, so the source's exact dimensions are written last. Any failure is logged, and
		/// fields already set are kept.
		/// </summary>
		private static void CopyPageSetupProperties(this PPPresentation newPresentation, PPPresentation sourcePresentation)
		{
			try
			{
				using (var newPageSetup = newPresentation.PageSetup.WithComCleanup())
				{
					var sourcePageSetup = sourcePresentation.PageSetup.WithComCleanup();

					newPageSetup.Resource.FirstSlideNumber = sourcePageSetup.Resource.FirstSlideNumber;
					newPageSetup.Resource.NotesOrientation = sourcePageSetup.Resource.NotesOrientation;
					newPageSetup.Resource.SlideOrientation = sourcePageSetup.Resource.SlideOrientation;
					newPageSetup.Resource.SlideSize = sourcePageSetup.Resource.SlideSize;
					newPageSetup.Resource.SlideHeight = sourcePageSetup.Resource.SlideHeight;
					newPageSetup.Resource.SlideWidth = sourcePageSetup.Resource.SlideWidth;
				}
			}
			catch (Exception ex)
			{
				logger.LogExceptionTrace(ex);
			}
		}

		private static PPPresentation GetProtectedView(this PPApplication application)
		{
			try
			{
				if (application.ProtectedViewWindows.Count > 0)
				{
					// ProtectedViewWindows is 1-based, so the index Count selects the last window.
					// The method returns null when there is no window or an error occurs.
					return application.ProtectedViewWindows[application.ProtectedViewWindows.Count].Presentation;
				}
			}
			catch (Exception ex)
			{
				logger.LogExceptionTrace(ex);
			}

			return null;
		}

		#endregion
	}
}
