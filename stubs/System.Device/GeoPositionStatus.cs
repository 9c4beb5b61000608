// Part of the System.Device.Location stand-in (see GeoCoordinateWatcher.cs).
namespace System.Device.Location
{
    public enum GeoPositionStatus
    {
        NoData,
        Ready,
    }
}
