namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames;
    using UnityEngine;

    /// <summary>
    /// Indicates where data is to be retrieved.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read from the server if a fresh copy is available.  Otherwise read from the local cache.
        /// <para>
        /// This is the recommended setting for most use cases.
        /// </para>
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Only read data from the server.  If it isn't available this will fail.
        /// <para>
        /// You should only use this if you absolutely need the latest data available.
        /// </para>
        /// </summary>
        ReadNetworkOnly
    }
}
