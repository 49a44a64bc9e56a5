/*
 * Runs the back end in-process and tests it end to end: one shared BackEnd builds a fresh SQLite
 * database in a temporary folder, points DataDirectory at it and starts DomainServiceHost on a
 * free loopback port. The tests call the query URLs directly with HttpClient, and also through
 * EntityDomainContext. DataDirectory is process-wide and the service reads it when it opens its
 * database, so the test that swaps it must restore it.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.ServiceModel.DomainServices.Hosting;
using System.Threading.Tasks;
using EntRIAServices.Web;
using Xunit;

// The back end as the start joins it, on a database made from DBData.sql with two Zips.
public sealed class BackEnd : IDisposable
{
    public readonly string Address = $"http://127.0.0.1:{FreePort()}/";
    public readonly string DataDirectory = Directory.CreateTempSubdirectory().FullName;
    private readonly DomainServiceHost _host;

    public BackEnd()
    {
        // This is set before the database is made, so the connection below and the service's
        // |DataDirectory| connection string both use this folder.
        AppDomain.CurrentDomain.SetData("DataDirectory", DataDirectory);
        using (var connection = new SQLiteConnection("Data Source=|DataDirectory|DBData.db"))
        {
            connection.Open();
            new SQLiteCommand(File.ReadAllText("DBData.sql"), connection).ExecuteNonQuery();
            foreach (var (zipCode, city) in new[] { ("10001", "New York"), ("94103", "San Francisco") })
            {
                var insert = new SQLiteCommand("INSERT INTO Zips (ZipCode, City, TaxRate) VALUES (@zipCode, @city, @taxRate)", connection);
                insert.Parameters.AddWithValue("@zipCode", zipCode);
                insert.Parameters.AddWithValue("@city", city);
                insert.Parameters.AddWithValue("@taxRate", 8.875m);
                insert.ExecuteNonQuery();
            }
        }
        _host = new DomainServiceHost(typeof(EntityDomainService), Address);
    }

    public static int FreePort()
    {
        // Port 0 lets the system choose a free port, which is read back from the endpoint and
        // released for the host to bind.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public void Dispose()
    {
        _host.Dispose();
        // Pooled connections can keep DBData.db open, and then deleting the folder would fail.
        SQLiteConnection.ClearAllPools();
        Directory.Delete(DataDirectory, true);
    }
}

/// <summary>
/// As a collection fixture, one BackEnd serves every test in the collection, and xUnit runs those
/// tests one at a time, which the DataDirectory swap relies on.
/// </summary>
[CollectionDefinition("BackEnd")]
public sealed class BackEndCollection : ICollectionFixture<BackEnd>
{
}

// These reach the database, which needs System.Data.SQLite's native part (x64 only).
[Collection("BackEnd"), Trait("Category", "Database")]
public class BackEndTests(BackEnd backEnd)
{
    private static readonly HttpClient Http = new HttpClient();
    private readonly string _service = backEnd.Address + "EntRIAServices-Web-EntityDomainService.svc/";

    [Fact]
    public async Task GetZips_answers_both_rows()
    {
        var zips = await Http.GetStringAsync(_service + "GetZips");
        Assert.Contains("<City>New York</City>", zips);
        Assert.Contains("<City>San Francisco</City>", zips);
    }

    [Fact]
    public async Task An_unknown_query_answers_404_and_a_failing_one_500_with_its_message()
    {
        Assert.Equal(HttpStatusCode.NotFound, (await Http.GetAsync(_service + "GetCities")).StatusCode);
        // The fresh folder has no Zips table, so GetZips fails inside the service and the host
        // answers 500 with the base exception's message.
        AppDomain.CurrentDomain.SetData("DataDirectory", Directory.CreateTempSubdirectory().FullName);
        try
        {
            var failed = await Http.GetAsync(_service + "GetZips");
            Assert.Equal(HttpStatusCode.InternalServerError, failed.StatusCode);
            Assert.Contains("no such table: Zips", await failed.Content.ReadAsStringAsync());
        }
        finally
        {
            AppDomain.CurrentDomain.SetData("DataDirectory", backEnd.DataDirectory);
        }
    }

    [Fact]
    public void Load_merges_the_Zips_into_the_context_once()
    {
        // If the context's service address is relative, this resolves it to this back end.
        Environment.SetEnvironmentVariable("DOMAIN_SERVICES_SITE", backEnd.Address);
        var context = new EntityDomainContext();
        Assert.Null(context.Load(context.GetZipsQuery()).Error);
        Assert.Equal(new[] { "New York", "San Francisco" }, context.Zips.Select(zip => zip.City).OrderBy(city => city));
        // Merge finds each identity already cached, so the second Load returns the two entities
        // already held and the set stays at two.
        Assert.Equal(2, context.Load(context.GetZipsQuery()).Entities.Count);
        Assert.Equal(2, context.Zips.Count());
    }
}
