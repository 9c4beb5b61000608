// Part of the System.Device.Location stand-in (see GeoCoordinateWatcher.cs).
namespace System.Device.Location
{
    public class GeoCoordinate
    {
        public double Latitude { get; }

        public double Longitude { get; }

        public GeoCoordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }
    }
}
