// Stand-in for Xam.Plugin.DeviceMotion: the phone's motion sensors. No sensor reads here: a caller reports a reading
// (Report), which reaches the SensorValueChanged handlers while that sensor is started.
using System.Collections.Generic;
using DeviceMotion.Plugin.Abstractions;

namespace DeviceMotion.Plugin.Abstractions
{
    public enum MotionSensorType { Accelerometer, Gyroscope, Magnetometer, Compass }

    public enum MotionSensorDelay { Fastest = 0, Game = 20, Ui = 60, Default = 200 }

    public class MotionValue
    {
        public double? Value { get; set; }
    }

    public class MotionVector : MotionValue
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    public class SensorValueChangedEventArgs : System.EventArgs
    {
        public MotionSensorType SensorType { get; set; }
        public MotionValue Value { get; set; }
    }

    public delegate void SensorValueChangedEventHandler(object sender, SensorValueChangedEventArgs e);

    public interface IDeviceMotion
    {
        event SensorValueChangedEventHandler SensorValueChanged;
        void Start(MotionSensorType sensorType, MotionSensorDelay interval = MotionSensorDelay.Default);
        void Stop(MotionSensorType sensorType);
    }
}

namespace DeviceMotion.Plugin
{
    public static class CrossDeviceMotion
    {
        public static DeviceMotionImplementation Current { get; } = new DeviceMotionImplementation();
    }

    public class DeviceMotionImplementation : IDeviceMotion
    {
        readonly HashSet<MotionSensorType> started = new HashSet<MotionSensorType>();

        public event SensorValueChangedEventHandler SensorValueChanged;

        /// <summary>
        /// The interval is ignored and no sensor is registered here, unlike the plugin, which
        /// registers an Android sensor listener at that delay.
        /// </summary>
        public void Start(MotionSensorType sensorType, MotionSensorDelay interval = MotionSensorDelay.Default) => started.Add(sensorType);

        public void Stop(MotionSensorType sensorType) => started.Remove(sensorType);

        public bool IsActive(MotionSensorType sensorType) => started.Contains(sensorType);

        /// <summary>A reading of a sensor (stand-in input); it is dropped while the sensor is stopped.</summary>
        public void Report(MotionSensorType sensorType, MotionValue value)
        {
            if (started.Contains(sensorType))
                SensorValueChanged?.Invoke(this, new SensorValueChangedEventArgs { SensorType = sensorType, Value = value });
        }
    }
}
