// The start: serves EntityDomainService at the address given on the command line (ending in '/'),
// on the database DBData.db in the working folder, until stopped.
using System;
using System.ServiceModel.DomainServices.Hosting;
using System.Threading;

AppDomain.CurrentDomain.SetData("DataDirectory", Environment.CurrentDirectory);
using var host = new DomainServiceHost(typeof(EntRIAServices.Web.EntityDomainService), args[0]);
Console.WriteLine("Serving " + args[0]);
Thread.Sleep(Timeout.Infinite);
