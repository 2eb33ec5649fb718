/*
 * Shows a borderless notification, 30 pixels high, whose label holds the localized master-content
 * text for the given shopper type; the caller must place it, since the form uses a manual start
 * position.
 */
namespace BRINENOR.EngineComponents.UserInterface.Dialogs {
    using System.Windows.Forms;
    using BRINENOR.EngineComponents.Configurations.Application.Languages;
    using BRINENOR.EngineComponents.Configurations.Enums;

    /// <summary>
    /// Represents the class wich contains the notification message personalization.
    /// </summary>
    public partial class PowerAdminNotification : Form {
        public PowerAdminNotification (ShopperType shopperType) {
            this.InitializeComponent();

            this.messageLabel.Text = Language.CurrentLanguage(shopperType, "CMContextMenu_MetaMasterContent");
        }
    }
}
