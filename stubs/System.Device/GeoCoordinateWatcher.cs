// Stand-in for System.Device.Location (Windows' location service; Mono has no System.Device).
// Once started, the watcher reports the position that the GEOCOORD_POSITION environment variable
// gives as "latitude,longitude" and is Ready; without it, it stays NoData.
using System;
using System.Globalization;

namespace System.Device.Location
{
    public class GeoCoordinateWatcher
    {
        public event EventHandler<GeoPositionChangedEventArgs<GeoCoordinate>> PositionChanged;

        public GeoPositionStatus Status { get; private set; } = GeoPositionStatus.NoData;

        public GeoPosition<GeoCoordinate> Position { get; private set; }

        public GeoCoordinateWatcher(GeoPositionAccuracy desiredAccuracy)
        {
        }

        public void Start()
        {
            var setting = Environment.GetEnvironmentVariable("GEOCOORD_POSITION");
            if (string.IsNullOrEmpty(setting))
            {
                return;
            }
            var parts = setting.Split(',');
            var location = new GeoCoordinate(
                double.Parse(parts[0], CultureInfo.InvariantCulture),
                double.Parse(parts[1], CultureInfo.InvariantCulture));
            Position = new GeoPosition<GeoCoordinate>(location);
            Status = GeoPositionStatus.Ready;
            PositionChanged?.Invoke(this, new GeoPositionChangedEventArgs<GeoCoordinate>(Position));
        }
    }
}
