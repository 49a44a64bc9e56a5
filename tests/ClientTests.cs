/*
 * Tests the client without a network: Served stands in for the domain client with fixed Zips, and
 * a port where nothing listens shows how errors are reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.DomainServices.Client;
using Entities;
using EntRIAServices.Web;
using Xunit;

public class ClientTests
{
    // Serves the given Zips to a context as a service would.
    private sealed class Served : DomainClient
    {
        private readonly Zip[] _zips;

        public Served(params Zip[] zips) => _zips = zips;

        /// <summary>
        /// Ignores the query and casts, so it fits only Zip queries.
        /// </summary>
        protected override IEnumerable<T> Query<T>(EntityQuery<T> query) => _zips.Cast<T>();
    }

    [Fact]
    public void A_new_Zip_takes_edits_and_a_loaded_one_refuses_them()
    {
        var zip = new Zip();
        var changed = new List<string>();
        zip.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
        zip.City = "Boston";
        // The test expects that the same value assigned again sends no second notice.
        zip.City = "Boston";
        zip.ZipCode = "02108";
        Assert.Equal(new[] { "City", "ZipCode" }, changed);

        var context = new EntityDomainContext(new Served(zip));
        context.Load(context.GetZipsQuery());
        // Merge gave the Zip its set's operations; the test requires that set to refuse edits and
        // keep the old values.
        Assert.Throws<InvalidOperationException>(() => zip.City = "Cambridge");
        Assert.Throws<InvalidOperationException>(() => zip.ZipCode = "02139");
        Assert.Equal(("Boston", "02108"), (zip.City, zip.ZipCode));
    }

    [Fact]
    public void A_Load_where_no_service_answers_reports_the_error()
    {
        // Nothing listens on the released port, so the send throws and Load returns that error
        // before anything is merged.
        var context = new EntityDomainContext(new Uri($"http://127.0.0.1:{BackEnd.FreePort()}/EntRIAServices-Web-EntityDomainService.svc"));
        var load = context.Load(context.GetZipsQuery());
        Assert.IsType<System.Net.Http.HttpRequestException>(load.Error);
        Assert.Empty(context.Zips);
    }
}
