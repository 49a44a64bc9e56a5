namespace EntRIAServices.Web
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.DomainServices.Client;
    using Entities;
    
    
    public sealed partial class EntityDomainContext : DomainContext
    {
        /// <summary>
        /// Initializes a new instance of the EntityDomainContext class.
        /// </summary>
        public EntityDomainContext() : 
                this(new WebDomainClient<IEntityDomainServiceContract>(new System.Uri("EntRIAServices-Web-EntityDomainService.svc", System.UriKind.Relative)))
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the EntityDomainContext class with the specified service URI.
        /// </summary>
        /// <param name="serviceUri">URI of the domain service.</param>
        public EntityDomainContext(System.Uri serviceUri) : 
                this(new WebDomainClient<IEntityDomainServiceContract>(serviceUri))
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the EntityDomainContext class with the specified domain client.
        /// </summary>
        /// <param name="domainClient">Instance of the domain client for this DomainContext.</param>
        public EntityDomainContext(DomainClient domainClient) : 
                base(domainClient)
        {
        }
        
        /// <summary>
        /// Gets the set of <see cref="Zip"/> entities that can be queried using
        /// the <see cref="DomainContext"/>.
        /// </summary>
        public EntitySet<Zip> Zips
        {
            get
            {
                // The set comes from this context's container, so every query loaded through this
                // context merges its results into this one collection.
                return this.EntityContainer.GetEntitySet<Zip>();
            }
        }

        /// <summary>
        /// Creates a new <see cref="EntityQuery{Zip}"/> to query <see cref="Zip"/>.
        /// </summary>
        public EntityQuery<Zip> GetZipsQuery()
        {
            // Checks the call against the method's parameter rules before building the query;
            // GetZips takes no parameters, so null is passed.
            this.ValidateMethod("GetZipsQuery", null);
            // The query targets the service operation "GetZips" with no parameters; the false and
            // true flags are passed straight to the base CreateQuery.
            return base.CreateQuery<Zip>("GetZips", null, false, true);
        }
       
        /// <summary>
        /// Creates a new <see cref="EntityContainer"/> for this
        /// <see cref="DomainContext"/> sub-type.
        /// </summary>
        /// <returns>New <see cref="EntityContainer"/> for this <see cref="DomainContext"/> sub-type.</returns>
        protected override EntityContainer CreateEntityContainer()
        {
            // Each context gets its own container, so entities loaded by one EntityDomainContext
            // are not shared with another.
            return new EntityDomainContextEntityContainer();
        }
        /// <summary>
        /// The entity container class used by the DomainContext.
        /// </summary>
        internal sealed class EntityDomainContextEntityContainer : EntityContainer
        {
            /// <summary>
            /// Initializes a new instance of the EntityDomainContextEntityContainer class.
            /// </summary>
            public EntityDomainContextEntityContainer()
            {
                // EntitySetOperations.None allows no add, edit or remove on the Zip set, so
                // changes made on the client cannot be submitted through this context.
                this.CreateEntitySet<Zip>(EntitySetOperations.None);
            }
        }

        /// <summary>
        /// Contract interface used for WCF service client.
        /// </summary>
        [ServiceContract()]
        public interface IEntityDomainServiceContract
        {
            /// <summary>
            /// Begins an invoke of the GetZips operation.
            /// </summary>
            /// <param name="callback">
            /// The <see cref="System.AsyncCallback"/> to invoke when the result is available.
            /// </param>
            /// <param name="asyncState">
            /// User-provided state that will be returned through the IAsyncResult.
            /// </param>
            /// <returns>
            /// An <see cref="IAsyncResult"/> that can be used to poll or wait for
            /// results, or both; this value is also needed when invoking <see cref="EndGetZips"/>.
            /// </returns>
            [System.ServiceModel.Web.WebGet()]
            [OperationContract(AsyncPattern=true, Action="http://tempuri.org/EntityDomainService/GetZips", ReplyAction="http://tempuri.org/EntityDomainService/GetZipsResponse")]
            [FaultContract(typeof(DomainServiceFault), Action="http://tempuri.org/EntityDomainService/GetZipsDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            System.IAsyncResult BeginGetZips(System.AsyncCallback callback, object asyncState);
  
            /// <summary>
            /// Ends an invoke of the GetZips operation.
            /// </summary>
            /// <param name="result">
            /// The <see cref="IAsyncResult"/> returned from the <see cref="BeginGetZips"/> call.
            /// </param>
            /// <returns>
            /// The results of the invoke of GetZips.
            /// </returns>
            QueryResult<Zip> EndGetZips(System.IAsyncResult result);
        }
    }
}
