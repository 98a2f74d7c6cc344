/*
 * Describes one uploaded file within a section, with a sort position. Blob, Container, Url and
 * OriginalName are each limited to 512 characters, while Name and Description carry no length or
 * required rule.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Models.Catalog;

public class FileUploadViewModel
{
    public string Id { get; set; }
    public string SectionId { get; set; }
    public DateTime DateCreatedUtc { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public int SortOrder { get; set; }

    [StringLength(512)]
    public string Blob { get; set; }
    [StringLength(512)]
    public string Container { get; set; }
    [StringLength(512)]
    public string Url { get; set; }
    [StringLength(512)]
    public string OriginalName { get; set; }
}
