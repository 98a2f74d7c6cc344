/*
 * Links a device id to a user id, both held as strings.
 */
namespace Melvalio.Poco.Models.Security;

public class DeviceUserViewModel
{
    public string DeviceId { get; set; }
    public string UserId { get; set; }
}
