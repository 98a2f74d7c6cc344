/*
 * Enumerates how a purchase originated; CaliberUserRecord holds it as a nullable value.
 */
namespace Melvalio.Poco.Enums
{
    public enum PurchaseOriginType
    {
        Individual,
        Group,
        Edition
    }
}
