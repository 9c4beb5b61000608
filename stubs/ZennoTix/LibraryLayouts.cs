// Stand-in for the native half of the mixed-mode module, which is not in the repository:
// the layouts of the libraries it links (opaque structs). Declarations only, so that the
// managed half compiles.
namespace SoftingOPCToolbox5
{
    internal struct aaq { }
    internal struct abc { }
    internal struct abd { }
    internal struct ace { }
    internal struct acm { }
    internal struct acr { }
    internal struct ads { }
    internal struct adu { }
    internal struct aej { }
    internal struct aek { }
    internal struct aem { }
    internal struct aen { }
    internal struct afh { }
    internal struct afi { }
    internal struct afj { }
    internal struct agk { }
    internal struct ago { }
    internal struct Argument { }
    internal struct avx { }
    internal struct BrowseContinuation { }
    internal struct BrowseDescription { }
    internal struct ConnectionJob { }
    internal struct DataValue { }
    internal struct dm { }
    internal struct FileSystemHandle { }
    internal struct gw { }
    internal struct HistoryEventFieldList { }
    internal struct hm { }
    internal struct ho { }
    internal struct hw { }
    internal struct IGuid { }
    internal struct INodeId { }
    internal struct NodeId { }
    internal struct os { }
    internal struct ot { }
    internal struct ou { }
    internal struct ov { }
    internal struct PoolBlock { }
    internal struct PoolFrame { }
    internal struct QualifiedName { }
    internal struct ReadValueId { }
    internal struct StructureField { }
    internal struct Trace { }
    internal struct tx { }
    internal struct Value { }
    internal struct WriteValue { }
}
namespace SoftingOPCToolbox5.Server
{
    internal struct AddressSpaceRoot { }
    internal struct BaseNode { }
    internal struct Endpoint { }
    internal struct File { }
    internal struct HistoryReadRawContinuationPoint { }
    internal struct MethodCallRequest { }
    internal struct MethodCallTransaction { }
    internal struct Object { }
    internal struct ReadTransaction { }
    internal struct Subscription { }
    internal struct Variable { }
}
namespace nlohmann.json_abi_v3_12_0
{
    internal struct xq { }
    internal struct yx { }
}
namespace nlohmann.json_abi_v3_12_0.detail
{
    internal struct xw { }
    internal struct xz { }
}
namespace msclr
{
    internal struct bee { }
}
namespace msclr.interop.details
{
    internal struct beb { }
}
namespace nanodbc
{
    internal struct attribute { }
    internal struct connection {
        internal struct attribute { }
        internal struct connection_impl { }
    }
    internal struct date { }
    internal struct result {
        internal struct result_impl { }
    }
    internal struct statement {
        internal struct statement_impl { }
    }
    internal struct time { }
    internal struct timestamp { }
}
namespace Utilities
{
    internal struct Event { }
}
namespace Synchronization
{
    internal struct MutexHandleGuard { }
}
namespace Localization { }
