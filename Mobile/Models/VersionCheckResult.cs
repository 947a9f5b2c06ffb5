/*
 * Pairs an IsNewRelease flag with a VersionApkInfo, both plainly settable.
 */
using Mobile.Models;

namespace Mobile.Models
{
    public class VersionCheckResult
    {
        public bool IsNewRelease { get; set; }
        public VersionApkInfo VersionInfo { get; set; }
    }
}
