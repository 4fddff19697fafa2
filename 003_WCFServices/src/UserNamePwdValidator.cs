/*
 * Adapts the business-layer UserValidator to the IUserNamePwdValidator contract by turning its
 * outcome into a true or false result.
 */
using BLL;
using WCFContracts;

namespace WCFServices
{
    public class UserNamePwdValidator : IUserNamePwdValidator
    {
        #region IUserNamePwdValidator Members

        public bool Validate(string userName, string password)
        {
            bool Result = false;
            try
            {
                if (!string.IsNullOrEmpty(userName))
                {
                    // Success means this call returned without throwing; any exception is
                    // swallowed below and leaves Result false, as does an empty user name.
                    new UserValidator().Validate(userName, password);
                    Result = true;
                }
            }
            catch
            {
            }

            return Result;
        }

        #endregion
    }
}
