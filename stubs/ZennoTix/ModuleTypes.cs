// Stand-in for the native half of the mixed-mode module, which is not in the repository:
// its types outside any namespace, the runtime-support types it carries, and the DataValue
// of ZennoTix.DataChangesReceived. Declarations only, so that the managed half compiles.
using System;

internal struct BufferSlot { }
internal struct CLRDataConvert { }
internal struct ClientMain { }
internal struct ClientSessionIF { }
internal struct ClientSessionThread { }
internal struct ExHistoricalEvent {
    internal struct HistoricalEventKey { }
}
internal struct ExServerEndpoint { }
internal struct ExServerEndpoint_Hotspot { }
internal struct ExServerFile { }
internal struct ExServerFileDirectory { }
internal struct ExServerMethod { }
internal struct ExServerMethodGenerateFileForRead { }
internal struct ExServerReadTransaction { }
internal struct ExServerReadTransaction_Hotspot { }
internal struct ExServerSubscription { }
internal struct HistorizingVariableReadRawContinuationPoint { }
internal struct LanguageSupport { }
internal struct OneShotMethod { }
internal struct OpcUa { }
internal struct OpcUaCreator { }
internal struct OpcUaCreator_Hotspot { }
internal struct OpcUaDataManagementInfo { }
internal struct OpcUa_Hotspot { }
internal struct PasswordEncrypter { }
internal struct ServerAddressSpace { }
internal struct ServerDataFilterProcess { }
internal struct ServerDataFilterProcessCalc_Hotspot { }
internal struct ServerDataFilterProcessConvert_Hotspot { }
internal struct ServerDataHistoricalThread { }
internal struct ServerDataIFFINS_Hotspot {
    internal struct DeviceSetting { }
}
internal struct ServerDataIFMcProtocol_HotSpot {
    internal struct DeviceSetting { }
}
internal struct ServerDataIFSpreadSheet_Hotspot { }
internal struct ServerDataIFSystem_Hotspot { }
internal struct ServerDataIFTransferFile_Hotspot { }
internal struct ServerDataIFTransfer_Hotspot { }
internal struct ServerDataTable { }
internal struct ServerDataTableJson { }
internal struct ServerDataTableJson_Hotspot { }
internal struct ServerDataThread { }
internal struct ServerDataThreadTransfer_Hotspot { }
internal struct ServerEventManager { }
internal struct ServerEventManagerJson { }
internal struct ServerMain { }
internal struct ServerMain_Hotspot { }
internal struct ServerMethodManager { }
internal struct ServerMethodManagerJson { }
internal struct ServerMethodManagerJson_Hotspot { }
internal struct SocketConnection { }
internal struct Util { }
internal struct _Mbstatet { }
internal enum __std_fs_dir_handle { }
internal struct ad {
    internal struct __clr_placement_new_t { }
}
internal struct af {
    internal struct __clr_placement_new_t { }
}
internal struct g {
    internal struct __clr_placement_new_t { }
}
internal struct k {
    internal struct __clr_placement_new_t { }
}
internal struct p {
    internal struct __clr_placement_new_t { }
}
internal struct tFilterInfo { }
internal struct tMethodData { }
internal enum tagEnumStatusCode { EnumStatusCode_Good }
internal enum Progress { Unloaded }
internal enum __scrt_native_startup_state { uninitialized }
internal class ModuleLoadException : Exception
{
    internal ModuleLoadException(string message) : base(message) { }
    internal ModuleLoadException(string message, Exception inner) : base(message, inner) { }
}
internal class ModuleLoadExceptionHandlerException : ModuleLoadException
{
    internal ModuleLoadExceptionHandlerException(string message, Exception inner, Exception nested) : base(message, inner) { }
}
internal class ModuleUninitializer
{
    internal static ModuleUninitializer _ModuleUninitializer;
    internal void AddHandler(EventHandler handler) { }
}
namespace ZennoTix
{
    public class DataValue { }
}
