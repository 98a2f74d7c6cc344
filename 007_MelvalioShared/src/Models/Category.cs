/*
 * A stored category record that adds only a name to ObnoliaTableData.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Shared.Models
{
    public class Category : ObnoliaTableData
    {
        public string Name { get; set; }
    }
}
