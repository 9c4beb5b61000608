using FieldGatewaySettings.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;

namespace FieldGatewaySettings;

/// <summary>
/// サービスとリクエストパイプラインの構成
/// </summary>
public class Startup
{
    public IConfiguration Configuration { get; }

    public Startup(IConfiguration configuration)
    {
        Configuration = configuration;
    }

    public void ConfigureServices(IServiceCollection services)
    {
        services.AddDbContext<ApplicationDbContext>(options =>
            options.UseSqlite(Configuration.GetConnectionString("DefaultConnection")));
        services.AddDefaultIdentity<IdentityUser>()
            .AddRoles<IdentityRole>()
            .AddEntityFrameworkStores<ApplicationDbContext>();
        // サインインのCookieは他のサイトからのリクエストには付けない(設定を変えるGETハンドラーのクロスサイト要求対策)
        services.ConfigureApplicationCookie(options => options.Cookie.SameSite = SameSiteMode.Strict);
        services.AddScoped<IAuthorizationHandler, AllowAnonymousHandler>();
        services.Configure<AppConfiguration>(Configuration.GetSection(nameof(AppConfiguration)));
        services.AddHttpClient();
        services.AddRazorPages();
        services.AddControllers();
    }

    public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
    {
        if (!env.IsDevelopment())
        {
            app.UseExceptionHandler("/Error");
        }

        using (var scope = app.ApplicationServices.CreateScope())
        {
            var configuration = scope.ServiceProvider.GetRequiredService<Microsoft.Extensions.Options.IOptions<AppConfiguration>>().Value;
            foreach (var directory in new[] { configuration.RequestDirectory, configuration.AddressSpaceDirectory, Path.GetDirectoryName(configuration.LicensePath) })
            {
                Directory.CreateDirectory(directory);
            }
            scope.ServiceProvider.GetRequiredService<ApplicationDbContext>().Database.Migrate();
            CreateAdministrator(scope.ServiceProvider).GetAwaiter().GetResult();
        }

        app.UseStaticFiles();
        app.UseRouting();
        app.UseAuthentication();
        app.UseAuthorization();
        app.UseEndpoints(endpoints =>
        {
            endpoints.MapRazorPages();
            endpoints.MapControllers();
        });
    }

    /// <summary>
    /// Administratorロールと、appsettings.jsonのAdministratorセクションの管理者アカウントを作成します。
    /// </summary>
    private async Task CreateAdministrator(IServiceProvider services)
    {
        var roleManager = services.GetRequiredService<RoleManager<IdentityRole>>();
        if (!await roleManager.RoleExistsAsync("Administrator"))
        {
            await roleManager.CreateAsync(new IdentityRole("Administrator"));
        }

        var userManager = services.GetRequiredService<UserManager<IdentityUser>>();
        var userName = Configuration["Administrator:UserName"];
        if (await userManager.FindByNameAsync(userName) == null)
        {
            var user = new IdentityUser { UserName = userName, Email = userName, EmailConfirmed = true };
            var result = await userManager.CreateAsync(user, Configuration["Administrator:Password"]);
            if (!result.Succeeded)
            {
                throw new InvalidOperationException(string.Join(" ", result.Errors.Select(e => e.Description)));
            }
            await userManager.AddToRoleAsync(user, "Administrator");
        }
    }
}
