using FieldGatewaySettings.Data.Extends.VehicleLinkage;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// 設定データベース(SQLite)
    /// </summary>
    public class ApplicationDbContext : IdentityDbContext
    {
        public ApplicationDbContext(DbContextOptions<ApplicationDbContext> options)
            : base(options)
        {
        }

        public DbSet<GatewaySetting> GatewaySettings { get; set; }
        public DbSet<AddressSpace> AddressSpaces { get; set; }
        public DbSet<CertificateSetting> CertificateSettings { get; set; }
        public DbSet<ExternalToolSetting> ExternalToolSettings { get; set; }
        public DbSet<AllocationSetting> AllocationSettings { get; set; }
        public DbSet<FileTransferSetting> FileTransferSettings { get; set; }
        public DbSet<CsvSetting> CsvSettings { get; set; }
        public DbSet<SpreadSheetSetting> SpreadSheetSettings { get; set; }
        public DbSet<FtpClientSetting> ClientSettings { get; set; }
        public DbSet<FtpServerSetting> ServerSettings { get; set; }
        public DbSet<ModbusSetting> ModbusSettings { get; set; }
        public DbSet<OpcUaSetting> OpcUaSettings { get; set; }
        public DbSet<PlcSetting> PlcSettings { get; set; }
        public DbSet<MethodSetting> MethodSettings { get; set; }
        public DbSet<UaEventSetting> UaEventSettings { get; set; }
        public DbSet<ConvertSetting> ConvertSettings { get; set; }
        public DbSet<ValueConvertSetting> ValueConvertSettings { get; set; }
        public DbSet<MoveDecimalPointSetting> MoveDecimalPointSettings { get; set; }
        public DbSet<BitwiseSetting> BitwiseSettings { get; set; }
        public DbSet<ArithmeticSetting> ArithmeticSettings { get; set; }
        public DbSet<CustomDataSourceSetting> CustomDataSourceSettings { get; set; }
        public DbSet<HistoryCustomDataSourceSetting> HistoryCustomDataSourceSettings { get; set; }
        public DbSet<VehicleLinkageSetting> VehicleLinkageSettings { get; set; }
        public DbSet<CsvMappingFile> VehicleLinkageSettings_NodeIdStageFilesSettings { get; set; }

        protected override void OnModelCreating(ModelBuilder builder)
        {
            base.OnModelCreating(builder);

            // FTPサーバー自身の設定(FtpServerSettingsModelが必ず読む行)
            builder.Entity<FtpServerSetting>().HasData(new FtpServerSetting { Id = 1, Name = "FTPサーバー", LocalDirectory = @"C:\FtpRoot" });
        }
    }
}
