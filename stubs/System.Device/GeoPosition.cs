// Part of the System.Device.Location stand-in (see GeoCoordinateWatcher.cs).
namespace System.Device.Location
{
    public class GeoPosition<T>
    {
        public T Location { get; }

        public GeoPosition(T location)
        {
            Location = location;
        }
    }
}
