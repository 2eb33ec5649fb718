namespace BRINENOR.EngineComponents.UserInterface.Dialogs {
    using System.Windows.Forms;
    using BRINENOR.EngineComponents.Configurations.Application.Languages;
    using BRINENOR.EngineComponents.Configurations.Enums;

    /// <summary>
    /// Represents the class wich contains the notification message personalization.
    /// </summary>
    public partial class LoadingNotification : Form {
        /// <summary>
        /// Initialize the new image for the label with.
        /// </summary>
        /// <param name="shopperType">The current shopper type</param>
        public LoadingNotification (ShopperType shopperType) {
            // InitializeComponent must run first so that messageLabel exists before its text is
            // set.
            this.InitializeComponent();

            // Replaces the designer's "Please wait" text with the string for the given shopper
            // type.
            this.messageLabel.Text = Language.CurrentLanguage(shopperType, "CMUserInterface_PleaseWait");
        }

        ///<summary>
        /// Clean up any resources being used.
        ///</summary>
        ///<param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {            
            if (disposing) {
                // components is never created in InitializeComponent, so the picture box image has
                // to be disposed here by hand. Nulling it keeps the control from holding a
                // disposed image.
                if (this.loaderPictureBox.Image != null) {
                    this.loaderPictureBox.Image.Dispose();
                    this.loaderPictureBox.Image = null;
                }

                if (this.components != null) {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
