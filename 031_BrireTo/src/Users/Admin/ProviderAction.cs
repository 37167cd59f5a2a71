namespace BrireTo.Users.Admin {
    /// <summary>
    /// Actions to do to a provider.
    /// </summary>
    public enum ProviderAction : int {

        /// <summary>
        /// Connect sub-account to provider.
        /// </summary>
        Connect,
        /// <summary>
        /// Disconnect sub-account from provider.
        /// </summary>
        Disconnect
    }
}
