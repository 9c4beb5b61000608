using System.Net;
using System.Text.RegularExpressions;
using FieldGatewaySettings.Data;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FieldGatewaySettings.Tests;

/// <summary>
/// The settings console as Program and Startup join it, on a database and folders of its own.
/// Its HTTP client factory reaches this same console, so that Index's calls to a peer's Gateway
/// API are answered by the API.
/// </summary>
public class SettingsConsole : WebApplicationFactory<Program>
{
    public string Root { get; } = Directory.CreateTempSubdirectory("fgs-").FullName;

    public AppConfiguration Paths => new AppConfiguration
    {
        GatewayPath = Path.Combine(Root, "FieldGateway"),
        RequestDirectory = Path.Combine(Root, "request"),
        AddressSpaceDirectory = Path.Combine(Root, "addressspace"),
        PkiDirectory = Path.Combine(Root, "pki"),
        LicensePath = Path.Combine(Root, "license", "FieldGateway.lic"),
        GatewayLogDirectory = Path.Combine(Root, "gatewaylog"),
        GatewaySettingsLogDirectory = Path.Combine(Root, "log"),
        ExVehicleLinkageDirectory = Path.Combine(Root, "vehiclelinkage"),
    };

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseSetting("ConnectionStrings:DefaultConnection", "Data Source=" + Path.Combine(Root, "settings.db"));
        foreach (var property in typeof(AppConfiguration).GetProperties())
        {
            builder.UseSetting("AppConfiguration:" + property.Name, (string)property.GetValue(Paths)!);
        }
        builder.ConfigureTestServices(services =>
            services.AddSingleton<IHttpClientFactory>(new LoopbackClientFactory(() => Server.CreateHandler())));
    }

    public T Query<T>(Func<ApplicationDbContext, T> query)
    {
        using var scope = Services.CreateScope();
        return query(scope.ServiceProvider.GetRequiredService<ApplicationDbContext>());
    }

    public void Change(Action<ApplicationDbContext> change)
    {
        Query(db => { change(db); return db.SaveChanges(); });
    }

    /// <summary>
    /// A client that keeps cookies and does not follow redirects.
    /// </summary>
    public HttpClient Browser()
    {
        return CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
    }

    /// <summary>
    /// Posts a form with the antiforgery token of the page it was sent from.
    /// </summary>
    public static async Task<HttpResponseMessage> PostForm(HttpClient client, string page, string action, HttpContent content)
    {
        var html = await client.GetStringAsync(page);
        var token = Regex.Match(html, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        if (content is MultipartFormDataContent multipart)
        {
            multipart.Add(new StringContent(token), "__RequestVerificationToken");
        }
        else
        {
            var fields = await content.ReadAsStringAsync();
            content = new StringContent(fields + "&__RequestVerificationToken=" + WebUtility.UrlEncode(token), System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
        }
        return await client.PostAsync(action, content);
    }

    public static MultipartFormDataContent File(string field, string fileName, string text)
    {
        return new MultipartFormDataContent { { new StringContent(text), field, fileName } };
    }

    public static async Task<HttpResponseMessage> SignIn(HttpClient client, string user, string password)
    {
        var response = await PostForm(client, "/Identity/Account/Login", "/Identity/Account/Login",
            new FormUrlEncodedContent(new Dictionary<string, string> { ["Input.Email"] = user, ["Input.Password"] = password }));
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        return response;
    }

    /// <summary>
    /// The first start: the administrator signs in and opens Index, which makes this PC's gateway
    /// setting, and with it anonymous sign-in is allowed.
    /// </summary>
    public void Start()
    {
        var administrator = Browser();
        SignIn(administrator, "admin@localhost", "FieldGateway#1").GetAwaiter().GetResult();
        administrator.GetAsync("/").GetAwaiter().GetResult();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        if (Directory.Exists(Root))
        {
            Directory.Delete(Root, true);
        }
    }

    private class LoopbackClientFactory : IHttpClientFactory
    {
        private readonly Func<HttpMessageHandler> handler;

        public LoopbackClientFactory(Func<HttpMessageHandler> handler)
        {
            this.handler = handler;
        }

        public HttpClient CreateClient(string name)
        {
            return new HttpClient(new SynchronousHandler { InnerHandler = handler() });
        }
    }

    /// <summary>
    /// The test server's handler sends asynchronously only; Index sends synchronously.
    /// </summary>
    private class SynchronousHandler : DelegatingHandler
    {
        protected override HttpResponseMessage Send(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            return SendAsync(request, cancellationToken).GetAwaiter().GetResult();
        }
    }
}
