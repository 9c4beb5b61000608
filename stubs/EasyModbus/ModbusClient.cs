// Stand-in for the EasyModbus library, which is not served here. CSScript hands this class's
// assembly and namespace to every script; only the type itself is used, so it has no members.
namespace EasyModbus
{
    public class ModbusClient
    {
    }
}
