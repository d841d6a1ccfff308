namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Result object to be used with FacebookDelegate.
    /// This interface is not to be implemented by end users but is
    /// guaranteed to have the following properties and methods.
    /// </summary>
    public interface IResult
    {
        /// <summary>
        /// Error and Cancelled report failure. RawResult keeps the response text, and
        /// ResultDictionary holds it as keys and values.
        /// </summary>
        string Error { get; }

        IDictionary<string, object> ResultDictionary { get; }

        string RawResult { get; }

        bool Cancelled { get; }
    }
}
