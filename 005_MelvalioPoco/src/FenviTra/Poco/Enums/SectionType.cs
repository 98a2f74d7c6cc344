/*
 * Section kinds in the FenviTra namespace, numbered 0 to 3 by position.
 */
namespace FenviTra.Poco.Enums;

public enum SectionType
{
    EmbeddedPdf,
    BulletGuide,
    ReloadingData,
    PdfCollection
}
