// Stand-in for Plugin.Vibrate: there is no vibrator here; it only counts the requests.
using System;

namespace Plugin.Vibrate
{
    public class CrossVibrate
    {
        public static CrossVibrate Current { get; } = new CrossVibrate();

        public int Vibrations { get; private set; }

        public void Vibration(TimeSpan duration) => Vibrations++;
    }
}
