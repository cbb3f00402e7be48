using System;
using WebP.Extern;

namespace WebP
{
    public class Info
    {
        /// <summary>
        /// Get the Webp decoder version.
        /// version_format: v0.v1.v2
        /// version: (v0 << 16) | (v1 << 8) | v2
        /// </summary>
        /// <returns>version format: v0.v1.v2</returns>
        public static String GetDecoderVersion()
        {
            uint version =
                (uint)NativeBindings.WebPGetDecoderVersion();
 
            // The native value packs v0 in bits 16-23, v1 in 8-15 and v2 in 0-7: 0x000601 gives
            // "0.6.1".
            uint revision = version & 0x000000ff;
            uint minor = (version >> 8) & 0x000000ff;
            uint major = (version >> 16) & 0x000000ff;
            return major + "." + minor + "." + revision;
        }
 
 
        /// <summary>
        /// Get the Webp encoder version.
        /// version_format: v0.v1.v2
        /// version: (v0 << 16) | (v1 << 8) | v2
        /// </summary>
        /// <returns>version format: v0.v1.v2</returns>
        public static String GetEncoderVersion()
        {
            uint version =
                (uint)NativeBindings.WebPGetEncoderVersion();
 
            // Same byte layout as the decoder version: the high byte is printed first.
            uint revision = version & 0x000000ff;
            uint minor = (version >> 8) & 0x000000ff;
            uint major = (version >> 16) & 0x000000ff;
            return major + "." + minor + "." + revision;
        }
    }
}
