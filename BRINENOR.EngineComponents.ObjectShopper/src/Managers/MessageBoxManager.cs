/*
 * Shows WinForms message boxes whose captions and button texts come from the CM language entries.
 * Each method first assigns button labels on MessageBoxManager, then calls Register, shows the box
 * and calls Unregister. The confirmation methods turn the DialogResult into a bool, or a nullable
 * bool for three-way choices. The labels are static, so a label assigned by one call is still set
 * when the next call runs.
 */
using BRINENOR.EngineComponents.Common.Messages;
using System.Windows.Forms;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.EngineComponents.ObjectShopper.Managers
{
    public static class ExceptionManager
    {
        /// <summary>
        /// Only the OK label is assigned, since this box has no other button.
        /// </summary>
        public static void ShowInformation(string message)
        {
            MessageBoxManager.OK = Language.CurrentLanguage(ShopperType.CM, "CMDialogs_OkButton");
            MessageBoxManager.Register();
            MessageBox.Show(message, Language.CurrentLanguage(ShopperType.CM, "CMDialogs_Information"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            MessageBoxManager.Unregister();
        }

        public static void ShowError(string message)
        {
            MessageBoxManager.OK = Language.CurrentLanguage(ShopperType.CM, "CMDialogs_OkButton");
            MessageBoxManager.Register();
            MessageBox.Show(message, Language.CurrentLanguage(ShopperType.CM, "CMDialogs_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            MessageBoxManager.Unregister();
        }

        public static void ShowWarning(string message)
        {
            MessageBoxManager.OK = Language.CurrentLanguage(ShopperType.CM, "CMDialogs_OkButton");
            MessageBoxManager.Register();
            MessageBox.Show(message, Language.CurrentLanguage(ShopperType.CM, "CMDialogs_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            MessageBoxManager.Unregister();
        }

        /// <summary>
        /// Returns true only for Yes; any other result gives false.
        /// </summary>
        public static bool ShowYesNoConfirmationDialog(string message)
        {
            MessageBoxManager.Yes = Language.CurrentLanguage(ShopperType.CM, "CMDialogs_YesButton");
            MessageBoxManager.No = Language.CurrentLanguage(ShopperType.CM, "CMDialogs_NoButton");
            
            MessageBoxManager.Register();
            var result = MessageBox.Show(message, Language.CurrentLanguage(ShopperType.CM, "CMDialogs_Confirm"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            MessageBoxManager.Unregister();

            return result == DialogResult.Yes;
        }

        /// <summary>
        /// Returns true only for OK, so Cancel, Escape or closing the box all give false.
        /// </summary>
        public static bool ShowOkCancelConfirmationDialog(string message)
        {
            MessageBoxManager.OK = Language.CurrentLanguage(ShopperType.CM, "CMDialogs_OkButton");
            MessageBoxManager.Cancel = Language.CurrentLanguage(ShopperType.CM, "CMDialogs_CancelButton");
            MessageBoxManager.Register();
            var result = MessageBox.Show(message, Language.CurrentLanguage(ShopperType.CM, "CMDialogs_Confirm"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            MessageBoxManager.Unregister();

            return result == DialogResult.OK;
        }

        /// <summary>
        /// Without options, the Yes, No and Cancel labels are not reassigned and keep whatever an
        /// earlier call left; for example, Yes and No from ShowYesNoConfirmationDialog, and Cancel
        /// from ShowOkCancelConfirmationDialog.
        /// </summary>
        public static bool? ShowTwoOptionsConfirmationDialog(string message, MessageBoxOptions messageBoxOptions = null)
        {
            if (messageBoxOptions != null)
            {
                MessageBoxManager.Yes = messageBoxOptions.FirstOption;
                MessageBoxManager.No = messageBoxOptions.SecondOption;
                MessageBoxManager.Cancel = messageBoxOptions.NoActionOption;
            }
            
            MessageBoxManager.Register();
            var result = MessageBox.Show(message, Language.CurrentLanguage(ShopperType.CM, "CMDialogs_Confirm"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
            MessageBoxManager.Unregister();

            // Yes maps to true and No to false; Cancel, or any other way the box closes, maps to
            // null.
            switch (result)
            {
                case DialogResult.Yes:
                    return true;
                case DialogResult.No:
                    return false;

                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Button labels for ShowTwoOptionsConfirmationDialog, in order: Yes, No and Cancel.
    /// </summary>
    public class MessageBoxOptions
    {
        public string FirstOption { get; set; }
        public string SecondOption { get; set; }
        public string NoActionOption { get; set; }

    }
}
