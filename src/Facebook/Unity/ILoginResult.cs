/*
 * Login result that carries an access token alongside the shared IResult fields.
 */
namespace Facebook.Unity
{
    public interface ILoginResult : IResult
    {
        AccessToken AccessToken
        {
            get;
        }
    }
}
