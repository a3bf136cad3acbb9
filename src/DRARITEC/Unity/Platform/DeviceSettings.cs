/*
 * Carries a device's graphics settings: antialiasing, shadow type, quality profile name and target
 * frame rate. ToString renders them as labeled values, one per line.
 */
using System;

namespace DRARITEC.Unity.Platform
{
    public class DeviceSettings
    {
        public bool EnableAntialiasing {get; set;}
        public ShadowsType ShadowsType { get; set; }
        public string QualityProfile { get; set; }
        public int TargetFPS { get; set; }

        public override string ToString()
        {
            return "Enable antialiasing: " + EnableAntialiasing +
                   Environment.NewLine +
                   "ShadowsType: " + ShadowsType +
                   Environment.NewLine +
                   "QualityProfile: " + QualityProfile +
                   Environment.NewLine +
                   "Target FPS: " +
                   TargetFPS;
}
    }
}
