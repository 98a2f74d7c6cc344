/*
 * Enumerates three bullet kinds, numbered 0 to 2 in declaration order.
 */
namespace Melvalio.Poco.Enums
{
    public enum BulletType
    {
        Rifle,
        Handgun,
        LeadHandgun
    }
}
