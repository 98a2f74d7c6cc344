/*
 * Explicit values, Handgun 0 and Rifle 1, stay fixed if members are reordered.
 */
namespace FenviTra.Poco.Enums;

public enum GunType
{
    Handgun = 0,
    Rifle = 1
}
