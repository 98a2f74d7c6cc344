/*
 * A stored cartridge record with a name and an integer sort position.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Shared.Models
{
    public class Cartridge : ObnoliaTableData
    {
        public string Name { get; set; }

        public int Sort { get; set; }
    }
}
