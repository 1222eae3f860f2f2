/*
 * Holds CDO configuration and auth info in static properties shared process-wide.
 */
namespace LoanHeaderPlugin.Common
{
    public class AppData
    {
        public static global::Config.CDOConfig CdoConfig { get; set; }
        public static global::DTO.AuthInfo AuthInfo { get; set; }
    }
}
