/*
 * Calls device and notification-preference endpoints on a separate host, looked up under the
 * client name "Melvalio Security". Every method follows the same order: resolve that URL through a
 * new EndpointManager, store it in the inherited _overrideBaseUrlWithThisUrl field, issue one
 * request through the base class's GetAsync, PostAsync or PutAsync, then set the field back to
 * null. Because the field lives on the instance and stays set while the request is awaited, calls
 * on one instance share that state between the set and the clear.
 */
using Melvalio.Poco.Models.Security;
using Melvalio.SDK.Endpoints;

namespace Melvalio.SDK.Services;

public class SecurityService : LowLevelBaseService
{
    public async Task<List<DeviceItem>?> GetDevicesAsync()
    {
        var endpointUrl = new EndpointManager().GetEndpointForClientName("Melvalio Security");
        this._overrideBaseUrlWithThisUrl = endpointUrl;
        var response = await GetAsync<List<DeviceItem>>($"/api/Devices");
        // Setting it to null means later requests no longer carry the security host override.
        this._overrideBaseUrlWithThisUrl = null;
        return response;
    }

    public async Task RenameDeviceAsync(SafeNameUpdateModel model)
    {
        var endpointUrl = new EndpointManager().GetEndpointForClientName("Melvalio Security");
        this._overrideBaseUrlWithThisUrl = endpointUrl;
        // The typed DeviceItem result is discarded, so the method only awaits completion.
        await PostAsync<DeviceItem>($"/api/Devices/RenameDevice", model);
        this._overrideBaseUrlWithThisUrl = null;
    }

    public async Task DeleteDeviceFromAccountAsync(DeviceUserViewModel model)
    {
        var endpointUrl = new EndpointManager().GetEndpointForClientName("Melvalio Security");
        this._overrideBaseUrlWithThisUrl = endpointUrl;
        await PostAsync<DeviceItem>($"/api/Devices/DeleteDeviceFromAccount", model);
        this._overrideBaseUrlWithThisUrl = null;
    }

    public async Task<NotificationPreferenceModel> GetMyPreferencesAsync()
    {
        var endpointUrl = new EndpointManager().GetEndpointForClientName("Melvalio Security");
        this._overrideBaseUrlWithThisUrl = endpointUrl;
        var response = await GetAsync<NotificationPreferenceModel>($"/api/Users/MyPreferences");
        this._overrideBaseUrlWithThisUrl = null;
        return response;
    }

    public async Task AddSecurityMobileUserRoleAsync()
    {
        var endpointUrl = new EndpointManager().GetEndpointForClientName("Melvalio Security");
        this._overrideBaseUrlWithThisUrl = endpointUrl;
        // The non-generic GetAsync is used here, and nothing is returned to the caller.
        await GetAsync("/api/Users/AddMobileSecurityUserRole");
        this._overrideBaseUrlWithThisUrl = null;
    }

    public async Task UpdateMyPreferencesAsync(NotificationPreferenceModel model)
    {
        var endpointUrl = new EndpointManager().GetEndpointForClientName("Melvalio Security");
        this._overrideBaseUrlWithThisUrl = endpointUrl;
        await PutAsync<NotificationPreferenceModel>($"/api/Users/Preferences", model);
        this._overrideBaseUrlWithThisUrl = null;
    }
}
