namespace Facebook.Unity
{
    /// <summary>
    /// Share share result.
    /// </summary>
    public interface IShareResult : IResult
    {
        /// <summary>
        /// Id of the post produced by the share.
        /// </summary>
        string PostId { get; }
    }
}
