/*
 * Carries one status or progress message about a transfer, with a level, a silent flag, an update
 * flag and an optional value/maximum count. Every constructor chains into the first, which sets
 * Value and Maximum to -1 to mean "no count"; the counted constructors then overwrite both. The
 * properties have protected setters, so only a subclass can change them after construction.
 */
using System;

namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
    public class TransferProgressEventArgs : EventArgs
    {
        public TransferProgressEventArgs(string message, bool isSilent, TransferProgressLevel level, bool update = false)
        {
            this.Value = -1;
            this.Maximum = -1;
            this.Message = message;
            this.IsSilent = isSilent;
            this.Level = level;
            this.Update = update;
        }

        public TransferProgressEventArgs(string message, int value, int maximum, bool isSilent, TransferProgressLevel level, bool update = false)
            : this(message, isSilent, level, update)
        {
            this.Value = value;
            this.Maximum = maximum;
        }

        /// <summary>
        /// The second argument fills the isSilent slot, so passing isUserMessage as true gives
        /// IsSilent true; the level is always Detail.
        /// </summary>
        public TransferProgressEventArgs(string message, bool isUserMessage = false)
            : this(message, isUserMessage, TransferProgressLevel.Detail)
        {
        }

        public TransferProgressEventArgs(string message, int value, int maximum, bool isSilent = false)
            : this(message, value, maximum, isSilent, TransferProgressLevel.Progress)
        {
        }

        public string Message { get; protected set; }
        public int Maximum { get; protected set; }
        public int Value { get; protected set; }

        /// <summary>
        /// Enumeration Level The event arg belongs to.
        /// </summary>
        public TransferProgressLevel Level { get; protected set; }

        public bool IsSilent { get; protected set; }

        public bool Update { get; protected set; }

        public override string ToString()
        {
            // A Maximum of zero or below, including the -1 default, prints the message alone;
            // otherwise Value and Maximum are appended, e.g. "Copying (3/10)".
            if (this.Maximum <= 0)
                return this.Message;
            return string.Format("{0} ({1}/{2})", this.Message, this.Value, this.Maximum);
        }
    }
}
