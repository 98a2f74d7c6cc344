/*
 * Edit form for an edition: Name is required, and StringLength caps every string except Id at 512
 * characters. Status reads as Draft when not posted. The four CoverPhoto fields describe one
 * stored image.
 */
using Melvalio.Poco.Enums;
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Models.Catalog;

public class EditionViewModel
{

    public string Id { get; set; }

    [Required]
    [StringLength(512)]
    public string Name { get; set; }
    public EditionStatus Status { get; set; }
    public int SortOrder { get; set; }

    [StringLength(512)]
    public string CoverPhotoBlob { get; set; }
    [StringLength(512)]
    public string CoverPhotoContainer { get; set; }
    [StringLength(512)]
    public string CoverPhotoUrl { get; set; }
    [StringLength(512)]
    public string CoverPhotoOriginalName { get; set; }
}
