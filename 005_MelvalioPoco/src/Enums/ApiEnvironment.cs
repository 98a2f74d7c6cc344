/*
 * Lists deployment environments; the last four members are aliases that share the values of Dev,
 * DevFeature1, Prod and QA.
 */
namespace Melvalio.Poco.Enums
{
    public enum ApiEnvironment
    {
        Local,
        Dev,
        DevFeature1,
        Beta,
        Prod,
        QA,
        Development = Dev,
        Feature = DevFeature1,
        Production = Prod,
        Testing = QA
    }
}
