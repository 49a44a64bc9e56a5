// Stand-in for System.ServiceModel.Web's WebGetAttribute, which .NET's WCF packages lack:
// it marks a contract operation as one sent by HTTP GET, as the web domain client sends every query.
namespace System.ServiceModel.Web
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class WebGetAttribute : Attribute
    {
    }
}
