// Stand-in for the input library's runtime configuration: the settings are held as set.
namespace Rewired
{
    public static partial class ReInput
    {
        public static ConfigHelper configuration { get; } = new ConfigHelper();

        public sealed class ConfigHelper
        {
            internal ConfigHelper() { }

            public bool ignoreInputWhenAppNotInFocus { get; set; } = true;
        }
    }
}
