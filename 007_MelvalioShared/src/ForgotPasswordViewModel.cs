/*
 * Carries the email for a forgot-password request, marked Required.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Shared
{
    public class ForgotPasswordViewModel
    {
        [Required]
        [Display(Name = "Email")]
        public string Email { get; set; }
    }
}
