namespace DalmeDor
{
    /// <summary>
    /// Defines whether <see cref="CollectionItemUpdateEventArgs"/> relates to an add or remove action.
    /// </summary>
    public enum CollectionItemActions
    {
        /// <summary>
        /// The collection item was just added.
        /// Corresponds to CollectionView.CurrentAddItem.
        /// </summary>
        Add,

        /// <summary>
        /// The collection item is being removed.  This action is irreversible.
        /// Corresponds to CollectionView.CurrentRemoveItem.
        /// </summary>
        Remove
    }
}
