/*
 * Enumerates four kinds of subscription change, with DateChanged as the default value 0.
 */
namespace Melvalio.Poco.Enums
{
    public enum SubscriptionLogChangeType
    {
        DateChanged,
        SubscriptionCanceled,
        SubscriptionRevoked,
        SubscriptionAdded
    }
}
