namespace DalmeDor
{
    /// <summary>
    /// Defines whether <see cref="CollectionItemUpdateEventArgs"/> relates to an swap up or down action.
    /// </summary>
    public enum CollectionItemSwapActions
    {
        /// <summary>
        /// The collection item is swapping up.
        /// </summary>
        Up,

        /// <summary>
        /// The collection item is swapping down.
        /// </summary>
        Down
    }
}
