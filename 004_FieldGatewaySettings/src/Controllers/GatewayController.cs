using FieldGatewaySettings.Data;
using FieldGatewaySettings.Pages;
using FieldGatewaySettings.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

namespace FieldGatewaySettings.Controllers
{
    /// <summary>
    /// 他のGatewayのIndexページが問い合わせる、このPCのGatewayの設定と状態
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class GatewayController : ControllerBase
    {
        private readonly ILogger<GatewayController> logger;
        private readonly IWebHostEnvironment env;
        private readonly ApplicationDbContext dbContext;
        private readonly IHttpClientFactory clientFactory;
        private readonly AppConfiguration configuration;
        private readonly IGatewayTaskQueue taskQueue;

        public GatewayController(ILogger<GatewayController> logger, ApplicationDbContext dbContext, IWebHostEnvironment env, IHttpClientFactory clientFactory, IOptions<AppConfiguration> options, IGatewayTaskQueue taskQueue)
        {
            this.logger = logger;
            this.env = env;
            this.dbContext = dbContext;
            this.clientFactory = clientFactory;
            this.configuration = options.Value;
            this.taskQueue = taskQueue;
        }

        /// <summary>
        /// このPCのGatewayの設定(Id 1)を返します。
        /// </summary>
        [HttpGet]
        public ActionResult<GatewaySetting> Get()
        {
            var setting = dbContext.GatewaySettings.FirstOrDefault(s => s.Id == 1);
            if (setting == null)
            {
                return NotFound();
            }
            return setting;
        }

        /// <summary>
        /// このPCのGatewayの状態を、Indexページと同じ方法で求めて返します。
        /// </summary>
        [HttpGet("Status")]
        public ActionResult<MonitorGateway> GetStatus()
        {
            var setting = dbContext.GatewaySettings.FirstOrDefault(s => s.Id == 1);
            if (setting == null)
            {
                return NotFound();
            }
            return IndexModel.Get(logger, setting, env, configuration, clientFactory, dbContext);
        }

        /// <summary>
        /// このPCのGatewayを開始し、開始処理の完了後にIndexページへ戻ります。
        /// </summary>
        [HttpPost("Start")]
        [Authorize(Roles = "Administrator")]
        public IActionResult Start()
        {
            taskQueue.Start();
            return RedirectToPage("/Index");
        }

        /// <summary>
        /// このPCのGatewayを停止し、停止処理の完了後にIndexページへ戻ります。
        /// </summary>
        [HttpPost("Stop")]
        [Authorize(Roles = "Administrator")]
        public IActionResult Stop()
        {
            taskQueue.Stop();
            return RedirectToPage("/Index");
        }
    }
}
