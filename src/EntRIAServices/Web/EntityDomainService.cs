namespace EntRIAServices.Web
{
    using System.Linq;
    using System.ServiceModel.DomainServices.Hosting;
    using System.ServiceModel.DomainServices.Server;
    using Entities;


    // Exposes the Zips query using the DBData context.
    public partial class EntityDomainService : DomainService
    {
        private readonly DBData _context;

        /// <summary>
        /// Returning IQueryable rather than a list lets RIA Services apply the client's filter,
        /// sort and paging to the query, so the database does the work instead of this method.
        /// </summary>
        public IQueryable<Zip> GetZips()
        {
            return _context.Zips.AsQueryable();
        }
        /// <summary>
        /// The Entity Framework connection string must name the csdl, ssdl and msl model files, embedded
        /// in this assembly; the SQLite database is DBData.db in the data directory that the start sets.
        /// </summary>
        public EntityDomainService() => _context = new DBData("metadata=res://*/DBData.csdl|res://*/DBData.ssdl|res://*/DBData.msl;provider=System.Data.SQLite;provider connection string='Data Source=|DataDirectory|DBData.db'");
    }
}
