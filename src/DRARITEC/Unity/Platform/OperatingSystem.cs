/*
 * Platform enums: operating system with Unknown last, screen resolution tiers, and shadow types.
 */
namespace DRARITEC.Unity.Platform
{
    public enum OperatingSystem
    {
        iOS,
        Android,
        Unknown
    }
    
    public enum ScreenResolution
    {
        SD,
        HD,
        SHD
    }

    public enum ShadowsType
    {
        MultiBlob,
        Rendered
    }
}
