// ReSharper disable InconsistentNaming
namespace FenviTra.Poco.Enums;

/// <summary>
/// Explicit values 0 to 5 keep each application type's number fixed regardless of order.
/// </summary>
public enum ShootingApplicationType
{
    SmallGame = 0,
    MediumGame = 1,
    LargeGame = 2,
    DangerousGame = 3,
    Target = 4,
    PersonalDefense = 5
}
