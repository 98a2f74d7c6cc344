// Stand-in for the Melvalio web API's database: read from data.json at start, then kept in memory.
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Melvalio.Poco.Models.DropDowns;
using Melvalio.Poco.Models.Endpoints;
using Melvalio.Poco.Models.Users;

namespace Melvalio.Stubs.Server
{
    public class ServerData
    {
        public List<ResourceEndpointModel> Endpoints { get; set; }
        public List<Account> Users { get; set; }
        public List<DropDownListModel> AccountTypes { get; set; }
        public List<DropDownListModel> Roles { get; set; }
        public List<DropDownListModel> Dealers { get; set; }
        public List<CustomerProfileViewModel> Customers { get; set; } = new List<CustomerProfileViewModel>();
        public JsonArray Videos { get; set; }
        public Dictionary<string, List<JsonObject>> Tables { get; set; }
    }
}
