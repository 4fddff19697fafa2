/*
 * Implements the IUser contract; Insert only sets a local total to one and has no outward effect.
 */
using WCFContracts;

namespace WCFServices
{
    public class User : IUser
    {
        #region IUser Members

        public void Insert()
        {
            int total = 0;
            int indexFrom = 0;
            total = indexFrom + 1;
        }

        #endregion
    }
}
