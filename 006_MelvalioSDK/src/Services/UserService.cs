/*
 * Client for the /api/Users resource, adding account-specific calls to the generic BaseService
 * operations. Add and update stamp the configured client ID onto the model before handing it to
 * the base class. The eCom and support calls look up another app's base URL by its AppName through
 * a fresh EndpointManager. They put that URL in _overrideBaseUrlWithThisUrl for one request and
 * clear it afterwards.
 */
using Melvalio.Poco.Exceptions;
using Melvalio.Poco.Models.Authentication;
using Melvalio.Poco.Models.DropDowns;
using Melvalio.Poco.Models.Loyalty;
using Melvalio.Poco.Models.Users;
using Melvalio.SDK.Configuration;
using Melvalio.SDK.Endpoints;

namespace Melvalio.SDK.Services
{
    public class UserService : BaseService<UserViewModel, UserGridRecord, UserGridRequestModel, string>
    {
        public UserService(UserToken? token = null) : base(token, "/api/Users")
        {
        }

        public Task<MyInfoViewModel?> GetMyInfoAsync()
        {
            return GetAsync<MyInfoViewModel>(_apiEndpoint + "/MyInfo");
        }

        public Task<List<DropDownListModel>?> ListAccountTypesAsync()
        {
            return GetAsync<List<DropDownListModel>>(_apiEndpoint + "/AccountTypesSelectList");
        }

        public Task<List<DropDownListModel>?> ListRolesAsync()
        {
            return GetAsync<List<DropDownListModel>>(_apiEndpoint + "/RolesSelectList");
        }

        public override Task<UserViewModel> AddAsync(UserViewModel model)
        {
            // Overwrites any ClientId the caller set, so Configure must run first; otherwise the
            // value sent is null.
            model.ClientId = GlobalConfig.ClientId;
            return base.AddAsync(model);
        }

        public override Task<UserViewModel?> UpdateAsync(UserViewModel model)
        {
            model.ClientId = GlobalConfig.ClientId;
            return base.UpdateAsync(model);
        }

        public Task<string> GetWebAutoLoginTokenAsync()
        {
            // Uses the verification route directly instead of the users prefix.
            return GetAsync<string>("/api/Verification/GetWebToken");
        }

        public Task SendCodeToEmailAsync(string email)
        {
            return GetAsync("api/Verification/SendCodeToEmail?email=" + Uri.EscapeDataString(email ?? ""));
        }

        public Task DeleteMyAccountAsync()
        {
            // No ID is appended; the request goes to the bare users route.
            return DeleteAsync(_apiEndpoint);
        }

        public async Task CreateEcomCustomerAsync(MelvalioSsoUser model)
        {
            // Each call builds a new EndpointManager, which reloads the endpoint list; if no entry
            // has this AppName, the override is null.
            string endpointUrl = new EndpointManager().GetEndpointForClientName("Melvalio eCom Store");
            _overrideBaseUrlWithThisUrl = endpointUrl;

            try
            {
                await PostAsync<object>($"/api/Account/CreateLocalProfile", model);
            }
            finally
            {
                // Resetting in finally clears the override even when the post throws.
                _overrideBaseUrlWithThisUrl = null;
            }
        }

        public async Task<CustomerProfileViewModel> GetEcomCustomerAsync(string id)
        {
            string endpointUrl = new EndpointManager().GetEndpointForClientName("Melvalio eCom Store");
            _overrideBaseUrlWithThisUrl = endpointUrl;

            try
            {
                return await GetAsync<CustomerProfileViewModel>($"/api/Customer?guidId={id}");
            }
            finally
            {
                // Same finally reset as the create call, so a failed lookup still clears the
                // override.
                _overrideBaseUrlWithThisUrl = null;
            }
        }

        public async Task<List<DropDownListModel>?> GetDealersRetailersFromSupportAsync()
        {
            // Same lookup as the eCom calls, but for the support app's AppName.
            string endpointUrl = new EndpointManager().GetEndpointForClientName("Melvalio Support");
            _overrideBaseUrlWithThisUrl = endpointUrl;

            var results = await GetAsync<List<DropDownListModel>>($"/api/Organizations/Dealers");

            _overrideBaseUrlWithThisUrl = null;
            return results;
        }
    }
}
