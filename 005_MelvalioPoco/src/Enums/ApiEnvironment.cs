namespace Melvalio.Poco.Enums
{
    public enum ApiEnvironment
    {
        Local,
        Dev,
        DevFeature1,
        Beta,
        Prod,
        QA
    }
}
