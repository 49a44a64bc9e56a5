namespace EntRIAServices.Web
{
    using System.Data.Entity;
    using System.Data.Entity.Core.Common;
    using System.Data.Entity.Core.Objects;
    using System.Data.SQLite;
    using System.Data.SQLite.EF6;
    using Entities;


    // The Entity Framework context on the model DBData.csdl, .ssdl and .msl; the store is SQLite.
    public class DBData : ObjectContext
    {
        private ObjectSet<Zip> _zips;

        // An ObjectContext finds no DbConfiguration by itself: the SQLite provider is set before the first context.
        static DBData() => DbConfiguration.SetConfiguration(new SQLiteConfiguration());

        public DBData(string connectionString) : base(connectionString, "DBData")
        {
        }

        public ObjectSet<Zip> Zips => _zips ??= CreateObjectSet<Zip>("Zips");

        private sealed class SQLiteConfiguration : DbConfiguration
        {
            public SQLiteConfiguration()
            {
                SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
                SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            }
        }
    }
}
