using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BRINENOR.EngineComponents.Common.Messages
{
    /// <summary>
    /// Puts the captions set here on the buttons of the message boxes shown between Register and
    /// Unregister, so that they read in the add-in's language. Message boxes are forms of the
    /// Windows Forms runtime here; while registered, each idle pass of the message loop renames the
    /// buttons of an open message box whose caption is still the runtime's own.
    /// </summary>
    public static class MessageBoxManager
    {
        public static string OK = "OK";
        public static string Cancel = "Cancel";
        public static string Yes = "Yes";
        public static string No = "No";

        private static bool registered;

        public static void Register()
        {
            if (registered) return;

            registered = true;
            Application.Idle += RenameButtons;
        }

        public static void Unregister()
        {
            if (!registered) return;

            registered = false;
            Application.Idle -= RenameButtons;
        }

        private static void RenameButtons(object sender, EventArgs eventArgs)
        {
            var captions = new Dictionary<string, string> { { "OK", OK }, { "Cancel", Cancel }, { "Yes", Yes }, { "No", No } };

            foreach (var messageBox in Application.OpenForms.Cast<Form>().Where(form => form.GetType().DeclaringType == typeof(MessageBox)).ToList())
            {
                foreach (var button in messageBox.Controls.OfType<Button>())
                {
                    string caption;
                    if (captions.TryGetValue(button.Text, out caption) && !string.IsNullOrEmpty(caption))
                    {
                        button.Text = caption;
                    }
                }
            }
        }
    }
}
