/*
 * Plain request models for account actions: adding or registering an external login by access
 * token, changing or setting a password with a confirmation copy, registering with email, password
 * and names, and removing a login by provider and key. None of them validates its values, and no
 * comparison of a password with its confirmation is made here.
 */
namespace Melvalio.Shared
{
    public class AddExternalLoginBindingModel
    {
        public string ExternalAccessToken { get; set; }
    }

    public class ChangePasswordBindingModel
    {
        public string OldPassword { get; set; }

        public string NewPassword { get; set; }

        public string ConfirmPassword { get; set; }
    }

    public class RegisterBindingModel
    {
        public string Email { get; set; }

        public string Password { get; set; }

        public string ConfirmPassword { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }
    }

    public class RegisterExternalBindingModel
    {
        public string AccessToken { get; set; }
    }

    public class RemoveLoginBindingModel
    {
        public string LoginProvider { get; set; }

        public string ProviderKey { get; set; }
    }

    public class SetPasswordBindingModel
    {
        public string NewPassword { get; set; }

        public string ConfirmPassword { get; set; }
    }
}
