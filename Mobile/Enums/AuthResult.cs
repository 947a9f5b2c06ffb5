/*
 * Three outcomes of an authentication call: Success, Forbidden or ServerError.
 */
namespace Mobile.Enums
{
    public enum AuthResult
    {
        Success,
        Forbidden,
        ServerError
    }
}
