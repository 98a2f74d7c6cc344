/*
 * Summary of an edition with its status, sort position, URL and last-modified UTC time; Status
 * reads as Draft when unset.
 */
using Melvalio.Poco.Enums;

using System;

namespace Melvalio.Poco.Models.Catalog;

public class EditionRecord
{
    public string Id { get; set; }
    public string Name { get; set; }
    public DateTime DateLastModifiedUtc { get; set; }
    public int SortOrder { get; set; }
    public EditionStatus Status { get; set; }
    public string Url { get; set; }
}
