/*
 * Describes one caliber entry with ownership, a UTC creation time and its last modifier.
 * PurchaseOriginType is nullable, so a missing origin stays null instead of defaulting to
 * Individual.
 */
using Melvalio.Poco.Enums;

using System;

namespace Melvalio.Poco.Models.Catalog;

public class CaliberUserRecord
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string GroupId { get; set; }
    public bool IsOwned { get; set; }
    public DateTime DateCreatedUtc { get; set; }
    public string ModifiedByUserId { get; set; }
    public string ModifiedByUserName { get; set; }
    public PurchaseOriginType? PurchaseOriginType { get; set; }
}
