/*
 * A device record that pairs an id and a name with a lock status.
 */
namespace Melvalio.Poco.Models.Security;

public class DeviceItem
{
    public string Id { get; set; }
    public string Name { get; set; }
    public LockStatus LockStatus { get; set; }
}
