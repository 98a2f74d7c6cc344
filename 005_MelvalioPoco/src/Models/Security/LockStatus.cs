/*
 * Lock states; Unknown is 0, so an unset value reads as Unknown.
 */
namespace Melvalio.Poco.Models.Security;

public enum LockStatus
{
    Unknown,
    Locked,
    Unlocked
}
