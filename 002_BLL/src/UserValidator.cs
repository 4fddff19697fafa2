/*
 * Accepts or rejects user name and password credentials, allowing only one fixed pair.
 */
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;

namespace BLL
{
    public class UserValidator : UserNamePasswordValidator
    {
        public override void Validate(string userName, string password)
        {
            if (userName != "admin" || password != "admin")
            {
                // Rejection is signalled by throwing; returning normally means the credentials
                // were accepted.
                throw new SecurityTokenException("Unknown user name or wrong password.");
            }
        }
    }
}
