// Stand-in for Microsoft.Maui.Devices.Sensors.Compass (Microsoft.Maui.Essentials throws on plain net10.0): no sensor
// reads here; a caller reports a heading (Report), which reaches ReadingChanged while the compass is started.
using System;

namespace Microsoft.Maui.Devices.Sensors
{
    public enum SensorSpeed { Default, UI, Game, Fastest }

    public struct CompassData
    {
        public CompassData(double headingMagneticNorth) { HeadingMagneticNorth = headingMagneticNorth; }

        public double HeadingMagneticNorth { get; }
    }

    public class CompassChangedEventArgs : EventArgs
    {
        public CompassChangedEventArgs(CompassData reading) { Reading = reading; }

        public CompassData Reading { get; }
    }

    public interface ICompass
    {
        bool IsSupported { get; }
        bool IsMonitoring { get; }
        event EventHandler<CompassChangedEventArgs> ReadingChanged;
        void Start(SensorSpeed sensorSpeed);
        void Stop();
        void Report(double headingMagneticNorth);
    }

    public static class Compass
    {
        public static ICompass Default { get; } = new DeviceCompass();

        sealed class DeviceCompass : ICompass
        {
            public bool IsSupported => true;
            public bool IsMonitoring { get; private set; }

            public event EventHandler<CompassChangedEventArgs> ReadingChanged;

            /// <summary>
            /// A second Start while monitoring is accepted and the speed is ignored; the real
            /// compass throws InvalidOperationException when it is already started.
            /// </summary>
            public void Start(SensorSpeed sensorSpeed) => IsMonitoring = true;

            public void Stop() => IsMonitoring = false;

            public void Report(double headingMagneticNorth)
            {
                if (IsMonitoring)
                    ReadingChanged?.Invoke(this, new CompassChangedEventArgs(new CompassData(headingMagneticNorth)));
            }
        }
    }
}
