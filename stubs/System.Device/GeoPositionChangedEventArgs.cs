// Part of the System.Device.Location stand-in (see GeoCoordinateWatcher.cs).
namespace System.Device.Location
{
    public class GeoPositionChangedEventArgs<T> : EventArgs
    {
        public GeoPosition<T> Position { get; }

        public GeoPositionChangedEventArgs(GeoPosition<T> position)
        {
            Position = position;
        }
    }
}
