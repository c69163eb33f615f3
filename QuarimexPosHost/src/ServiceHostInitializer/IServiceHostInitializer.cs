/*
 * Contract for a component whose Initialize call prepares and returns a WCF ServiceHost.
 */
using System.ServiceModel;

namespace Quarimex.Pos.Host.ServiceHostInitializer
{
    public interface IServiceHostInitializer
    {
        ServiceHost Initialize();
    }
}
