// Stand-in for Plugin.Compass: the phone has a compass; it only remembers whether it is running.
namespace Plugin.Compass
{
    public interface ICompass
    {
        bool IsSupported { get; }
        void Start(bool highAccuracy = false);
        void Stop();
    }

    public static class CrossCompass
    {
        public static ICompass Current { get; } = new CompassImplementation();

        sealed class CompassImplementation : ICompass
        {
            public bool IsSupported => true;
            public bool IsRunning { get; private set; }

            public void Start(bool highAccuracy = false) => IsRunning = true;

            public void Stop() => IsRunning = false;
        }
    }
}
