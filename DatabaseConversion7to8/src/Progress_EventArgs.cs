/*
 * Read-only text payload for the conversion's progress events, fixed at construction.
 */
using System;

namespace DatabaseConversion7to8
{
    public class Progress_EventArgs : EventArgs
    {
        private string message_;

        public Progress_EventArgs(string message)
        {
            message_ = message;
        }
        public string Message
        {
            get { return message_; }
        }
    }
}
