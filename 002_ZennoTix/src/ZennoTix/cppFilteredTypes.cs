/*
 * Declares a callback type for receiving a named item's changed DataValue.
 */
namespace ZennoTix
{
    public delegate void DataChangesReceived(string itemName, DataValue value);
}
