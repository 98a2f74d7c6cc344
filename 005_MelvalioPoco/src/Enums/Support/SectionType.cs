/*
 * Kinds of content section, each with a Display label; Paragraph is 0 and thus the default.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums.Support;

/// <summary>
/// Shares its name with FenviTra.Poco.Enums.SectionType; the namespaces keep the two apart.
/// </summary>
public enum SectionType
{
    [Display(Name = "Paragraph")]
    Paragraph,
    [Display(Name = "Heading 1")]
    Heading1,
    [Display(Name = "Heading 2")]
    Heading2,
    [Display(Name = "Table")]
    Table,
    [Display(Name = "Bulleted List")]
    BulletedList,
    [Display(Name = "Numbered List")]
    NumberedList,
    [Display(Name = "Image")]
    Image,
    [Display(Name = "Image Gallery")]
    ImageGallery,
    [Display(Name = "Video")]
    Video,
    [Display(Name = "Page Index")]
    PageIndex,
    [Display(Name = "High Priority")]
    HighPriority,
    [Display(Name = "Attachments")]
    Attachments
}
