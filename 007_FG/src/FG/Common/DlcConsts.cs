/*
 * Constants for downloadable content items: flag names, the file extension and target folder,
 * texture settings, and limits on size, lifetime and dimensions.
 */
namespace FG.Common
{
    public static class DlcConsts
    {
        public const string DlcDisabled = "DLC_DISABLED";

        public const string AllowDlcImagesOver2Mb = "ALLOW_DLC_IMAGES_OVER_2MB";

        public const string FileExtension = ".dlc";

        public const string TargetPath = "DlcItems";

        public const bool UseMips = false;

        public const bool KeepCPUCopyAround = true;

        public const long InvalidTimestamp = 0L;

        /// <summary>
        /// 2 × 1024 × 1024 = 2,097,152 bytes; the L suffix keeps the product in long arithmetic.
        /// </summary>
        public const long ImageSize2Mb = 2L * 1024 * 1024;

        public const long ImageSize10Mb = 10L * 1024 * 1024;

        public const int InvalidHash = 0;

        /// <summary>
        /// 7 × 24 × 60 × 60 = 604,800 seconds, which is one week.
        /// </summary>
        public const long MaxFileLifetimeInSeconds = 7L * 24 * 60 * 60;

        public const bool ApplyCompression = false;

        /// <summary>
        /// 3840 by 2160 is the width and height of a 4K UHD frame.
        /// </summary>
        public const int MaxTextureWidth = 3840;

        public const int MaxTextureHeight = 2160;
    }
}
