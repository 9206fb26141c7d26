using System;

namespace DalmeDor.Message
{
    /// <summary>
    /// Message to the main window (Messenger): change the view or the language, or load a project.
    /// </summary>
    public class ViewChangeMessage
    {
        public MsgType Order { get; set; }

        public int Index { get; set; }

        public string Message { get; set; }

        public string Language { get; set; }

        public object Param { get; set; }

        /// <summary>
        /// Is Guid.Empty when not set; the other members default to null or 0.
        /// </summary>
        public Guid ProjectPrimaryKey { get; set; }
    }
}
