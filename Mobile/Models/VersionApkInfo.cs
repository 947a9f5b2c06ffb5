/*
 * Describes one app package: version text, description, package URL, and mandatory and enabled
 * flags.
 */
namespace Mobile.Models
{
    public class VersionApkInfo
    {
        public string ApkVersion { get; set; }
        public string Description { get; set; }
        public string ApkUrl { get; set; }
        public bool IsMandatory { get; set; }
        public bool IsEnabled { get; set; }
    }
}
