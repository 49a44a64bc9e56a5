namespace EntRIAServices.Web
{
    using System.Linq;
    using System.ServiceModel.DomainServices.Hosting;
    using System.ServiceModel.DomainServices.Server;
    using Entities;


    // Exposes the Zips query using the DBData context.
    public partial class EntityDomainService : DomainService
    {
        /// <summary>
        /// Returning IQueryable rather than a list lets RIA Services apply the client's filter,
        /// sort and paging to the query, so the database does the work instead of this method.
        /// </summary>
        public IQueryable<Zip> GetZips()
        {
            return _context.Zips.AsQueryable();
        }
        /// <summary>
        /// The Entity Framework connection string must name the csdl, ssdl and msl model files;
        /// MultipleActiveResultSets lets several readers stay open on one connection.
        /// </summary>
        public EntityDomainService() => _context = new DBData("metadata=C:\\Users\\Owner\\Documents\\Visual Studio 2010\\Projects\\BasicDataViewer\\BasicDataViewer\\bin\\DBData.csdl|C:\\Users\\Owner\\Documents\\Visual Studio 2010\\Projects\\BasicDataViewer\\BasicDataViewer\\bin\\DBData.ssdl|C:\\Users\\Owner\\Documents\\Visual Studio 2010\\Projects\\BasicDataViewer\\BasicDataViewer\\bin\\DBData.msl;provider=System.Data.SqlClient;provider connection string='Data Source=SERVER\\DB_NAME;Initial Catalog=YOUR_DATABASE_NAME;User ID=YOUR_DB_LOGIN;Password=YOUR_DB_PWD;MultipleActiveResultSets=True'");
    }
}
