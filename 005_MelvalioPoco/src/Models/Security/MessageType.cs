/*
 * Security message kinds; None is 0 and the default for unset values.
 */
namespace Melvalio.Poco.Models.Security;

public enum MessageType
{
    None,
	LockChangeEvent,
	NewDeviceProvisioned,
	DeviceReset
}
