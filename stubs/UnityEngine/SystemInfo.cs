// Stand-in for Unity's UnityEngine.SystemInfo: the hardware of a stand-in device, settable by tests and
// the host.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The device values here are plain settable defaults rather than Unity's read-only reports of
    /// the real hardware, and SupportsRenderTextureFormat ignores its format, answering
    /// supportsRenderTextures for every format, where Unity checks each format on the device.
    /// </summary>
    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public enum NPOTSupport
    {
        None = 0,
        Restricted = 1,
        Full = 2
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Shadowmap = 3,
        RGB565 = 4,
        ARGB4444 = 5,
        Default = 7,
        DefaultHDR = 9
    }

    public static partial class SystemInfo
    {
        public static string deviceModel { get; set; } = "Stand-in Device";
        public static string deviceName { get; set; } = "stand-in";
        public static DeviceType deviceType { get; set; } = DeviceType.Handheld;
        public static int graphicsDeviceID { get; set; }
        public static string graphicsDeviceName { get; set; } = "Stand-in GPU";
        public static string graphicsDeviceVendor { get; set; } = "Stand-in";
        public static int graphicsDeviceVendorID { get; set; }
        public static string graphicsDeviceVersion { get; set; } = "OpenGL ES 3.0";
        public static int graphicsPixelFillrate { get; set; } = -1;
        public static int graphicsShaderLevel { get; set; } = 35;
        public static int maxTextureSize { get; set; } = 4096;
        public static NPOTSupport npotSupport { get; set; } = NPOTSupport.Full;
        public static string operatingSystem { get; set; } = "Android OS";
        public static int processorCount { get; set; } = Environment.ProcessorCount;
        public static string processorType { get; set; } = "ARMv7";
        public static int supportedRenderTargetCount { get; set; } = 4;
        public static bool supports3DTextures { get; set; } = true;
        public static bool supportsAccelerometer { get; set; } = true;
        public static bool supportsComputeShaders { get; set; }
        public static bool supportsGyroscope { get; set; } = true;
        public static bool supportsImageEffects { get; set; } = true;
        public static bool supportsInstancing { get; set; } = true;
        public static bool supportsLocationService { get; set; } = true;
        public static bool supportsRenderTextures { get; set; } = true;
        public static bool supportsShadows { get; set; } = true;
        public static bool supportsStencil { get; set; } = true;
        public static bool supportsVertexPrograms { get; set; } = true;
        public static bool supportsVibration { get; set; } = true;
        public static int systemMemorySize { get; set; } = 2048;

        public static bool SupportsRenderTextureFormat(RenderTextureFormat format)
        {
            return supportsRenderTextures;
        }
    }
}
