/*
 * Snapshots Word's three proofing options (grammar as you type, grammar with spelling, spelling as
 * you type) into private properties, then switches them off so Word does less work during a
 * conversion. RevertEnvironmentForSpeed writes the snapshot back. The two calls must be paired in
 * order: reverting before saving would write the properties' default false values into Word.
 */
using Microsoft.Office.Interop.Word;

namespace BRINENOR.EngineComponents.ObjectShopper.Business
{
    internal class WordSpeedOptimization
    {
        private Application wordApplication;

        public WordSpeedOptimization(Application wordApplication)
        {
            this.wordApplication = wordApplication;
        }

        /// <summary>
        /// Hold the user's settings between the save and the revert calls; they stay false until
        /// SaveEnvironmentForSpeed runs.
        /// </summary>
        bool CheckGrammarAsYouType { get; set; }
        bool CheckGrammarWithSpelling { get; set; }
        bool CheckSpellingAsYouType { get; set; }

        /// <summary>
        /// Calling this twice without a revert in between makes the second call snapshot the
        /// already-disabled values, and a later revert would then leave proofing off.
        /// </summary>
        public void SaveEnvironmentForSpeed()
        {
            //Record, then turn off Grammar and Spelling checking while converting
            CheckGrammarAsYouType = wordApplication.Options.CheckGrammarAsYouType;
            CheckGrammarWithSpelling = wordApplication.Options.CheckGrammarWithSpelling;
            CheckSpellingAsYouType = wordApplication.Options.CheckSpellingAsYouType;
            // Performance - turn off proofing behaviors
            wordApplication.Options.CheckGrammarAsYouType = false;
            wordApplication.Options.CheckGrammarWithSpelling = false;
            wordApplication.Options.CheckSpellingAsYouType = false;
        }

        public void RevertEnvironmentForSpeed()
        {
            //  Revert the options to the way they were before the conversion started.
            wordApplication.Options.CheckGrammarAsYouType = CheckGrammarAsYouType;
            wordApplication.Options.CheckGrammarWithSpelling = CheckGrammarWithSpelling;
            wordApplication.Options.CheckSpellingAsYouType = CheckSpellingAsYouType;
        }
    }
}
