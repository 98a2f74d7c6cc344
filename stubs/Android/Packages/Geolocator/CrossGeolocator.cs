// Stand-in for Xam.Plugin.Geolocator: the phone's location is the position a caller sets (Position), (0, 0) until then.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position() { }

        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position) { Position = position; }

        public Position Position { get; }
    }

    public interface IGeolocator
    {
        bool IsGeolocationAvailable { get; }
        event EventHandler<PositionEventArgs> PositionChanged;
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static GeolocatorImplementation Current { get; } = new GeolocatorImplementation();
    }

    public class GeolocatorImplementation : IGeolocator
    {
        Position position = new Position();

        public bool IsGeolocationAvailable => true;

        /// <summary>Where the phone is (stand-in input); setting it raises PositionChanged.</summary>
        public Position Position
        {
            get => position;
            set
            {
                position = value;
                PositionChanged?.Invoke(this, new PositionEventArgs(value));
            }
        }

        public event EventHandler<PositionEventArgs> PositionChanged;

        /// <summary>
        /// This answers at once with the set position and ignores timeout and token, unlike the
        /// plugin, which asks the location provider and can time out or fail.
        /// </summary>
        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false) => Task.FromResult(position);
    }
}
