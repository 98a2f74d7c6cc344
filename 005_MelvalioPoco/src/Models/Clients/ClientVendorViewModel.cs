/*
 * Vendor client settings with a required name of up to 500 characters, credentials, an active flag
 * and the ids of linked user groups.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Melvalio.Poco.Extensions;
using Newtonsoft.Json;

namespace Melvalio.Poco.Models.Clients
{
    public class ClientVendorViewModel
    {
        public string Id { get; set; }
        [Required]
        [StringLength(500)]
        public string Name { get; set; }

        public int IdentityServerClientId { get; set; }

        public string BearerToken { get; set; }
        public string ClientSecret { get; set; }
        public string ClientId { get; set; }
        public bool IsActive { get; set; }

        public List<string> UserGroupIds { get; set; }
        /// <summary>
        /// Reads 0 rather than throwing when the list has been set to null.
        /// </summary>
        public int GroupCount => UserGroupIds?.Count ?? 0;

        /// <summary>
        /// Starts the group list empty, so GroupCount is 0 for a new instance.
        /// </summary>
        public ClientVendorViewModel()
        {
            UserGroupIds = new List<string>();
        }
    }
}
