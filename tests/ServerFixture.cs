using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

/// <summary>The web back end's stand-in, in process on a free loopback port, reached as the app's proxy.</summary>
public sealed class ServerFixture : IDisposable
{
	public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "server-tests", Guid.NewGuid().ToString("N"));
	readonly WebApplication app;
	public readonly WebProxy Proxy;

	public ServerFixture()
	{
		app = StandInServer.Build(new[] { "--urls", "http://127.0.0.1:0" }, DataFolder);
		app.StartAsync().Wait();
		string address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
		Proxy = new WebProxy(address);
		UseProxy(Proxy);
	}

	/// <summary>Points both of .NET's web stacks at the proxy, as http_proxy does for the player.</summary>
	public static void UseProxy(IWebProxy proxy)
	{
		HttpClient.DefaultProxy = proxy;
		WebRequest.DefaultWebProxy = proxy;
	}

	/// <summary>What the server has kept of one kind of request.</summary>
	public string[] Records(string kind)
	{
		string path = Path.Combine(DataFolder, kind + ".jsonl");
		return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
	}

	public void Dispose() { app.StopAsync().Wait(); }
}

[CollectionDefinition("server")]
public class ServerCollection : ICollectionFixture<ServerFixture>
{
}
