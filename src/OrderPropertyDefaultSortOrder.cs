namespace Silver.Configuration
{
    /// <summary>
    /// Zero is NotSet, so an unset value defaults to it rather than to ascending.
    /// </summary>
    public enum OrderPropertyDefaultSortOrder
    {
        /// <summary>
        /// Unable to find defined orderPropertyDefaultSortOrder
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// Ascending Sort Order
        /// </summary>
        ASC = 1,

        /// <summary>
        /// Descending Sort Order
        /// </summary>
        DESC = 2,
    }
}
