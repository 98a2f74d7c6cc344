/*
 * Common record fields: a string Id, Version bytes, optional created and updated times, and a
 * Deleted flag.
 */
using System;

namespace Melvalio.Shared.Models
{
    public class ObnoliaTableData
    {
        public string Id { get; set; }
        public byte[] Version { get; set; }
        public DateTimeOffset? CreatedAt { get; set; }
        public DateTimeOffset? UpdatedAt { get; set; }
        public bool Deleted { get; set; }
    }
}
