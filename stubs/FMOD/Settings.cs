// Stand-in for FMODUnity's Settings and Platform: holds the speaker mode the game sets.
using FMOD;

namespace FMODUnity
{
    public class Settings
    {
        private static Settings _instance;
        private readonly Platform _platform = new Platform();

        public static Settings Instance => _instance ??= new Settings();

        /// <summary>
        /// FindCurrentPlatform always returns one shared Platform, starting at stereo, whatever
        /// platform the game runs on, unlike FMODUnity's per-platform settings.
        /// </summary>
        public Platform FindCurrentPlatform() => _platform;
    }

    public class Platform
    {
        private SPEAKERMODE _speakerMode = SPEAKERMODE.STEREO;

        public struct PropertyAccessor<T>
        {
            private readonly System.Func<Platform, T> _get;
            private readonly System.Action<Platform, T> _set;

            public PropertyAccessor(System.Func<Platform, T> get, System.Action<Platform, T> set)
            {
                _get = get;
                _set = set;
            }

            public T Get(Platform platform) => _get(platform);

            public void Set(Platform platform, T value) => _set(platform, value);
        }

        public static class PropertyAccessors
        {
            public static readonly PropertyAccessor<SPEAKERMODE> SpeakerMode =
                new PropertyAccessor<SPEAKERMODE>(p => p._speakerMode, (p, v) => p._speakerMode = v);
        }
    }
}
