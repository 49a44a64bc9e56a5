// Stand-in for WCF RIA Services' client part, which no registry serves: a context loads a domain
// service's queries through a domain client into the entity sets of its container.
namespace System.ServiceModel.DomainServices.Client
{
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Net.Http;
    using System.Reflection;
    using System.Runtime.Serialization;

    public abstract class DomainContext
    {
        private readonly DomainClient _domainClient;
        private EntityContainer _entityContainer;

        protected DomainContext(DomainClient domainClient)
        {
            _domainClient = domainClient;
        }

        public EntityContainer EntityContainer => _entityContainer ??= CreateEntityContainer();

        protected abstract EntityContainer CreateEntityContainer();

        // Throws ValidationException when a parameter of the named method fails its validation attributes.
        protected void ValidateMethod(string methodName, IDictionary<string, object> parameters)
        {
            foreach (var parameter in GetType().GetMethod(methodName).GetParameters())
            {
                object value = null;
                parameters?.TryGetValue(parameter.Name, out value);
                Validator.ValidateValue(value, new ValidationContext(this) { MemberName = parameter.Name }, parameter.GetCustomAttributes<ValidationAttribute>());
            }
        }

        protected EntityQuery<T> CreateQuery<T>(string queryName, IDictionary<string, object> parameters, bool hasSideEffects, bool isComposable) where T : Entity
        {
            return new EntityQuery<T>(queryName);
        }

        // Runs the query through the domain client and merges its entities into the container's set for T.
        public LoadOperation<T> Load<T>(EntityQuery<T> query) where T : Entity
        {
            try
            {
                var entitySet = EntityContainer.GetEntitySet<T>();
                return new LoadOperation<T>(_domainClient.Query(query).Select(entitySet.Merge).ToList(), null);
            }
            catch (Exception error)
            {
                return new LoadOperation<T>(null, error);
            }
        }
    }

    public sealed class EntityQuery<T> where T : Entity
    {
        internal readonly string QueryName;

        internal EntityQuery(string queryName) => QueryName = queryName;
    }

    // The entities loaded, as they stand in the entity set, or the error.
    public sealed class LoadOperation<T> where T : Entity
    {
        internal LoadOperation(IReadOnlyList<T> entities, Exception error)
        {
            Entities = entities;
            Error = error;
        }

        public IReadOnlyList<T> Entities { get; }

        public Exception Error { get; }
    }

    public abstract class DomainClient
    {
        protected internal abstract IEnumerable<T> Query<T>(EntityQuery<T> query) where T : Entity;
    }

    // Gets a query by HTTP GET from the service address plus "/" plus its name, the entities read as the
    // host writes them; a relative service address is resolved against the environment's DOMAIN_SERVICES_SITE.
    public sealed class WebDomainClient<TContract> : DomainClient
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly Uri _serviceUri;

        public WebDomainClient(Uri serviceUri)
        {
            _serviceUri = serviceUri.IsAbsoluteUri ? serviceUri : new Uri(new Uri(Environment.GetEnvironmentVariable("DOMAIN_SERVICES_SITE")), serviceUri);
        }

        protected internal override IEnumerable<T> Query<T>(EntityQuery<T> query)
        {
            using var response = Http.Send(new HttpRequestMessage(HttpMethod.Get, _serviceUri + "/" + query.QueryName));
            response.EnsureSuccessStatusCode();
            return (List<T>)new DataContractSerializer(typeof(List<T>)).ReadObject(response.Content.ReadAsStream());
        }
    }

    public abstract class EntityContainer
    {
        private readonly Dictionary<Type, object> _entitySets = new Dictionary<Type, object>();

        protected void CreateEntitySet<T>(EntitySetOperations operations) where T : Entity
        {
            _entitySets[typeof(T)] = new EntitySet<T>(operations);
        }

        public EntitySet<T> GetEntitySet<T>() where T : Entity
        {
            return (EntitySet<T>)_entitySets[typeof(T)];
        }
    }

    public sealed class EntitySet<T> : IEnumerable<T> where T : Entity
    {
        private readonly List<T> _entities = new List<T>();
        private readonly EntitySetOperations _operations;

        internal EntitySet(EntitySetOperations operations) => _operations = operations;

        // An entity whose identity is already in the set is not added twice: the one in the set stands.
        internal T Merge(T entity)
        {
            var cached = _entities.Find(e => Equals(e.GetIdentity(), entity.GetIdentity()));
            if (cached != null)
            {
                return cached;
            }
            entity.SetOperations = _operations;
            _entities.Add(entity);
            return entity;
        }

        public IEnumerator<T> GetEnumerator() => _entities.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    [Flags]
    public enum EntitySetOperations
    {
        None = 0,
        Edit = 1,
    }

    [DataContract]
    public abstract class Entity : INotifyPropertyChanged
    {
        // What the entity's set allows; null while the entity is new, in no set.
        internal EntitySetOperations? SetOperations;

        public event PropertyChangedEventHandler PropertyChanged;

        public abstract object GetIdentity();

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaiseDataMemberChanging(string propertyName)
        {
            if (SetOperations is EntitySetOperations operations && !operations.HasFlag(EntitySetOperations.Edit))
            {
                throw new InvalidOperationException($"{propertyName} can't be edited: the {GetType().Name} set doesn't allow editing.");
            }
        }

        protected void RaiseDataMemberChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        // [Editable(false)] refuses every value, or with AllowInitialValue those of an entity in a set;
        // then the value must pass the property's validation attributes.
        protected void ValidateProperty(string propertyName, object value)
        {
            var editable = GetType().GetProperty(propertyName).GetCustomAttribute<EditableAttribute>();
            if (editable is { AllowEdit: false } && (SetOperations != null || !editable.AllowInitialValue))
            {
                throw new InvalidOperationException($"{propertyName} is read-only.");
            }
            Validator.ValidateProperty(value, new ValidationContext(this) { MemberName = propertyName });
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RoundtripOriginalAttribute : Attribute
    {
    }

    // The result and the fault that a service contract names.
    public sealed class QueryResult<T>
    {
    }

    public sealed class DomainServiceFault
    {
    }
}
