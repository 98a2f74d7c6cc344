/*
 * Holds an Id, the text to display, and a group name for one drop-down entry.
 */
using Melvalio.Poco.Models.Support.Customers;

namespace Melvalio.Poco.Models.DropDowns
{
    public class DropDownListModel : IWithId
    {
        public string Id { get; set; }
        public string DisplayName { get; set; }
        public string GroupName { get; set; }
    }
}
