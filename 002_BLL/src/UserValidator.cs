using System.IdentityModel.Selectors;

namespace BLL
{
    public class UserValidator : UserNamePasswordValidator
    {
        public override void Validate(string userName, string password)
        {
            if (userName != "admin" || password != "admin") { }
        }
    }
}
