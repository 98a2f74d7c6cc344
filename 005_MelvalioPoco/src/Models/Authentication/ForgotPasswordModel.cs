/*
 * Request body with an email and a client id; both are Required, so model validation rejects a
 * null or empty value.
 */
using System.ComponentModel.DataAnnotations;

using Melvalio.Poco.Extensions;

using Newtonsoft.Json;

namespace Melvalio.Poco.Models.Authentication
{
    public class ForgotPasswordModel
    {
        [Required]
        public string Email { get; set; }
        [Required]
        public string ClientId { get; set; }
    }
}
