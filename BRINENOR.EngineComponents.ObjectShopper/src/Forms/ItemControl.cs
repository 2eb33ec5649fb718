using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NLog;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Delegates;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.Common.Tags;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.ObjectShopper.Constants;
using BRINENOR.EngineComponents.ObjectShopper.Delegates;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using BRINENOR.EngineComponents.ObjectShopper.Models;
using BRINENOR.EngineComponents.ObjectShopper.Properties;
using BRINENOR.EngineComponents.OpenXML.Factory;
using Orientation = BRINENOR.EngineComponents.Configurations.Enums.Orientation;
using Settings = BRINENOR.EngineComponents.Configurations.Models.Settings;

namespace BRINENOR.EngineComponents.ObjectShopper.Forms
{
    /// <summary>
    /// Define the control's items.
    /// </summary>
    public class ItemControl : UserControl
    {
        #region Constants

        #region Public

        /// <summary>
        /// The name of the category.
        /// </summary>
        private const string Category = "Custom Properties";
        /// <summary>
        /// Pixel gap kept between the cursor and the bottom-right corner of the preview and
        /// description windows in the mouse-move handlers.
        /// </summary>
        private const int MouseOffset = 5;
        /// <summary>
        /// Pixel spacings used by the layout methods: Delimiter is the smallest gap, DelimiterLabel
        /// offsets labels from the edges and from each other, and DelimiterTitle separates the
        /// title from the image.
        /// </summary>
        private const int Delimiter = 2;
        private const int DelimiterLabel = 4;
        private const int DelimiterTitle = 6;

        /// <summary>
        /// Width in pixels that SetControlSize assigns on every layout pass, whatever the image or
        /// description.
        /// </summary>
        private const int ControlWidthValue = 315;
        /// <summary>
        /// Height the title label is forced to on each layout pass; the description position and
        /// minimum height are computed from it.
        /// </summary>
        private const int TitleHeightValue = 18;
        /// <summary>
        /// Upper bound for the description label height; it also sets the minimum control height
        /// when an image is shown (18 + 40 + 2×4 + 2 = 68).
        /// </summary>
        private const int DescriptionHeightValue = 40;
        /// <summary>
        /// Fixed height of the path label; the control grows by it plus Delimiter when the path is
        /// shown.
        /// </summary>
        private const int PathLabelHeightValue = 14;

        /// <summary>
        /// Milliseconds the highlight timer waits before checking again whether the pointer has
        /// really left the visible area.
        /// </summary>
        private const int IntervalTimerHightlight = 70;

        #endregion

        #region Events

        //Raise this event for any observer.
        public event FavoriteChangedHandler FavoriteChanged;

        /// <summary>
        /// Raised from ItemControl_ContainerEnter only when the control changes from not
        /// highlighted to highlighted, so it fires once per entry rather than once per child
        /// crossed.
        /// </summary>
        public event EventHandler ItemMouseOver;

        #endregion

        #endregion

        #region Members

        #region Private

        /// <summary>
        /// Backing fields for Selected, Highlighted and Favorited; their setters repaint through
        /// Selectable, Highlight and Favorite.
        /// </summary>
        private bool selected = false;
        private bool highlighted = false;
        private bool favorited = false;
        /// <summary>
        /// showDescription and showImage are recomputed by every ChangeSize from ScaleValue and
        /// configuration, so values set from outside last only until the next layout pass.
        /// </summary>
        private bool showDescription = true;
        private bool hasImage = false;
        private bool allowFullPreview = true;
        private bool showImage = true;
        private bool showPath;

        private int index = 0;
        /// <summary>
        /// Width in pixels of the picture box; ChangeSize shows the image only when it is above 2
        /// and, with the zoom bar, the description only when it is at least 2.
        /// </summary>
        private int scaleValue = 0;

        private AspectRatio aspectRatio = AspectRatio.Standard;
        private Orientation orientation = Orientation.Standard;

        /// <summary>
        /// Guard that lets OnContainerEnter raise ContainerEnter once until OnContainerLeave clears
        /// it.
        /// </summary>
        private bool containsMouse = false;
        /// <summary>
        /// The one preview window this control tracks; each hover replaces the reference and
        /// leaving the picture closes it.
        /// </summary>
        private PreviewWindow previewWindow = null;
        private DescriptionWindow titleWindow = null;
        private DescriptionWindow descriptionWindow = null;
        /// <summary>
        /// Created on the first preview generation and then reused, so its ProgressChanged handler
        /// is attached only once.
        /// </summary>
        private GeneratorManager generatorManager = null;

        /// <summary>
        /// The title and description timers are created anew on each label enter and disposed on
        /// leave; the IsDisposed flags stop the hover and tick handlers from using a disposed
        /// timer.
        /// </summary>
        private Timer titleTimer;
        private Timer descrTimer;
        /// <summary>
        /// Created once in the constructor and reused for every delayed leave check.
        /// </summary>
        private Timer timerHighlight;
        private bool titleTimerIsDisposed;
        private bool descrTimerIsDisposed;
        /// <summary>
        /// Size used for layout and resolution when AspectRatio is Custom; changing it reruns
        /// ChangeSize.
        /// </summary>
        private Size customSize;

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Create a new instance
        /// </summary>
        public ItemControl()
        {
            // The designer code creates the children and wires their events before the timer and
            // the container events are set up.
            this.InitializeComponent();
            // Each tick stops this timer, so it acts as a one-shot delay of
            // IntervalTimerHightlight milliseconds after each OnMouseLeave that happens inside the
            // visible area.
            timerHighlight = new Timer { Interval = IntervalTimerHightlight };
            timerHighlight.Tick += timerHighlight_Tick;
            // --------
            ContainerEnter += ItemControl_ContainerEnter;
            // These handlers run when OnContainerEnter and OnContainerLeave raise the private
            // events, turning the highlight on and off.
            ContainerLeave += this.ItemControl_ContainerLeave;
        }
        #endregion

        /// <summary>
        /// Picks the localized tooltip text for the show-all button by ShopperType; any other type
        /// falls back to the document key.
        /// </summary>
        private void SetToopTips()
        {
            // A new ToolTip is created on each call; it shows after 300 ms, stays 5000 ms and
            // reappears after 100 ms between controls.
            ToolTip toopTip = new ToolTip();
            toopTip.AutoPopDelay = 5000;
            toopTip.InitialDelay = 300;
            toopTip.ReshowDelay = 100;
            toopTip.ShowAlways = true;

            string buttonAllFilesTooltip = string.Empty;

            switch (ShopperType)
            {
                case ShopperType.SlideShopper:
                    buttonAllFilesTooltip = Language.CurrentLanguage(ShopperType, "SSButtonAllFilesTooltip");
                    break;
                case ShopperType.DocumentShopper:
                    buttonAllFilesTooltip = Language.CurrentLanguage(ShopperType, "DBButtonAllFilesTooltip");
                    break;
                case ShopperType.ImageShopper:
                    buttonAllFilesTooltip = Language.CurrentLanguage(ShopperType, "ISButtonAllFilesTooltip");
                    break;
                default:
                    buttonAllFilesTooltip = Language.CurrentLanguage(ShopperType, "DBButtonAllFilesTooltip");
                    break;
            }

            toopTip.SetToolTip(this.buttonShowAll, buttonAllFilesTooltip);
        }

        /// <summary>
        /// Starts preview generation for one item. For slides it first needs the item's repository
        /// and a matching cache entry, loads the parsed data from the cached XML or parses and
        /// stores it, then passes the parser with the single id. Otherwise only the source path is
        /// given to the manager.
        /// </summary>
        private void InitGeneratorManager(string source, RepositoryItem repository, int id)
        {
            // The manager is created only on the first call, and the handler is attached here
            // alone, so repeated hovers do not add duplicate ProgressChanged handlers.
            if (generatorManager == null)
            {
                //the second parameter is de module parent
                generatorManager = new GeneratorManager(this.Parent, null, this.ShopperType);
                generatorManager.ProgressChanged += generatorManager_ProgressChanged;
            }
            // Stays null for types other than SlideShopper, where only the path-based action uses
            // the manager.
            IParser<BaseData> parser = null;
            if (generatorManager.ShopperType == ShopperType.SlideShopper)
            {
                // A slide item without a repository starts no generation, so the loading image
                // stays in the preview window.
                if (repository == null) return;
                //look for a repository that matches the slide one (default for API and the first not api the match)
                parser = ParserFactory.CreateInstance(source, source.GetIdentifier());
                // Requires a cache entry whose repository equals the item's and whose identifier
                // equals the identifier of the repository path. Without such an entry nothing is
                // generated.
                var currentCache = Settings.Instance.CacheRepositories.FirstOrDefault(cache => (cache.Repository == repository.Repository) && (cache.Identifier.Equals(repository.Path.GetIdentifier())));
                // Without a matching cache entry nothing is parsed to disk and no generation
                // starts.
                if (currentCache == null) return;
                // The cached parse result sits in the cache folder and is named by the source
                // identifier; for example, cache path X and identifier Y give X\Y.xml.
                string path = currentCache.CachePath + "\\" + source.GetIdentifier() + ".xml";
                // Deserialize returning false means no usable cached parse, so the source is
                // parsed and written back; later hovers then read it from the file.
                if (!parser.Deserialize(path))
                {
                    parser.Parse();
                    parser.Serialize(path);
                }
            }

            // Of the two non-null actions, the first passes the parser with a one-element id list
            // and the second passes only the source path; the manager's shopper type decides which
            // one runs.
            AppropriateAction.ApplyAppropriateAction(
                generatorManager.ShopperType,
                new Action(() => {
                    generatorManager.StartPreviewGeneratorForEntity(parser, new List<int>
                    {
                        id
                    });
                }), new Action(() => {
                    generatorManager.StartPreviewGeneratorForEntity(source);
                }), null);
        }

        #region Properties

        /// <summary>
        /// Drives localized defaults, layout branches and preview handling; it should be set before
        /// Title, DescriptionOnly and MetaTags, because their setters read it.
        /// </summary>
        [Browsable(false)]
        public ShopperType ShopperType { get; set; }

        [Browsable(false)]
        public virtual bool HasImage
        {
            get
            {
                return this.hasImage;
            }

            set
            {
                this.hasImage = value;
            }
        }

        [Browsable(false)]
        public virtual int Index
        {
            get
            {
                return this.index;
            }

            set
            {
                this.index = value;
            }
        }

        [Browsable(false)]
        public virtual string Checksum { get; set; }

        [Browsable(false)]
        public virtual DateTime LastModifiedDate { get; set; }

        [Browsable(false)]
        public virtual string SourceFile { get; set; }

        /// <summary>
        /// Used as the map name in the preview cache lookup, and converted to the numeric entity id
        /// when a preview has to be generated.
        /// </summary>
        [Browsable(false)]
        public virtual string AditionalMapName { get; set; }

        [Browsable(false)]
        public virtual int Rank { get; set; }

        /// <summary>
        /// Copied into the Parent that the show-all button raises for API items.
        /// </summary>
        [Browsable(false)]
        public virtual int FolderId { get; set; }

        [Browsable(false)]
        public virtual string Filename { get; set; }

        [Browsable(false)]
        public virtual string FileId { get; set; }

        [Browsable(false)]
        public virtual Quality Quality { get; set; }

        [Browsable(false)]
        public virtual Size CustomSize
        {
            get
            {
                return this.customSize;
            }

            set
            {
                // An equal size returns early, so no relayout runs when nothing changed.
                if (this.customSize == value) return;
                this.customSize = value;
                this.WithInvoke(ChangeSize);
            }
        }

        /// <summary>
        /// Indicates if full preview is enabled.
        /// </summary>
        [Description("Indicates if the control image can be viewed in full size mode as preview.")]
        [DefaultValue(true)]
        [Category(Category)]
        public virtual bool AllowPreview
        {
            get
            {
                return this.allowFullPreview;
            }

            set
            {
                this.allowFullPreview = value;
            }
        }

        /// <summary>
        /// Indicates if the control is selected.
        /// </summary>
        [Category(Category)]
        [Browsable(false)]
        [DefaultValue(false)]
        [Description("Indicates if the control is selected.")]
        public virtual bool Selected
        {
            get
            {
                return this.selected;
            }

            set
            {
                this.selected = value;
                // Repaints at once: background, check mark, text colors, folder icon and star all
                // follow the new state.
                this.Selectable();
            }
        }

        /// <summary>
        /// Indicates if the control is highlighted.
        /// </summary>
        [Browsable(false)]
        public virtual bool Highlighted
        {
            get
            {
                return this.highlighted;
            }

            set
            {
                this.highlighted = value;
                // Highlight changes only the background, so clearing this on a selected item would
                // drop the theme color; DoContainerLeave calls Selectable afterward for that
                // reason.
                this.Highlight();
            }
        }

        /// <summary>
        /// Indicates if the control is marked as favorite.
        /// </summary>
        [Browsable(false)]
        public virtual bool Favorited
        {
            get
            {
                return favorited;
            }

            set
            {
                this.favorited = value;
                // Updates only the star image; FavoriteChanged is raised by the star click
                // handler, not by this setter.
                this.Favorite();
            }
        }

        /// <summary>
        /// Sets the title text.
        /// </summary>
        [Category(Category)]
        [Description("Sets the title text.")]
        [DefaultValue("")]
        public virtual string Title {
            get
            {
                // The getter reads the label through WithInvoke, while the setter writes the label
                // directly.
                return this.WithInvoke(() => titleLabel.Text);
            }

            set
            {
                // Null, empty or whitespace-only titles are replaced by the localized default for
                // the current ShopperType; anything else is trimmed.
                titleLabel.Text = !string.IsNullOrEmpty(value) && !string.IsNullOrWhiteSpace(value) ? value.Trim() : Language.CurrentLanguage(ShopperType, "CMDefaultTitle");
            }
        }

        /// <summary>
        /// Sets the description text.
        /// </summary>
        [DefaultValue("")]
        [Description("Sets the description text.")]
        [Category(Category)]
        public virtual string DescriptionOnly
        {
            get
            {
                return descriptionLabel.DescriptionOnly;
            }

            set
            {
                // Non-blank text has each pair of spaces replaced by one space in a single pass
                // and is then trimmed, so " a  b " becomes "a b". Blank text becomes empty for
                // images and the localized default description for the other types.
                descriptionLabel.DescriptionOnly = !string.IsNullOrWhiteSpace(value) ?
                    value.Replace("  ", " ").Trim() :
                    ShopperType == ShopperType.ImageShopper ? string.Empty :
                    Language.CurrentLanguage(ShopperType, "CMDefaultDescription");
            }
        }

        /// <summary>
        /// Sets the tag text.
        /// </summary>
        [Description("Sets the tag text.")]
        [Category(Category)]
        [DefaultValue("")]
        public virtual string MetaTags
        {
            get
            {
                return descriptionLabel.MetaTags;
            }

            set
            {
                // Cleared first so that, for shopper types that don't show meta tags on the list,
                // any earlier tags are removed rather than left in place.
                descriptionLabel.MetaTags = string.Empty;

                if (ShopperType == ShopperType.ImageShopper ||
                    ShopperType.ShowMetatagsOnItemList())
                {
                    // Avoid strange spaces, trim, etc..
                    descriptionLabel.MetaTags = !string.IsNullOrWhiteSpace(value) ? value.Trim() : string.Empty;
                }
            }
        }

        public string DescriptionRaw { get; set; }

        public string DescriptionFormated
        {
            get
            {
                // Built on each read from the current description and tags; the setter is empty,
                // so assigning it has no effect.
                return TagParser.DescriptionFormated(this.DescriptionOnly, this.MetaTags);
            }

            private set
            {
            }
        }

        /// <summary>
        /// Indicates if the description is visible or not.
        /// </summary>
        [DefaultValue(true)]
        [Category(Category)]
        [Description("Indicates if the description is visible or not.")]
        public virtual bool ShowDescription
        {
            get
            {
                return showDescription;
            }

            // Setting this does not trigger a relayout, and the next ChangeSize overwrites it.
            set
            {
                showDescription = value;
            }
        }

        /// <summary>
        /// Indicates if the image is visible or not.
        /// </summary>
        [DefaultValue(true)]
        [Category(Category)]
        [Description("Indicates if the image is visible or not.")]
        public virtual bool ShowImage
        {
            get
            {
                return this.showImage;
            }

            // Setting this does not trigger a relayout, and the next ChangeSize sets it again from
            // ScaleValue > 2.
            set
            {
                this.showImage = value;
            }
        }

        /// <summary>
        /// Sets the control image.
        /// </summary>
        [DefaultValue(typeof(Image), "")]
        [Description("Sets the control image.")]
        [Category(Category)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        public virtual Image Image
        {
            get
            {
                return pictureBox.Image;
            }

            set
            {
                // A null image is ignored and the current image stays.
                if (value == null) return;

                // The using statement captures the image shown before the assignment and disposes
                // it when the block ends, after the new image is in place; a null previous image
                // is skipped.
                using (pictureBox.Image)
                {
                    // Only documents with the preview showing get a white backing behind the
                    // thumbnail; every other case clears the back color.
                    pictureBox.BackColor = (ShopperType == ShopperType.DocumentShopper && ShopperType.IsPreviewShowing())
                        ? Color.White : Color.Empty;
                    pictureBox.Image = value;
                }

                this.WithInvoke(ChangeSize);
            }
        }

        /// <summary>
        /// Sets the image aspect ratio.
        /// </summary>
        [Description("Sets the image aspect ratio.")]
        [DefaultValue(typeof(AspectRatio), "Standard")]
        [Category(Category)]
        public virtual AspectRatio AspectRatio
        {
            get
            {
                return aspectRatio;
            }

            // Takes effect only on the next ChangeSize, because this setter does not relayout.
            set
            {
                aspectRatio = value;
            }
        }

        /// <summary>
        /// Sets the image orientation.
        /// </summary>
        [Description("Sets the image orientation.")]
        [Category(Category)]
        [DefaultValue(typeof(Orientation), "Standard")]
        public virtual Orientation Orientation
        {
            get
            {
                return orientation;
            }

            set
            {
                orientation = value;
            }
        }

        [Browsable(false)]
        public virtual int ScaleValue
        {
            get
            {
                return scaleValue;
            }

            set
            {
                // Only a real change reruns the layout; ShowIcon relies on this when it passes the
                // current value.
                if (scaleValue == value) return;

                scaleValue = value;
                this.WithInvoke(ChangeSize);
            }
        }

        [Browsable(false)]
        public bool ShowPath
        {
            get
            {
                return showPath;
            }

            set
            {
                // An unchanged flag returns early; otherwise the layout reruns so the path row is
                // added or removed.
                if (showPath == value) return;

                showPath = value;
                this.WithInvoke(ChangeSize);
            }
        }

        [Browsable(false)]
        public virtual RepositoryItem Repository { get; set; }

        [Browsable(false)]
        public virtual string RepositoryFilePath
        {
            get
            {
                return labelPath.Text;
            }

            set
            {
                // The tooltip is set from the full text before trimming, so hovering still shows
                // the whole path.
                labelPath.Text = value;
                // A new ToolTip is created on each assignment, with the same delays as the
                // show-all button's tooltip.
                var toopTip = new ToolTip();
                toopTip.AutoPopDelay = 5000;
                toopTip.InitialDelay = 300;
                toopTip.ReshowDelay = 100;
                toopTip.ShowAlways = true;

                toopTip.SetToolTip(labelPath, labelPath.Text);

                //trim the path to be visible but not void
                var currentSize = labelPath.MeasureText(true);

                // A path measured wider than 265 px loses two leading characters per loop until it
                // measures at most 260 px, and then gets "..." in front. A path measuring 300 px
                // therefore keeps its end visible, for example "...\folder\file".
                if (currentSize.Width > 265)
                {
                    while (currentSize.Width > 260)
                    {
                        labelPath.Text = labelPath.Text.Substring(2, labelPath.Text.Length - 2);
                        currentSize = labelPath.MeasureText(true);
                    }

                    labelPath.Text = "..." + labelPath.Text;
                }
            }
        }

        public Rectangle VisibleRectangle
        {
            get
            {
                // Intersects the control's screen rectangle with the parent's client area and
                // converts the result back to client coordinates, so parts scrolled out of the
                // parent count as outside. With no parent it returns an empty rectangle.
                var screenRect = RectangleToScreen(ClientRectangle);
                if (Parent == null)
                    return new Rectangle();
                screenRect.Intersect(Parent.RectangleToScreen(Parent.ClientRectangle));
                return RectangleToClient(screenRect);
            }
        }

        public bool IsApi
        {
            get
            {
                // False whenever no repository is assigned.
                return Repository != null && Repository.IsApi;
            }
        }

        public string Identifier
        {
            get
            {
                // API items are identified by their file id, and all others by the control's Name.
                return IsApi ? FileId : Name;
            }
        }

        public string RepositoKey
        {
            get
            {
                // Empty string when no repository is assigned.
                return Repository == null ? string.Empty : Repository.ApiRepositoryKey;
            }
        }

        #endregion

        private event EventHandler ContainerEnter
        {
            add
            {
                // Handlers go into the component's Events list under a static key shared by all
                // instances, so the event needs no field of its own.
                Events.AddHandler(EventContainerEnter, value);
            }

            remove
            {
                Events.RemoveHandler(EventContainerEnter, value);
            }
        }

        private event EventHandler ContainerLeave
        {
            add
            {
                Events.AddHandler(EventContainerLeave, value);
            }

            remove
            {
                Events.RemoveHandler(EventContainerLeave, value);
            }
        }

        /// <summary>
        /// Raises the event whenever the favorite state
        /// of this User Control changes.
        /// </summary>
        protected virtual void OnFavoriteChanged(FavoriteEventArgs e)
        {
            //Check if anyone is listening to us.
            if (FavoriteChanged != null)
            {
                //Raise the appreciate event.
                FavoriteChanged(this, e);
            }
        }

        public bool ContainsMouse
        {
            get
            {
                return containsMouse;
            }
            set
            {
                containsMouse = value;
            }
        }

        protected virtual void OnContainerEnter(EventArgs e)
        {
            // Child controls each call OnMouseEnter as the pointer crosses them; the flag makes
            // ContainerEnter fire only on the first one until a leave resets it.
            if (!ContainsMouse)
            {
                var eh = (EventHandler)Events[EventContainerEnter];
                if (eh != null)
                {
                    eh(this, e);
                }
                ContainsMouse = true;
            }
        }

        protected virtual void OnContainerLeave(EventArgs e)
        {
            // Cleared before the handlers run, so the next enter raises ContainerEnter again.
            ContainsMouse = false;
            var eh = (EventHandler)Events[EventContainerLeave];
            if (eh != null)
            {
                eh(this, e);
            }
        }

        void timerHighlight_Tick(object sender, EventArgs e)
        {
            // Ignores a tick that arrives after the timer was already stopped.
            if (!timerHighlight.Enabled) return;

            timerHighlight.Stop();
            timerHighlight.Enabled = false;

            // The tick can arrive after the control was disposed, when reading screen coordinates
            // is no longer valid.
            if (IsDisposed)
                return;

            // If the pointer is back inside the visible area, the item stays highlighted and the
            // timer is not restarted; the next real leave starts it again.
            if (!VisibleRectangle.Contains(PointToClient(Cursor.Position)))
            {
                OnContainerLeave(e);
            }
        }

        void ItemControl_ContainerEnter(object sender, EventArgs e)
        {
            // Only the change to highlighted raises ItemMouseOver, so it reports each entry once.
            if (!Highlighted)
            {
                Highlighted = true;
                if (ItemMouseOver != null)
                {
                    ItemMouseOver(sender, e);
                }
            }
        }

        /// <summary>
        /// Remove highlight area and behaviors correctly.
        /// </summary>
        public void DoContainerLeave()
        {
            // Clearing Highlighted resets the background to empty; Selectable then restores the
            // theme color for a selected item, so the order of these two steps matters.
            if (Highlighted)
            {
                Highlighted = false;
                Selectable();
            }
            
        }

        void ItemControl_ContainerLeave(object sender, EventArgs e)
        {
            DoContainerLeave();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            OnContainerEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // A leave from a child often means the pointer moved to another child. If the pointer
            // is outside the visible rectangle the container leave happens now; otherwise the
            // timer checks again after 70 ms.
            if (!VisibleRectangle.Contains(PointToClient(Cursor.Position)))
            {
                OnContainerLeave(e);
            }
            else
            {
                timerHighlight.Enabled = true;
                timerHighlight.Start();
            }
        }

        /// <summary>
        /// Activated when user clicks on imagea or title or description.
        /// </summary>
        /// <param name="e"></param>
        protected void PictureBox_Click(object sender, EventArgs e)
        {
            // Clicks on the picture are raised as the control's own Click, so listeners only need
            // to subscribe once.
            OnClick(e);
        }

        /// <summary>
        /// Represent the mouse enter event for the picture box.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        protected void PictureBox_MouseEnter(object sender, EventArgs e)
        {
            OnMouseEnter(e);
        }

        /// <summary>
        /// Represent the mouse hover event for the picture box.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        protected void PictureBox_MouseHover(object sender, EventArgs e)
        {
            // Images preview their own source file. Other types look for a cached preview file,
            // and if none exists and the surrounding list is idle, they show a loading image and
            // start generation.
            if (ShopperType == ShopperType.ImageShopper)
            {
                // A missing source file shows no preview.
                if (!File.Exists(SourceFile)) return;
                previewWindow = new PreviewWindow(Image.FromFile(SourceFile));
                PreviewScreenScale();
                previewWindow.Show();
            }
            else
            {
                // Determine the image resolution: PNG or JPG.
                var resolution = ImageResolutionExtension.GetResolution(AspectRatio, Quality, Orientation, CustomSize);

                // Verify if the preview for this element already exists.
                var previewCacheItem = AppropriateAction.ApplyActionForResult(ShopperType, () => MappingManager.GetCacheItem(Settings.Instance.CurrentCache, SourceFile, resolution.FileFormat, AditionalMapName), () => MappingManager.GetCacheItem(Settings.Instance.CurrentCache, SourceFile, FileFormat.PNG, null));
                // The cache lookup uses the resolution's file format and the additional map name
                // for one branch, and PNG with no map name for the other; the window opens only
                // when the mapped file exists on disk.
                if (previewCacheItem != null && File.Exists(previewCacheItem.MapPath))
                {
                    previewWindow = new PreviewWindow(Image.FromFile(previewCacheItem.MapPath));
                    PreviewScreenScale();

                    //show the preview  win just if it is needed
                    previewWindow.Show();
                }
                else
                {
                    //if the preview don't exists, generate the preview file
                    var parent = GetPreviewParent(this);

                    // No generation starts when the control isn't inside a PreviewIconsUserControl
                    // or when that parent already has generators running; no window opens in that
                    // case.
                    if (parent != null && !parent.HasRunningGenerators)
                    {
                        previewWindow = new PreviewWindow(Resources.ic_loading);
                        PreviewScreenScale();

                        //show the preview  win just if it is needed
                        previewWindow.Show();
                        // The additional map name is read as the entity id: a null name gives 0,
                        // and a non-numeric one throws FormatException.
                        InitGeneratorManager(SourceFile, Repository, Convert.ToInt32(AditionalMapName));
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }

        void generatorManager_ProgressChanged(object sender, PreviewProgressEventArgs eventArgs)
        {
            // Progress can arrive after the pointer has left and the window was closed; it is
            // ignored then.
            if (previewWindow == null || previewWindow.IsDisposed) return;

            // Runs ChangeImage through the window's WithInvoke, because progress comes from the
            // generator rather than from a mouse event.
            this.previewWindow.WithInvoke(() => ChangeImage(eventArgs));
        }

        /// <summary>
        /// Set the new preview image.
        /// </summary>
        /// <param name="eventArgs">The new image for the item.</param>
        private void ChangeImage(PreviewProgressEventArgs eventArgs)
        {
            // The new image has a different size from the loading image, so the window is scaled
            // again right after.
            previewWindow.Image = Image.FromFile(eventArgs.PreviewFile);

            PreviewScreenScale();
        }

        /// <summary>
        /// Retrieve the preview for a control. 
        /// </summary>
        /// <param name="control">The control</param>
        /// <returns>A preview parent.</returns>
        private PreviewIconsUserControl GetPreviewParent(Control control)
        {
            // Walks up the parent chain one level per call and returns the first
            // PreviewIconsUserControl, or null at the top.
            if (control == null) return null;
            if (control.Parent == null) return null;

            if (control.Parent is PreviewIconsUserControl)
            {
                return control.Parent as PreviewIconsUserControl;
            }
            else
            {
                return GetPreviewParent(control.Parent);
            }
        }

        /// <summary>
        /// Represent the mouse leave event for the picture box.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        protected void PictureBox_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the picture cancels pending generation, so a later progress event does not
            // reopen a preview.
            if (generatorManager != null) generatorManager.CallCancelActions();

            if (previewWindow != null && !previewWindow.IsDisposed)
            {
                try
                {
                    // Any exception from Close is logged and not rethrown, so the leave still
                    // reaches OnMouseLeave below.
                    previewWindow.Close();
                    previewWindow = null;
                }
                catch (Exception exception)
                {
                    logger.LogExceptionTrace(exception);
                }
            }
            // Passes the leave on so the highlight logic can decide whether the whole control was
            // left.
            OnMouseLeave(e);
        }

        /// <summary>
        /// Represent the mouse move event for the picture box.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        protected void PictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (previewWindow == null || previewWindow.IsDisposed) return;

            var currentLocation = Cursor.Position;
            // The window normally sits up-left of the cursor. If it is taller than the cursor's Y
            // it is pinned to the screen top; if it is wider than the cursor's X it is pinned to
            // the left. For example, cursor (500, 100) with a 300×400 window gives (195, 0).
            if (previewWindow.Height > currentLocation.Y)
            {
                previewWindow.Location = new Point(currentLocation.X - MouseOffset - previewWindow.Width, 0);
            }
            else if (previewWindow.Width > currentLocation.X)
            {
                previewWindow.Location = new Point(0, currentLocation.Y - MouseOffset - previewWindow.Height);
            }
            else
            {
                previewWindow.Location = new Point(currentLocation.X - MouseOffset - previewWindow.Width, currentLocation.Y - MouseOffset - previewWindow.Height);
            }
        }

        /// <summary>
        /// Represent the click event for the picture title.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        protected void TitleLabel_Click(object sender, EventArgs e)
        {
            OnClick(e);
        }

        /// <summary>
        /// Represent the mouse enter event for the tite lable.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        private void titleLabel_MouseEnter(object sender, EventArgs e)
        {
            // Each enter builds a new hidden description window and a stopped 800 ms timer; the
            // hover handler starts the timer, and its tick shows the window.
            OnMouseEnter(e);
            titleWindow = new DescriptionWindow();
            titleWindow.Title = Title;
            titleWindow.SetDescription(DescriptionOnly, MetaTags);

            titleTimer = new Timer();
            titleTimer.Interval = 800;
            titleTimer.Enabled = false;
            titleTimer.Tick += titleTimer_Tick;
            titleTimerIsDisposed = false;
        }

        /// <summary>
        /// Represent the tick-tick event for the tite.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        private void titleTimer_Tick(object sender, EventArgs e)
        {
            // Shows the window once and stops the timer, so later ticks don't repeat.
            if (titleWindow != null && !titleWindow.IsDisposed)
            {
                titleWindow.Show();
            }

            if (titleTimer != null && !titleTimerIsDisposed)
            {
                titleTimer.Enabled = false;
                titleTimer.Stop();
            }
        }

        /// <summary>
        /// Represent the hover event for the title lable.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        private void titleLabel_MouseHover(object sender, EventArgs e)
        {
            // Does nothing when leave has already disposed the timer, or when it is already
            // running.
            if (titleTimer == null || titleTimerIsDisposed) return;

            if (!titleTimer.Enabled)
            {
                titleTimer.Enabled = true;
                titleTimer.Start();
            }
        }

        /// <summary>
        /// Represent the mouse leave event for the title label.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        private void titleLabel_MouseLeave(object sender, EventArgs e)
        {
            // Both the window and the timer are disposed on leave and rebuilt on the next enter;
            // the flag tells the hover and tick handlers that the timer is gone.
            if (titleWindow != null && !titleWindow.IsDisposed)
            {
                titleWindow.Dispose();
                titleWindow = null;
            }

            if (titleTimer != null && !titleTimerIsDisposed)
            {
                titleTimer.Stop();
                titleTimer.Enabled = false;
                titleTimer.Dispose();
                titleTimer = null;
                titleTimerIsDisposed = true;
            }
            OnMouseLeave(e);
        }

        /// <summary>
        /// Represent the mouse move event for the title label.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        private void titleLabel_MouseMove(object sender, MouseEventArgs e)
        {
            if (titleWindow == null || titleWindow.IsDisposed) return;

            var currentLocation = Cursor.Position;
            // The title window follows the cursor up-left with no screen-edge pinning, unlike the
            // preview window.
            titleWindow.Location = new Point(currentLocation.X - MouseOffset - titleWindow.Width, currentLocation.Y - MouseOffset - titleWindow.Height);
        }

        #region Events

        /// <summary>
        /// Represent the click event for the description label.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        protected void DescriptionLabel_Click(object sender, EventArgs e)
        {
            OnClick(e);
        }

        /// <summary>
        /// Represent the mouse enter event for the description label.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        protected void DescriptionLabel_MouseEnter(object sender, EventArgs e)
        {
            // Same delayed-window sequence as the title label, with its own window, timer and
            // disposed flag.
            OnMouseEnter(e);
            descriptionWindow = new DescriptionWindow();
            descriptionWindow.Title = Title;
            descriptionWindow.SetDescription(DescriptionOnly, MetaTags);

            descrTimer = new Timer();
            descrTimer.Interval = 800;
            descrTimer.Enabled = false;
            descrTimer.Tick += DescrTimer_Tick;
            descrTimerIsDisposed = false;
        }

        /// <summary>
        /// Represent the tick-tick event for the description.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        protected void DescrTimer_Tick(object sender, EventArgs e)
        {
            // Shows once and then stops the timer.
            if (descriptionWindow != null && !descriptionWindow.IsDisposed)
            {
                descriptionWindow.Show();
            }

            if (descrTimer != null && !descrTimerIsDisposed)
            {
                descrTimer.Enabled = false;
                descrTimer.Stop();
            }
        }

        /// <summary>
        /// Represent the hover event for the description label.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        protected void DescriptionLabel_MouseHover(object sender, EventArgs e)
        {
            // Skipped after leave has disposed the timer, or while it is already running.
            if (descrTimer == null || descrTimerIsDisposed) return;
            if (!descrTimer.Enabled)
            {
                descrTimer.Enabled = true;
                descrTimer.Start();
            }
        }

        /// <summary>
        /// Represent the mouse leave event for the description label.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        protected void DescriptionLabel_MouseLeave(object sender, EventArgs e)
        {
            // Disposes the window and timer so the next enter starts fresh.
            if (descriptionWindow != null && !descriptionWindow.IsDisposed)
            {
                descriptionWindow.Dispose();
                descriptionWindow = null;
            }

            if (descrTimer != null && !descrTimerIsDisposed)
            {
                descrTimer.Stop();
                descrTimer.Enabled = false;
                descrTimer.Dispose();
                descrTimer = null;
                descrTimerIsDisposed = true;
            }
            OnMouseLeave(e);
        }

        /// <summary>
        /// Represent the mouse move event for the description lable.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        protected void DescriptionLabel_MouseMove(object sender, MouseEventArgs e)
        {
            if (descriptionWindow == null || descriptionWindow.IsDisposed) return;
            var currentLocation = Cursor.Position;
            // Keeps the window's bottom-right corner MouseOffset pixels up-left of the cursor.
            descriptionWindow.Location = new Point(currentLocation.X - MouseOffset - descriptionWindow.Width, currentLocation.Y - MouseOffset - descriptionWindow.Height);
        }

        /// <summary>
        /// Event raised whenever user needs to load a location.
        /// </summary>
        public event LoadLocationHandler LoadLocation;

        /// <summary>
        /// Raised when the control requires the LoadLocation to be raised.
        /// </summary>
        /// <param name="eventArgs">The event args.</param>
        protected void OnLoadLocation(ParentEventArgs eventArgs)
        {
            // Raised only when handlers are attached.
            if (LoadLocation != null)
            {
                LoadLocation(this, eventArgs);
            }
        }
        #endregion

        private void buttonShowAll_Click(object sender, EventArgs e)
        {
            // API items point to their folder by id, with one file. Other items point to a
            // filesystem path: slides use the source file itself and other types its directory, so
            // "C:\docs\a.docx" gives "C:\docs".
            var parent = new Parent();
            if (IsApi)
            {
                parent.FolderId = FolderId;
                parent.Identifier = FileId;
                parent.FilesCount = 1;
            }
            else
            {
                string path = ShopperType == ShopperType.SlideShopper ? SourceFile : Path.GetDirectoryName(SourceFile);
                parent = new Parent()
                    {
                        FullPath = path,
                        Identifier = path.GetIdentifier(),
                        Label = string.Empty,
                        LastModifiedDate = path.GetLastModifiedDate(ShopperType)
                    };
            }

            // The repository travels with the location so the handler knows where the path
            // belongs.
            OnLoadLocation(new ParentEventArgs(parent, Repository));
        }

        private void buttonShowAll_MouseEnter(object sender, EventArgs e)
        {
            // Forwarded so that moving onto the button keeps the item highlighted.
            OnMouseEnter(e);
        }

        private void buttonShowAll_MouseLeave(object sender, EventArgs e)
        {
            OnMouseLeave(e);
        }

        private void labelPath_Click(object sender, EventArgs e)
        {
            OnClick(e);
        }

        private void labelPath_MouseEnter(object sender, EventArgs e)
        {
            OnMouseEnter(e);
        }

        private void labelPath_MouseLeave(object sender, EventArgs e)
        {
            OnMouseLeave(e);
        }

        /// <summary>
        /// Adjust the control size.
        /// </summary>
        private void SetControlSize(Size newSize)
        {
            // The width is always 315. The height is the picture height + 4 when the image is
            // shown (a 100 px picture gives 104), 72 for description-only items, and otherwise 8 +
            // 2 × the global scale factor.
            this.Width = ControlWidthValue;
            this.Height = showImage ? 4 + newSize.Height : ShowDescription ? 72 : 8 + 2 * Settings.Instance.ScaleFactor;
        }

        private void SetTitleSizeAndLocation(int controlWidth, int imageWidth)
        {
            // With the image shown, the title fills what remains after the image, the gaps and two
            // star-sized icon slots. A 64 px image, a 16 px star and a 6 px horizontal margin give
            // 315 − 64 − 6 − 2 − 10 − 6 − 32 = 195.
            titleLabel.Width = this.ShowImage ?
                controlWidth - imageWidth - DelimiterTitle - Delimiter - 5 * Delimiter - favoritePictureBox.Margin.Horizontal - 2 * favoritePictureBox.Width:
                controlWidth - DelimiterLabel - 5 * Delimiter - favoritePictureBox.Margin.Horizontal - 2 * favoritePictureBox.Width;

            // Resets the height only when it differs, avoiding an extra layout change.
            if (titleLabel.Height != TitleHeightValue)
            {
                titleLabel.Height = TitleHeightValue;
            }

            // To the right of the image: 6 + 4 + image width, which is 74 for a 64 px image;
            // without an image it starts at 4.
            int x = ShowImage ?
                DelimiterTitle + DelimiterLabel + imageWidth :
                DelimiterLabel;
            int y = DelimiterLabel;

            titleLabel.Location = new Point(x, y);
        }

        private void SetDescriptionSizeAndLocation(int controlHeight, bool showDescription, bool showImage)
        {
            if (showDescription)
            {
                // Measured before the height is set, because the text height decides the height
                // when no image is shown.
                var descriptionTextSize = descriptionLabel.MeasureText(true);

                descriptionLabel.Visible = true;
                // Wider than the title by the room kept for the two icons, so the description runs
                // under the star and check mark.
                descriptionLabel.Width = titleLabel.Width + favoritePictureBox.Margin.Horizontal + 2 * favoritePictureBox.Width;
                // Beside an image it fills the control below the title (height − 18 − 8 − 2);
                // without an image it fits the text + 2. Both are then capped at 40.
                descriptionLabel.Height = showImage ? controlHeight - titleLabel.Height - 2 * DelimiterLabel - Delimiter :
                    descriptionTextSize.Height + Delimiter;
                descriptionLabel.Height = descriptionLabel.Height > DescriptionHeightValue ? DescriptionHeightValue : descriptionLabel.Height;

                // Minimum height for an item with image and description: 18 + 40 + 8 + 2 = 68. A
                // shorter control grows to 68 and the description shrinks to its text height + 2,
                // still capped at 40.
                var descriptionLine = titleLabel.Height + DescriptionHeightValue + 2 * DelimiterLabel + Delimiter;
                if (showImage)
                {
                    if (controlHeight < descriptionLine)
                    {
                        this.Height = descriptionLine;
                        descriptionLabel.Height = DescriptionHeightValue > (descriptionTextSize.Height + Delimiter) ? (descriptionTextSize.Height + Delimiter) : DescriptionHeightValue;
                    }
                }
                else
                {
                    // Without an image the control wraps title and description: 18 + description
                    // height + 10.
                    this.Height = titleLabel.Height + descriptionLabel.Height + 2 * DelimiterLabel + Delimiter;
                }

                int x = titleLabel.Location.X;
                // Starts below the title: 18 + 4 + 2 = 24, aligned with the title's x.
                int y = titleLabel.Height + DelimiterLabel + Delimiter;

                descriptionLabel.Location = new Point(x, y);
            }
            else
            {
                descriptionLabel.Visible = false;
            }
        }

        private void SetPathSizeAndLocation(int controlHeight, PictureBox pictureBox, MyLabel labelDescription)
        {
            if (ShowPath)
            {
                buttonShowAll.Visible = true;
                labelPath.Visible = true;

                // The label is 24 px narrower than the control, leaving room for the folder button
                // on its left.
                labelPath.Width = this.Width - DelimiterLabel - 20;
                labelPath.Height = PathLabelHeightValue;

                int x = 4;
                int y = 2;
                // The path row goes under whichever of the picture and the description ends lower.
                // Its vertical position depends on the zoom-bar setting, then on whether the
                // preview is showing; in the plain list, ScaleValue stands in for the picture
                // height.
                if (Config.CurrentConfig<bool>(ShopperType, "ShowZoomBarControl"))
                {
                    y = labelDescription.Visible ? Math.Max(pictureBox.Location.Y + pictureBox.Height + Delimiter, labelDescription.Location.Y + labelDescription.Height + Delimiter) :
                    titleLabel.Location.Y + titleLabel.Height + Delimiter;
                }
                else
                {
                    if (ShopperType.IsPreviewShowing())
                    {
                        y = !string.IsNullOrEmpty(labelDescription.Text) ? Math.Max(pictureBox.Location.Y + pictureBox.Height + Delimiter, labelDescription.Location.Y + labelDescription.Height + Delimiter) :
                        this.pictureBox.Location.Y + this.pictureBox.Height + DelimiterLabel;
                    }
                    else
                    {
                        y = ShowDescription ? 
                            (string.IsNullOrEmpty(labelDescription.Text) ? this.pictureBox.Location.Y + ScaleValue + DelimiterLabel + Delimiter : // && description empty
                            labelDescription.Location.Y + labelDescription.Height + Delimiter) : // show description and description not empty
                            this.pictureBox.Location.Y + ScaleValue + 4 + 2; 
                    }
                }

                labelPath.Location = new Point(x + 20, y);

                // Grows the control if the path row ends below it; a row at y 70 needs 70 + 14 + 2
                // = 86.
                var pathLine = y + labelPath.Height + Delimiter;
                if (controlHeight < pathLine)
                {
                    this.Height = pathLine;
                }
                // The button sits one pixel above the label's line, at the left edge the label
                // leaves free.
                buttonShowAll.Location = new Point(x, y - 1);
            }
            else
            {
                labelPath.Visible = false;
                buttonShowAll.Visible = false;
            }
        }

        private void SetImageSize(bool showImage)
        {
            if (showImage)
            {
                try
                {
                    pictureBox.Visible = true;
                    // Custom ratios take the height from CustomSize; other ratios use the actual
                    // image size, or 0 when there is no image. The width is always ScaleValue.
                    int x2 = AspectRatio == AspectRatio.Custom ? 
                        ImageResolutionExtension.HeightRate(AspectRatio, Orientation, ScaleValue, CustomSize) :
                        pictureBox.Image == null ? 0 : ImageResolutionExtension.HeightRate(AspectRatio, Orientation, ScaleValue, pictureBox.Image.Size);
                    pictureBox.Width = ScaleValue;

                    pictureBox.Height = x2;
                    pictureBox.Location = new Point(2, 2);
                    pictureBox.BorderStyle = BorderStyle.FixedSingle;
                    pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
                }
                catch (Exception exception)
                {
                    // On failure the error is logged and the picture keeps whatever size it had.
                    logger.LogExceptionTrace(exception);
                }
            }
            else
            {
                pictureBox.Visible = false;
            }
        }

        public void ShowIcon(int scaleValue)
        {
            // Assigning Image triggers ChangeSize, and ScaleValue reruns it only when the value
            // changes; the lines after then force a square, zoomed icon.
            Image = Selected ? Resources.ic_ps_white : Resources.ic_ps;
            ScaleValue = scaleValue;
            pictureBox.Height = pictureBox.Width;
            pictureBox.BorderStyle = BorderStyle.None;
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;

            if (!ShopperType.IsPreviewShowing())
            {
                // Moves the icon 1 px right and to y = 4, as the list-mode branch of ChangeSize
                // does.
                pictureBox.WithInvoke(() => pictureBox.Location = new Point(pictureBox.Location.X + 1, 4));

                // A non-empty description gives 10 + title + 4 + description (10 + 18 + 4 + 40 =
                // 72); otherwise 10 + icon height. A shown path adds 14 + 2.
                var x = 10 + (ShowDescription ? (string.IsNullOrEmpty(descriptionLabel.Text) ? pictureBox.Height : titleLabel.Height + DelimiterLabel + descriptionLabel.Height) : pictureBox.Height);
                Height = ShowPath ? x + labelPath.Height + Delimiter : x;
            }
        }

        private void ChangeSize()
        {
            // An image needs ScaleValue above 2. With the zoom bar the description shows from 2
            // up; without it, it shows only in preview or detail view.
            ShowImage = ScaleValue > 2;
            ShowDescription = Config.CurrentConfig<bool>(ShopperType, "ShowZoomBarControl") ? (ScaleValue >= 2) : (this.ShopperType.IsPreviewShowing() || this.ShopperType.IsDetailShowing());

            //Adjust image.
            SetImageSize(ShowImage);

            //Adjust control.
            SetControlSize(pictureBox.Size);

            //Adjust title
            SetTitleSizeAndLocation(this.Width, pictureBox.Width);

            //Adjust description
            SetDescriptionSizeAndLocation(this.Height, ShowDescription, ShowImage);

            //Adjust path.
            SetPathSizeAndLocation(this.Height, pictureBox, descriptionLabel);

            // In the plain list without preview or zoom bar, the picture becomes a square zoomed
            // icon and this height replaces the one set by the steps above.
            if (!ShopperType.IsPreviewShowing() && !Config.CurrentConfig<bool>(ShopperType, "ShowZoomBarControl"))
            {
                pictureBox.Height = pictureBox.Width;
                pictureBox.BorderStyle = BorderStyle.None;
                pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                pictureBox.Location = new Point(pictureBox.Location.X + 1, 4);

                var x = 10 + (ShowDescription ? (string.IsNullOrEmpty(descriptionLabel.Text) ? pictureBox.Height : titleLabel.Height + DelimiterLabel + descriptionLabel.Height) : pictureBox.Height);
                Height = ShowPath ? x + labelPath.Height + Delimiter : x;
            }
        }

        /// <summary>
        /// Display the control state.
        /// </summary>
        private void Selectable()
        {
            // An unselected item falls back to the highlight state, so a hovered item keeps its
            // hover color after deselection.
            if (Selected)
            {
                BackColor = UserSettings.Instance.ThemeColor;
            }
            else
            {
                Highlight();
            }

            // The star image depends on Selected, so it is refreshed with every selection change.
            Favorite();

            checkPictureBox.Visible = Selected;
            // Selected items use black, dim gray and gray text on light themes and white on dark
            // themes; unselected items keep the defaults.
            titleLabel.ForeColor = Selected ? UserSettings.Instance.IsThemeLight ? Color.Black : Color.White : Color.Black;
            descriptionLabel.ForeColor = Selected ? UserSettings.Instance.IsThemeLight ? Color.DimGray : Color.White : Color.DimGray;
            buttonShowAll.BackgroundImage = Selected ? Resources.ic_folder_white : Resources.ic_folder_blue;
            labelPath.ForeColor = Selected ? UserSettings.Instance.IsThemeLight ? Color.Gray : Color.White : Color.Gray;

            if (!ShopperType.IsPreviewShowing() && !Config.CurrentConfig<bool>(ShopperType, "ShowZoomBarControl"))
            {
                using (pictureBox.Image)
                {
                    // In the plain list the icon switches to the white variant when selected, and
                    // the using statement disposes the icon it replaces.
                    pictureBox.Image = Selected ? Resources.ic_ps_white : Resources.ic_ps;
                }
            }
        }

        /// <summary>
        /// Display the control highlight.
        /// </summary>
        private void Highlight()
        {
            // Only the background changes; a selected item loses its theme color here unless
            // Selectable runs afterward.
            BackColor = Highlighted ? UserSettings.Instance.HighLightColor : Color.Empty;
        }

        /// <summary>
        /// Display the control favorite.
        /// </summary>
        private void Favorite()
        {
            // Favorite and selected shows a white filled star, favorite alone a blue one, and not
            // favorite the empty star whatever the selection.
            favoritePictureBox.WithInvoke(() => favoritePictureBox.Image = favorited ? Selected ? Resources.star_fav_white : Resources.star_fav_blue : Resources.star_fav_white_empty);
        }

        /// <summary>
        /// Updates the current selected item and gives the focus to the control.
        /// </summary>
        private void SelectAndFocus()
        {
            // Toggles rather than sets the selection, then gives focus to the parent if it doesn't
            // already have it.
            this.Selected = !this.Selected;

            if (Parent != null)
            {
                if (!Parent.Focused)
                {
                    Parent.Focus();
                }
            }
        }

        /// <summary>
        /// Scale the image preview window according to the parameters.
        /// </summary>
        private void PreviewScreenScale()
        {
            // The office application and shopper type choose between the two non-null actions, one
            // scaling for documents and the other for images.
            AppropriateAction.ApplyAppropriateAction(Settings.Instance.OfficeApplication, ShopperType, null, () => ScaleDocumentPreview(), () => ScaleImagePreview(), null, null);
        }

        /// <summary>
        /// Scale the document image preview window according to the parameters.
        /// </summary>
        private void ScaleDocumentPreview()
        {
            // Previews larger than half the window in either dimension are shrunk; smaller ones
            // keep their docked natural size.
            var imageSize = previewWindow.ImageSize;
            var screenScaleFactor = DocumentConstants.WordScreenScaleFactor;

            if (imageSize.Width > Settings.Instance.WindowWidth / 2 || imageSize.Height > Settings.Instance.WindowHeight / 2)
            {
                previewWindow.ImageContainer.Dock = DockStyle.None;
                previewWindow.ImageContainer.SizeMode = PictureBoxSizeMode.Zoom;

                // Raises the divisor in exact 0.1 decimal steps until both dimensions fit half the
                // window. From a divisor of 1.0 in a 1000×800 window, a 1200×900 image stops at
                // 2.4 (500×375), because 2.3 still gives 521 px.
                while (((decimal) imageSize.Width / screenScaleFactor) > (Settings.Instance.WindowWidth / 2) ||
                    ((decimal) imageSize.Height / screenScaleFactor) > (Settings.Instance.WindowHeight / 2))
                {
                    screenScaleFactor += 0.1M;
                }

                // Window and image container get the same scaled size, so the zoomed image fills
                // the window.
                previewWindow.Width = (int) ((decimal) imageSize.Width / screenScaleFactor);
                previewWindow.ImageContainer.Width = (int) ((decimal) imageSize.Width / screenScaleFactor);
                previewWindow.Height = (int) ((decimal) imageSize.Height / screenScaleFactor);
                previewWindow.ImageContainer.Height = (int) ((decimal) imageSize.Height / screenScaleFactor);
            }
        }

        /// <summary>
        /// Scale the image image preview window according to the parameters.
        /// </summary>
        private void ScaleImagePreview()
        {
            // Same fitting as the document preview, starting from the image divisor.
            var imageSize = previewWindow.ImageSize;
            var screenScaleFactor = DocumentConstants.ImageScreenScaleFactor;

            if (imageSize.Width > Settings.Instance.WindowWidth / 2 || imageSize.Height > Settings.Instance.WindowHeight / 2)
            {
                previewWindow.ImageContainer.Dock = DockStyle.None;
                previewWindow.ImageContainer.SizeMode = PictureBoxSizeMode.Zoom;

                while (((decimal) imageSize.Width / screenScaleFactor) > (Settings.Instance.WindowWidth / 2) ||
                    ((decimal) imageSize.Height / screenScaleFactor) > (Settings.Instance.WindowHeight / 2))
                {
                    // Each step adds 0.1; the loop ends once both scaled dimensions are within
                    // half the window.
                    screenScaleFactor += 0.1M;
                }

                previewWindow.Width = (int) ((decimal) imageSize.Width / screenScaleFactor);
                previewWindow.ImageContainer.Width = (int) ((decimal) imageSize.Width / screenScaleFactor);
                previewWindow.Height = (int) ((decimal) imageSize.Height / screenScaleFactor);
                previewWindow.ImageContainer.Height = (int) ((decimal) imageSize.Height / screenScaleFactor);
            }
        }

        #region Events

        /// <summary>
        /// Event raised whenever user double click on an control elements.
        /// </summary>
        public event ItemDoubleClickHandler ItemDoubleClick;

        /// <summary>
        /// Raised when the control requires the ItemDoubleClick to be raised.
        /// </summary>
        /// <param name="eventArgs">The event args.</param>
        protected void OnItemDoubleClick(EventArgs eventArgs)
        {
            // Raised only when handlers are attached.
            if (ItemDoubleClick != null)
            {
                ItemDoubleClick(this, eventArgs);
            }
        }

        /// <summary>
        /// Represent the double click event for the item control.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        private void ItemControl_DoubleClick(object sender, EventArgs e)
        {
            // Every child's double click and the control's own go through PerformDoubleClick, so
            // ItemDoubleClick fires the same way wherever the user double-clicks.
            PerformDoubleClick(e);
        }

        /// <summary>
        /// Represent the double click event for the description label.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        private void descriptionLabel_DoubleClick(object sender, EventArgs e)
        {
            PerformDoubleClick(e);
        }

        /// <summary>
        /// Represent the double click event for the pixture box.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        private void pictureBox_DoubleClick(object sender, EventArgs e)
        {
            PerformDoubleClick(e);
        }

        /// <summary>
        /// Represent the double click event for the title label.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        private void titleLabel_DoubleClick(object sender, EventArgs e)
        {
            PerformDoubleClick(e);
        }

        /// <summary>
        /// Represent the double click event for the label path.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        private void labelPath_DoubleClick(object sender, EventArgs e)
        {
            PerformDoubleClick(e);
        }

        /// <summary>
        /// Represent the double click event for the check box.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        private void checkPictureBox_DoubleClick(object sender, EventArgs e)
        {
            PerformDoubleClick(e);
        }
        #endregion

        private void PerformDoubleClick(EventArgs eventArgs)
        {
            OnItemDoubleClick(eventArgs);
        }

        /// <summary>
        /// Represent the mouse click event for the check box.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        private void checkPictureBox_Click(object sender, EventArgs e)
        {
            OnClick(e);
        }

        /// <summary>
        /// Represent the mouse enter event for the check box.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        private void checkPictureBox_MouseEnter(object sender, EventArgs e)
        {
            OnMouseEnter(e);
        }

        /// <summary>
        /// Represent the mouse leave event for the check box.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        private void checkPictureBox_MouseLeave(object sender, EventArgs e)
        {
            OnMouseLeave(e);
        }

        /// <summary>
        /// Represent the click event for the favorite check box.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        private void favoritePictureBox_Click(object sender, EventArgs e)
        {
            // Toggling through the property repaints the star first; the event arguments carry the
            // new state and the favorite data built for the current shopper type.
            Favorited = !Favorited;
            FavoriteEventArgs args = new FavoriteEventArgs() { IsFavorite = Favorited, };
            args.Data = AppropriateAction.ApplyActionForResult<BaseData>(ShopperType, () => this.CreateSlideFavorite(), () => this.CreateDocumentFavorite(), () => this.CreateImageFavorite());
            OnFavoriteChanged(args);
        }

        /// <summary>
        /// Represent the mouse enter event for the favorite check box.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        private void favoritePictureBox_MouseEnter(object sender, EventArgs e)
        {
            OnMouseEnter(e);
        }

        /// <summary>
        /// Represent the mouse leave event for the favorite check box.
        /// </summary>
        /// <param name="sender">The object that fire the event.</param>
        /// <param name="e">The event parameters.</param>
        private void favoritePictureBox_MouseLeave(object sender, EventArgs e)
        {
            OnMouseLeave(e);
        }

        /// <summary>
        /// Dispose all properly controls.
        /// </summary>
        /// <param name="disposing">Indicates if everything need to be properly disposed:true or false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the thumbnail image and the designer components before the base
                // dispose.
                if (pictureBox.Image != null)
                {
                    pictureBox.Image.Dispose();
                    pictureBox.Image = null;
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Child controls created in InitializeComponent; the layout methods move and resize them
        /// on each ChangeSize.
        /// </summary>
        private PictureBox pictureBox;
        private MyLabel titleLabel;
        private MyLabel descriptionLabel;
        public Button buttonShowAll;
        public Label labelPath;
        private PictureBox checkPictureBox;
        private PictureBox favoritePictureBox;

        /// <summary>
        /// The class logger.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Initialize component
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ItemControl));
            labelPath = new System.Windows.Forms.Label();
            checkPictureBox = new System.Windows.Forms.PictureBox();
            buttonShowAll = new System.Windows.Forms.Button();
            pictureBox = new System.Windows.Forms.PictureBox();
            favoritePictureBox = new System.Windows.Forms.PictureBox();
            descriptionLabel = new MyLabel();
            titleLabel = new MyLabel();
            ((System.ComponentModel.ISupportInitialize)(checkPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(favoritePictureBox)).BeginInit();
            SuspendLayout();
            // 
            // labelPath
            // 
            labelPath.AutoSize = true;
            labelPath.ForeColor = System.Drawing.Color.Gray;
            labelPath.Location = new System.Drawing.Point(30, 81);
            labelPath.Name = "labelPath";
            labelPath.Size = new System.Drawing.Size(22, 13);
            labelPath.TabIndex = 3;
            labelPath.Text = "C:\\";
            labelPath.Click += new System.EventHandler(labelPath_Click);
            labelPath.DoubleClick += new System.EventHandler(labelPath_DoubleClick);
            labelPath.MouseEnter += new System.EventHandler(labelPath_MouseEnter);
            labelPath.MouseLeave += new System.EventHandler(labelPath_MouseLeave);
            // 
            // checkPictureBox
            // 
            checkPictureBox.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            checkPictureBox.BackColor = System.Drawing.Color.Transparent;
            checkPictureBox.Image = global::BRINENOR.EngineComponents.ObjectShopper.Properties.Resources.checkmark_white;
            checkPictureBox.Location = new System.Drawing.Point(257, 5);
            checkPictureBox.Name = "checkPictureBox";
            checkPictureBox.Size = new System.Drawing.Size(16, 16);
            checkPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            checkPictureBox.TabIndex = 5;
            checkPictureBox.TabStop = false;
            checkPictureBox.Visible = false;
            checkPictureBox.Click += new System.EventHandler(checkPictureBox_Click);
            checkPictureBox.DoubleClick += new System.EventHandler(this.checkPictureBox_DoubleClick);
            checkPictureBox.MouseEnter += new System.EventHandler(checkPictureBox_MouseEnter);
            checkPictureBox.MouseLeave += new System.EventHandler(checkPictureBox_MouseLeave);
            // 
            // buttonShowAll
            // 
            buttonShowAll.BackgroundImage = global::BRINENOR.EngineComponents.ObjectShopper.Properties.Resources.ic_folder_blue;
            buttonShowAll.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            buttonShowAll.FlatAppearance.BorderColor = System.Drawing.Color.White;
            buttonShowAll.FlatAppearance.BorderSize = 0;
            buttonShowAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonShowAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            buttonShowAll.Location = new System.Drawing.Point(10, 80);
            buttonShowAll.Name = "buttonShowAll";
            buttonShowAll.Size = new System.Drawing.Size(18, 16);
            buttonShowAll.TabIndex = 4;
            buttonShowAll.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            buttonShowAll.UseVisualStyleBackColor = false;
            buttonShowAll.Click += new System.EventHandler(this.buttonShowAll_Click);
            buttonShowAll.MouseEnter += new System.EventHandler(buttonShowAll_MouseEnter);
            buttonShowAll.MouseLeave += new System.EventHandler(buttonShowAll_MouseLeave);
            // 
            // pictureBox
            // 
            pictureBox.BackColor = System.Drawing.Color.White;
            pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pictureBox.Location = new System.Drawing.Point(2, 2);
            pictureBox.Name = "pictureBox";
            pictureBox.Size = new System.Drawing.Size(64, 64);
            pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pictureBox.TabIndex = 0;
            pictureBox.TabStop = false;
            pictureBox.Visible = false;
            pictureBox.Click += new System.EventHandler(this.PictureBox_Click);
            pictureBox.DoubleClick += new System.EventHandler(this.pictureBox_DoubleClick);
            pictureBox.MouseEnter += new System.EventHandler(this.PictureBox_MouseEnter);
            pictureBox.MouseLeave += new System.EventHandler(this.PictureBox_MouseLeave);
            pictureBox.MouseHover += new System.EventHandler(this.PictureBox_MouseHover);
            pictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseMove);
            // 
            // favoritePictureBox
            // 
            favoritePictureBox.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            favoritePictureBox.BackColor = System.Drawing.Color.Transparent;
            favoritePictureBox.Image = global::BRINENOR.EngineComponents.ObjectShopper.Properties.Resources.star_fav_white_empty;
            favoritePictureBox.Location = new System.Drawing.Point(279, 5);
            favoritePictureBox.Name = "favoritePictureBox";
            favoritePictureBox.Size = new System.Drawing.Size(16, 16);
            favoritePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            favoritePictureBox.TabIndex = 6;
            favoritePictureBox.TabStop = false;
            favoritePictureBox.Click += new System.EventHandler(favoritePictureBox_Click);
            favoritePictureBox.MouseEnter += new System.EventHandler(favoritePictureBox_MouseEnter);
            favoritePictureBox.MouseLeave += new System.EventHandler(favoritePictureBox_MouseLeave);
            // 
            // descriptionLabel
            // 
            descriptionLabel.AutoEllipsis = true;
            descriptionLabel.MayContainTags = true;
            descriptionLabel.ForeColor = System.Drawing.Color.DimGray;
            descriptionLabel.AutoSize = true;
            descriptionLabel.Location = new System.Drawing.Point(68, 24);
            descriptionLabel.Name = "descriptionLabel";
            descriptionLabel.Size = new System.Drawing.Size(230, 40);
            descriptionLabel.TabIndex = 2;
            descriptionLabel.Text = resources.GetString("descriptionLabel.Text");
            descriptionLabel.Visible = false;
            descriptionLabel.Click += new System.EventHandler(this.DescriptionLabel_Click);
            descriptionLabel.DoubleClick += new System.EventHandler(this.descriptionLabel_DoubleClick);
            descriptionLabel.MouseEnter += new System.EventHandler(this.DescriptionLabel_MouseEnter);
            descriptionLabel.MouseLeave += new System.EventHandler(this.DescriptionLabel_MouseLeave);
            descriptionLabel.MouseHover += new System.EventHandler(this.DescriptionLabel_MouseHover);
            descriptionLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DescriptionLabel_MouseMove);
            // 
            // titleLabel
            //
            titleLabel.AutoEllipsis = true;
            titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            titleLabel.ForeColor = System.Drawing.Color.Black;
            titleLabel.Location = new System.Drawing.Point(68, 4);
            titleLabel.Name = "titleLabel";
            titleLabel.Size = new System.Drawing.Size(183, 18);
            titleLabel.TabIndex = 1;
            titleLabel.Text = "Title";
            titleLabel.Click += new System.EventHandler(TitleLabel_Click);
            titleLabel.DoubleClick += new System.EventHandler(titleLabel_DoubleClick);
            titleLabel.MouseEnter += new System.EventHandler(titleLabel_MouseEnter);
            titleLabel.MouseLeave += new System.EventHandler(titleLabel_MouseLeave);
            titleLabel.MouseHover += new System.EventHandler(titleLabel_MouseHover);
            titleLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.titleLabel_MouseMove);
            // 
            // ItemControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            Controls.Add(favoritePictureBox);
            Controls.Add(checkPictureBox);
            Controls.Add(buttonShowAll);
            Controls.Add(labelPath);
            Controls.Add(descriptionLabel);
            Controls.Add(titleLabel);
            Controls.Add(pictureBox);
            Margin = new System.Windows.Forms.Padding(0);
            Name = "ItemControl";
            Padding = new System.Windows.Forms.Padding(2);
            Size = new System.Drawing.Size(300, 100);
            DoubleClick += new System.EventHandler(this.ItemControl_DoubleClick);
            ((System.ComponentModel.ISupportInitialize)(checkPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(favoritePictureBox)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region Fields

        /// <summary>
        /// One static key per private event, shared by all instances, for storing handlers in the
        /// Events list.
        /// </summary>
        private static readonly object EventContainerEnter = new object();
        private static readonly object EventContainerLeave = new object();

        #endregion
    }
}
