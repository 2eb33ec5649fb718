/*
 * Press answers a modal message box from code. A WinForms timer ticks every 50 ms on the calling
 * thread while show() blocks in the dialog's message loop. Each tick looks for an open message box
 * form and a button with the wanted caption, records the title and captions, stops itself and
 * clicks. The result is the title, then the button captions, then the dialog's answer or "null".
 */
using System.Linq;
using System.Windows.Forms;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using Xunit;
using MessageBoxOptions = BRINENOR.EngineComponents.ObjectShopper.Managers.MessageBoxOptions;

namespace Tests.ObjectShopper
{
    [Collection("Configurations")]
    public class MessageBoxTests
    {
        /// <summary>
        /// Clicks the button of the open message box that carries the caption, once it does (or,
        /// after a few seconds, its first button); gives its title, the captions seen and the answer.
        /// </summary>
        internal static string[] Press(string caption, System.Func<bool?> show)
        {
            string[] seen = new string[0];
            var ticks = 0;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // The box is recognised as a form whose type is declared inside MessageBox.
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().DeclaringType == typeof(MessageBox));
                // ticks rises once for each non-matching button examined, not once per tick. With
                // three buttons, the fallback is taken after roughly 67 ticks, about 3.4 seconds,
                // on whichever button is examined when the count passes 200.
                var button = box?.Controls.OfType<Button>().FirstOrDefault(b => b.Text == caption || ++ticks > 200);
                if (button == null) return;
                seen = new[] { box.Text }.Concat(box.Controls.OfType<Button>().Select(b => b.Text)).ToArray();
                // Stopping before the click keeps a later tick from pressing a second dialog's
                // button.
                timer.Stop();
                button.PerformClick();
            };
            timer.Start();
            var answer = show();
            timer.Dispose();
            return seen.Concat(new[] { answer.HasValue ? answer.Value.ToString() : "null" }).ToArray();
        }

        [Fact]
        public void Each_confirmation_shows_its_captions_and_tells_which_was_pressed()
        {
            Settings.Instance.OfficeApplication = OfficeApplication.PowerPoint;
            Language.LoadLanguage();
            var options = new MessageBoxOptions { FirstOption = "Keep", SecondOption = "Replace", NoActionOption = "Skip" };

            var replace = Press("Replace", () => ExceptionManager.ShowTwoOptionsConfirmationDialog("The file exists.", options));
            // With Keep, Replace and Skip as options, Replace answers false and Skip answers null.
            // Yes/No answers False for No, and Ok/Cancel answers True for Ok.
            Assert.Equal(new[] { "Confirm", "Keep", "Replace", "Skip", "False" }, replace);
            Assert.Equal("null", Press("Skip", () => ExceptionManager.ShowTwoOptionsConfirmationDialog("The file exists.", options)).Last());

            Assert.Equal(new[] { "Confirm", "Yes", "No", "False" }, Press("No", () => ExceptionManager.ShowYesNoConfirmationDialog("Delete the slide?")));
            Assert.Equal(new[] { "Confirm", "Ok", "Cancel", "True" }, Press("Ok", () => ExceptionManager.ShowOkCancelConfirmationDialog("Go on?")));
        }
    }
}
