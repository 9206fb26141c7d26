namespace DalmeDor.Message
{
    /// <summary>
    /// Main-menu command sent over the Messenger.
    /// </summary>
    public class MenuMessage
    {
        public MenuType MenuType { get; }

        /// <summary>
        /// Immutable: the command is fixed when the message is created.
        /// </summary>
        public MenuMessage(MenuType menuType)
        {
            MenuType = menuType;
        }
    }
}
