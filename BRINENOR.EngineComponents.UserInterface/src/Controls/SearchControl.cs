using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.UserInterface.Delegates;

namespace BRINENOR.EngineComponents.UserInterface.Controls
{
    /// <summary>
    ///     Search box to use in a PIM form.
    /// </summary>
    public partial class SearchControl : UserControl
    {
        private bool isSearching;
        #region locals and members
        /// <summary>
        /// Both strings are resolved once, when the control is constructed.
        /// </summary>
        private string errorMessage =
                    Language.CurrentLanguage(Configurations.Enums.ShopperType.Manager, "CMErrorSearchConditions");
        private string errorMessageTitle =
                    Language.CurrentLanguage(Configurations.Enums.ShopperType.Manager, "CMDialogs_Warning");

        #endregion

        /// <summary>
        ///     Initializes a new instance of the <see cref="SearchControl" /> class.
        /// </summary>
        public SearchControl()
        {
            InitializeComponent();
            cancelPicture.Visible = false;

            // The localized hint is looked up only at run time. In the designer searchHint stays
            // null.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                searchHint = Language.CurrentLanguage(Configurations.Enums.ShopperType.Manager, "CMUserInterface_SearchHint");
            }
            searchTextBox.Text = searchHint;
            searchTextBox.Font = new Font(searchTextBox.Font, FontStyle.Italic);
            searchTextBox.ForeColor = Color.Silver;
        }

        #region events
        /// <summary>
        ///     Occurs when [cancel search].
        /// </summary>
        public event CancelSearchHandler CancelSearch;
        /// <summary>
        ///     Occurs when [start search].
        /// </summary>
        public event StartSearchHandler StartSearch;

        #endregion

        #region properties
        /// <summary>
        ///     Gets or sets a value indicating whether this instance is searching.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is searching; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        ///     Control to indicate when search is being done, if <c>true</c>, the hourglass icon will be shown next to the textbox.
        /// </remarks>
        [Browsable(false)]
        public bool IsSearching
        {
            get
            {
                return isSearching;
            }
            set
            {
                isSearching = value;
                // Ending a search discards the typed text and shows the hint again. Focus is
                // requested on the icon, not on the text box.
                if (!value)
                {
                    ChangeSearchMode();
                    if (!searchPicture.Focused)
                    {
                        searchPicture.Focus();
                    }
                }
                searchPicture.Image = value ? Properties.Resources.ic_hourglass : Properties.Resources.search;
            }
        }

        /// <summary>
        ///     Changes the search mode.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="isHint">if set to <c>true</c> [is hint].</param>
        private void ChangeSearchMode(string text = null, bool isHint = true, bool fromUC = false)
        {
            // In hint mode the text argument is ignored. Edit mode leaves the cancel icon's
            // visibility to TextChanged.
            if (isHint)
            {
                searchTextBox.Text = searchHint;
                searchTextBox.Font = new Font(searchTextBox.Font, FontStyle.Italic);
                searchTextBox.ForeColor = Color.Silver;
                cancelPicture.Visible = false;
            }
            else
            {
                if (fromUC)
                {
                    searchTextBox.Focus();
                }
                searchTextBox.Text = text;
                searchTextBox.Font = new Font(searchTextBox.Font, FontStyle.Regular);
                searchTextBox.ForeColor = Color.Black;
            }
        }


        /// <summary>
        ///     Gets or sets the search hint.
        /// </summary>
        /// <value>
        ///     The search hint.
        /// </value>
        /// <remarks>
        ///     Text next to the search icon, leave blank to show nothing.
        /// </remarks>
        private string searchHint;
        /// <summary>
        ///     Gets or sets the search text.
        /// </summary>
        /// <value>
        ///     The search text.
        /// </value>
        /// <remarks>
        ///     Set the text of the search here. Or, get the text in <see cref="StartSearch" /> callback.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string SearchText
        {
            get
            {
                // The hint is the box's real text, so here it reads as empty. Typed text equal to
                // the hint also reads as empty.
                if (searchTextBox.Text.Equals(searchHint))
                {
                    return string.Empty;
                }
                return searchTextBox.Text;
            }
            set
            {
                // Null, blank or hint-equal values switch to hint mode instead of being shown.
                if (string.IsNullOrEmpty(value) || string.IsNullOrWhiteSpace(value) || value.Equals(searchHint))
                {
                    ChangeSearchMode();
                }
                else
                {
                    ChangeSearchMode(value, false);
                }
            }
        }
        #endregion

        /// <summary>
        ///     Called when [cancel search].
        /// </summary>
        /// <param name="eventArgs">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected void OnCancelSearch(EventArgs eventArgs)
        {
            // With no handler attached, cancelling only resets the box.
            if (CancelSearch != null)
            {
                CancelSearch(this, eventArgs);
            }
        }

        /// <summary>
        ///     Called when [start search].
        /// </summary>
        /// <param name="eventArgs">The <see cref="Delegates.SearchEventArgs" /> instance containing the event data.</param>
        protected void OnStartSearch(SearchEventArgs eventArgs)
        {
            if (StartSearch != null)
            {
                StartSearch(this, eventArgs);
            }
        }

        private void searchTextBox_Enter(object sender, EventArgs e)
        {
            // When the box gets focus, SearchText turns the hint into empty edit text, and real
            // text is kept as is.
            ChangeSearchMode(SearchText, false);
        }

        private void searchTextBox_Leave(object sender, EventArgs e)
        {
            // Only an exactly empty text brings the hint back. Whitespace-only text stays in edit
            // mode.
            ChangeSearchMode(SearchText, SearchText.Equals(string.Empty));
        }

        private void cancelPicture_Click(object sender, EventArgs e)
        {
            // The box is reset to the hint before CancelSearch is raised, so handlers reading
            // SearchText get an empty string.
            ChangeSearchMode();
            if (!searchPicture.Focused)
            {
                searchPicture.Focus();
            }
            OnCancelSearch(EventArgs.Empty);
        }

        private void searchTextBox_TextChanged(object sender, EventArgs e)
        {
            // This also runs when the hint is written into the box, which hides the cancel icon
            // again.
            if (!string.IsNullOrEmpty(searchTextBox.Text) && !string.IsNullOrWhiteSpace(searchTextBox.Text) &&
                !searchTextBox.Text.Equals(searchHint))
            {
                cancelPicture.Visible = true;
            }
            else
            {
                cancelPicture.Visible = false;
            }
        }

        private void searchTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // At least two characters must remain after trimming. " a " trims to "a" and shows
                // the warning, while "ab" starts a search. Handlers receive the trimmed text.
                if (searchTextBox.Text.Trim().Length > 1)
                {
                    SearchEventArgs searchEventArgs = new SearchEventArgs
                    {
                        SearchText = searchTextBox.Text.Trim()
                    };
                    OnStartSearch(searchEventArgs);
                }
                else
                {
                    MessageBox.Show(errorMessage, errorMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }
    }
}
