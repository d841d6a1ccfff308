/*
 * Callback type that receives one result, limited to IResult implementations.
 */
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
