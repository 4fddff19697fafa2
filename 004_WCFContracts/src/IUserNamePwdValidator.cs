/*
 * WCF contract whose one operation returns whether a name and password pass.
 */
using System.ServiceModel;

namespace WCFContracts
{
    [ServiceContract]
    public interface IUserNamePwdValidator
    {
        [OperationContract]
        bool Validate(string userName, string password);
    }
}
