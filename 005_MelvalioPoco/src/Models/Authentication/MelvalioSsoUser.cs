/*
 * User record validated by data annotations: first name, last name, email and client id are
 * required, and Email must be in address form. Password and ConfirmPassword carry no rules here.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Models.Authentication
{
    public class MelvalioSsoUser
    {
        public string Id { get; set; }
        [Required]
        public string FirstName { get; set; }
        [Required]
        public string LastName { get; set; }
        [Required]
        [EmailAddress]
        public string Email { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
        [Required]
        public string ClientId { get; set; }
        public List<string> AccountTypeIds { get; set; }
        public bool? ShouldReceiveMarketingUpdates { get; set; }
        public bool IsAnonymousAppleUser { get; set; }

        public bool UseThisUserId { get; set; }

        /// <summary>
        /// Id starts as the string "NEW" rather than null. AccountTypeIds starts empty, so callers
        /// can add to it without a null check.
        /// </summary>
        public MelvalioSsoUser()
        {
            Id = "NEW";
            AccountTypeIds = new List<string>();
        }
    }
}
