/*
 * Has a single member, OneYearSubscription, which is also the default value 0.
 */
namespace Melvalio.Poco.Enums
{
    public enum PromoCodeType
    {
        OneYearSubscription
    }
}
