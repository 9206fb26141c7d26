namespace DalmeDor.Message
{
    /// <summary>
    /// Message to the project view model (Messenger): what to do and its data.
    /// </summary>
    public class ProjectMessage
    {
        public Order Order { get; set; }

        /// <summary>
        /// All members are optional. Unset ones stay null, false or 0.
        /// </summary>
        public object Content { get; set; }

        public object Info { get; set; }

        public bool Flag { get; set; }

        public int ClassIndex { get; set; }
    }
}
