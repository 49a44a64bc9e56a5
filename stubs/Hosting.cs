// Stand-in for the host of a domain service (IIS with RIA Services' hosting), which isn't rebuilt:
// HttpListener serves one DomainService type's queries, the entities written with DataContractSerializer.
namespace System.ServiceModel.DomainServices.Hosting
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Threading;

    public sealed class DomainServiceHost : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Type _serviceType;
        private readonly string _servicePath;
        private volatile bool _closed;

        /// <summary>
        /// Serves the queries of serviceType at baseAddress (ending in '/') plus its full name with '.'
        /// turned to '-', ".svc/" and the query name.
        /// </summary>
        public DomainServiceHost(Type serviceType, string baseAddress)
        {
            _serviceType = serviceType;
            _servicePath = new Uri(new Uri(baseAddress), serviceType.FullName.Replace('.', '-') + ".svc/").AbsolutePath;
            _listener.Prefixes.Add(baseAddress);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    Answer(_listener.GetContext());
                }
            }
            catch (Exception) when (_closed)
            {
            }
        }

        // Makes the service, calls the query of that name and writes the entities it returns;
        // an unknown query answers 404, a failure 500 with its message.
        private void Answer(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath;
            var query = path.StartsWith(_servicePath) ? _serviceType.GetMethod(path.Substring(_servicePath.Length), Type.EmptyTypes) : null;
            var body = new MemoryStream();
            if (query == null || !typeof(IEnumerable).IsAssignableFrom(query.ReturnType))
            {
                context.Response.StatusCode = (int)HttpStatusCode.NotFound;
            }
            else
            {
                try
                {
                    var entities = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(query.ReturnType.GetGenericArguments()));
                    foreach (var entity in (IEnumerable)query.Invoke(Activator.CreateInstance(_serviceType), null))
                    {
                        entities.Add(entity);
                    }
                    new DataContractSerializer(entities.GetType()).WriteObject(body, entities);
                }
                catch (Exception e)
                {
                    context.Response.StatusCode = (int)HttpStatusCode.InternalServerError;
                    body = new MemoryStream(Encoding.UTF8.GetBytes(e.GetBaseException().Message));
                }
            }
            body.WriteTo(context.Response.OutputStream);
            context.Response.Close();
        }

        public void Dispose()
        {
            _closed = true;
            _listener.Close();
        }
    }
}
