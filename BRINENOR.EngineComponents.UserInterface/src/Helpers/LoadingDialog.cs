using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.UserInterface.Dialogs;

namespace BRINENOR.EngineComponents.UserInterface.Helpers
{
    /// <summary>
    /// Shows the loading box while a pane is built and closes it afterwards; one box at a time.
    /// </summary>
    public static class LoadingDialog
    {
        private static LoadingDialogBox dialog;

        public static void ShowLoadingDialog(ShopperType shopperType)
        {
            CloseDialog();
            dialog = new LoadingDialogBox(shopperType);
            dialog.Show();
            dialog.Refresh();
        }

        public static void CloseDialog()
        {
            if (dialog == null)
                return;

            dialog.Close();
            dialog.Dispose();
            dialog = null;
        }
    }
}
