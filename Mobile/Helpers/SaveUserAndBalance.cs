/*
 * Stores a JWT, and the user profile read from its claims, in the app's persisted Application
 * properties.
 */
using System.IdentityModel.Tokens.Jwt;
using Xamarin.Forms;

namespace Mobile.Helpers
{
    public static class SaveUserAndBalance
    {
        public static async void SaveUser(string token)
        {
            // Add throws on an existing key, so each property is overwritten when present and
            // added otherwise.
            if (Application.Current.Properties.ContainsKey("jwt"))
            {
                Application.Current.Properties["jwt"] = token;
            }
            else
            {
                Application.Current.Properties.Add("jwt", token);
            }
            var jwt = new JwtSecurityToken(token.ToString());
            // Only the name, id, firstname, lastname and title claims are copied onto
            // App.CurrentUser; others are ignored, and an id that is not a GUID makes Guid.Parse
            // throw.
            foreach (var claim in jwt.Claims)
            {
                if (claim.Type.Equals("name"))
                {
                    App.CurrentUser.name = claim.Value;
                }
                else if (claim.Type.Equals("id"))
                {
                    App.CurrentUser.id = System.Guid.Parse(claim.Value);
                }
                else if (claim.Type.Equals("firstname"))
                {
                    App.CurrentUser.firstname = claim.Value;
                }
                else if (claim.Type.Equals("lastname"))
                {
                    App.CurrentUser.lastname = claim.Value;
                }
                else if (claim.Type.Equals("title"))
                {
                    App.CurrentUser.title = claim.Value;
                }
            }

            if (Application.Current.Properties.ContainsKey("CurrentUser"))
            {
                Application.Current.Properties["CurrentUser"] = App.CurrentUser;
            }
            else
            {
                Application.Current.Properties.Add("CurrentUser", App.CurrentUser);
            }
            // Writes the properties dictionary to storage so the token and user survive an app
            // restart.
            await Application.Current.SavePropertiesAsync();
        }
    }
}
