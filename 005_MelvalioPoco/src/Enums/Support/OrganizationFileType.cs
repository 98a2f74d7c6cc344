/*
 * Kinds of file an organization can have, with no Display labels.
 */
namespace Melvalio.Poco.Enums.Support;

public enum OrganizationFileType
{
    EDI,
    Freight,
    Ffl,
    Agreement,
    GiftPolicy,
    Logo
}
