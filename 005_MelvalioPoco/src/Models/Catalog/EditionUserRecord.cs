/*
 * Describes an edition with an owned flag, an integer caliber number, a UTC creation time, and the
 * id and name of its last modifier.
 */
using System;

namespace Melvalio.Poco.Models.Catalog;

public class EditionUserRecord
{
    public string Id { get; set; }
    public string Name { get; set; }
    public bool IsOwned { get; set; }
    public int CaliberNumber { get; set; }
    public DateTime DateCreatedUtc { get; set; }
    public string ModifiedByUserId { get; set; }
    public string ModifiedByUserName { get; set; }
}
