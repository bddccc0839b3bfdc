namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// No explicit values are given, so ReadCacheOrNetwork is 0 and is also the default value.
    /// </summary>
    public enum DataSource
    {
        ReadCacheOrNetwork,  // An indicator that the data is allowed to be read
                             // from a local cache if it is present. If it is not
                             // present, it will retrieve the data from the network.
        ReadNetworkOnly,  // An indicator that the data should only be read from
                          // the network.
    };
}
