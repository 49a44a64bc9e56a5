// Stand-in for WCF RIA Services' server part, which no registry serves: the base class of a domain service.
namespace System.ServiceModel.DomainServices.Server
{
    /// <summary>
    /// The base class of a domain service; its public parameterless query methods are what the host serves.
    /// </summary>
    public abstract class DomainService
    {
    }
}
