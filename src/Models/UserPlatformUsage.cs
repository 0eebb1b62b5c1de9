/*
 * Carries three strings: a platform name, its version and an Office name.
 */
using System;

namespace ZALBEFEN.Addins.WindowsWordAddin.Models
{
    public class UserPlatformUsage
    {
        public string PlatformName { get; set; }

        public string Version { get; set; }

        public string OfficeName { get; set; }

    }
}
