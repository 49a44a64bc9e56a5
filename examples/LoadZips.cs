// Loads the Zips from the running back end through EntityDomainContext and prints them:
// DOMAIN_SERVICES_SITE=http://127.0.0.1:8080/ dotnet run --file examples/LoadZips.cs
#:project ../EntRIAServices.csproj
using System;
using EntRIAServices.Web;

var context = new EntityDomainContext();
var load = context.Load(context.GetZipsQuery());
if (load.Error != null)
{
    Console.Error.WriteLine(load.Error.Message);
    return 1;
}
foreach (var zip in load.Entities)
{
    Console.WriteLine($"{zip.ZipCode} {zip.City}, {zip.County}, {zip.State}: {zip.TaxRate}");
}
return 0;
