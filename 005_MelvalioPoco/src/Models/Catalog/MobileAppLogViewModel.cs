/*
 * Carries an error report from a mobile app: the user id, device and operating system details, app
 * version and build, and the error message with its stack trace. No field is validated.
 */
namespace Melvalio.Poco.Models.Catalog
{
    public class MobileAppLogViewModel
    {
        public string ApplicationUserId { get; set; }
        public string MobileDevice { get; set; }
        public string MobileManufacturer { get; set; }
        public string OperatingSystemVersion { get; set; }
        public string AppVersion { get; set; }
        public string AppBuild { get; set; }
        public string ErrorMessage { get; set; }
        public string StackTrace { get; set; }
    }
}
