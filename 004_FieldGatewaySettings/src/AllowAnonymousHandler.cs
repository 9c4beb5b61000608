/*
 * Lets every pending authorization requirement pass when the stored gateway setting with Id 1
 * allows anonymous login; otherwise it leaves them to other handlers.
 */
using Microsoft.AspNetCore.Authorization;
using System.Linq;
using System.Threading.Tasks;
using FieldGatewaySettings.Data;

public class AllowAnonymousHandler : IAuthorizationHandler
{
    private ApplicationDbContext dbContext;

    public AllowAnonymousHandler(ApplicationDbContext dbContext)
    {
        this.dbContext = dbContext;
    }

    public Task HandleAsync(AuthorizationHandlerContext context)
    {
        var gatewaySetting = dbContext.GatewaySettings.FirstOrDefault(s => s.Id == 1);
        if ((gatewaySetting != null) && (gatewaySetting.AllowAnonymousLogin == true))
        {
            // Succeed removes a requirement from the pending set, so the set is copied before
            // looping.
            foreach (var requirement in context.PendingRequirements.ToList())
            {
                context.Succeed(requirement);
            }
        }
        return Task.CompletedTask;
    }
}
