/*
 * Carries a device id together with the new name to give it.
 */
namespace Melvalio.Poco.Models.Security;

public class SafeNameUpdateModel
{
    public string DeviceId { get; set; }
    public string Name { get; set; }
}
