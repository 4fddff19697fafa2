/*
 * WCF service contract with one operation, Insert, taking and returning nothing.
 */
using System.ServiceModel;

namespace WCFContracts
{
    [ServiceContract]
    public interface IUser
    {
        [OperationContract]
        void Insert();
    }
}
