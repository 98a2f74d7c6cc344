// Stand-in for the Melvalio web API (the SDK's and the app's routes), its SSO token service and the Azure mobile-service
// tables. Answers come from data.json and from what clients send; the state lives in memory.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Melvalio.Poco.Models.Authentication;
using Melvalio.Poco.Models.Endpoints;
using Melvalio.Poco.Models.RewardPoints;
using Melvalio.Poco.Models.Security;
using Melvalio.Poco.Models.Users;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Melvalio.Stubs.Server
{
    public static class MelvalioServer
    {
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (builder.Configuration["urls"] == null)
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            var app = builder.Build();
            var data = JsonSerializer.Deserialize<ServerData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")), JsonSerializerOptions.Web);
            var tables = new Dictionary<string, List<JsonObject>>(data.Tables, StringComparer.OrdinalIgnoreCase);
            var accessTokens = new ConcurrentDictionary<string, string>();
            var refreshTokens = new ConcurrentDictionary<string, string>();

            Account Find(string email) => data.Users.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));
            Account Me(HttpContext context) => context.Items["user"] as Account;
            IResult Known(string email) => Find(email) != null ? Results.Ok() : Results.NotFound();
            List<JsonObject> Rows(string name) => tables.TryGetValue(name, out var rows) ? rows : tables[name] = new List<JsonObject>();
            string Issue(Account user, ConcurrentDictionary<string, string> tokens)
            {
                var token = Guid.NewGuid().ToString("N");
                tokens[token] = user.Id;
                return token;
            }

            // A bearer token (the old API sends x-zumo-auth) names the caller; a token this server did not issue is refused.
            app.Use(async (context, next) =>
            {
                var header = context.Request.Headers.Authorization.ToString();
                var token = header.StartsWith("Bearer ") ? header.Substring(7).Trim() : context.Request.Headers["x-zumo-auth"].ToString();
                if (token != "")
                {
                    context.Items["user"] = accessTokens.TryGetValue(token, out var id) ? data.Users.FirstOrDefault(u => u.Id == id) : null;
                    if (context.Items["user"] == null)
                    {
                        context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                        return;
                    }
                }
                await next(context);
            });

            // OAuth-style token service (Authority): password and refresh_token grants.
            app.MapPost("/connect/token", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                var user = form["grant_type"] == "refresh_token"
                    ? data.Users.FirstOrDefault(u => refreshTokens.TryGetValue(form["refresh_token"].ToString(), out var id) && u.Id == id)
                    : Find(form["username"]) is Account found && found.Password == form["password"] ? found : null;
                if (user == null)
                    return Results.BadRequest(new Dictionary<string, string> { { "error", "invalid_grant" } });
                // Only the grant is checked: no client id or scope is read, and no issued token
                // ever expires here, though the answer gives expires_in in seconds.
                return Results.Ok(new { access_token = Issue(user, accessTokens), token_type = "Bearer", expires_in = 3600, refresh_token = Issue(user, refreshTokens), userName = user.Email });
            });

            app.MapGet("/api/Endpoints/{clientId}", (HttpContext context, string clientId) => data.Endpoints.Select(e =>
                new ResourceEndpointModel { AppName = e.AppName, ClientId = e.ClientId, ApiBaseUrl = $"{context.Request.Scheme}://{context.Request.Host}" }));
            app.MapPost("/api/Users", (UserViewModel model) =>
            {
                if (string.IsNullOrEmpty(model.Email) || string.IsNullOrEmpty(model.Password) || Find(model.Email) != null)
                    return Results.BadRequest(new Dictionary<string, string> { { "Email", "An account cannot be created for this email." } });
                var user = new Account { Id = model.UseThisUserId ? model.Id : Guid.NewGuid().ToString(), Password = model.Password, IsActive = true };
                Account.CopyProfile(model, user);
                data.Users.Add(user);
                return Results.Ok(user.View());
            });
            app.MapGet("/api/Users/CheckForAccount", (string email) => string.IsNullOrWhiteSpace(email)
                ? Results.BadRequest(new { Email = "The Email field is required." })
                : Results.Ok(new { AccountExists = Find(email) != null }));
            app.MapPost("/api/Users/ForgotPassword", (ForgotPasswordModel model) => Known(model.Email));
            app.MapGet("/api/Verification/SendCodeToEmail", (string email) => Known(email));
            app.MapGet("/api/Users/AccountTypesSelectList", () => data.AccountTypes);
            app.MapGet("/api/Organizations/Dealers", () => data.Dealers);
            app.MapGet("/api/Videos/HomeScreen", () => data.Videos);
            // Only $skip and $top are applied; an Azure mobile-service table also honours query
            // options such as $filter and $orderby.
            app.MapGet("/tables/{name}", (HttpContext context, string name, [FromQuery(Name = "$skip")] int? skip, [FromQuery(Name = "$top")] int? top) =>
                Rows(name).Where(row => row["userId"] == null || row["userId"].ToString() == Me(context)?.Id).Skip(skip ?? 0).Take(top ?? int.MaxValue).ToList());

            var signedIn = app.MapGroup("").AddEndpointFilter(async (context, next) => Me(context.HttpContext) == null ? Results.Unauthorized() : await next(context));
            signedIn.MapGet("/api/Users/MyInfo", (HttpContext context) => Me(context).View());
            signedIn.MapPut("/api/Users", (HttpContext context, UserViewModel model) =>
            {
                Account.CopyProfile(model, Me(context));
                return Me(context).View();
            });
            signedIn.MapDelete("/api/Users", (HttpContext context) => data.Users.Remove(Me(context)));
            signedIn.MapGet("/api/Users/RolesSelectList", () => data.Roles);
            signedIn.MapGet("/api/Verification/GetWebToken", (HttpContext context) => Results.Json(Issue(Me(context), accessTokens)));
            signedIn.MapPost("/api/Account/CreateLocalProfile", (HttpContext context, MelvalioSsoUser model) =>
                data.Customers.Add(new CustomerProfileViewModel { Id = Me(context).Id, Email = model.Email }));
            signedIn.MapGet("/api/Customer", (string guidId) => data.Customers.FirstOrDefault(c => c.Id == guidId) is { } customer ? Results.Ok(customer) : Results.NotFound());
            signedIn.MapGet("/api/RewardPoints/CurrentAvailable", (HttpContext context) => new RewardPointsCurrentAvailableModel { Points = Me(context).History.Sum(h => h.Points) });
            signedIn.MapGet("/api/RewardPoints/History", (HttpContext context) => Me(context).History);
            signedIn.MapGet("/api/Devices", (HttpContext context) => Me(context).Devices);
            signedIn.MapPost("/api/Devices/RenameDevice", (HttpContext context, SafeNameUpdateModel model) =>
            {
                var device = Me(context).Devices.FirstOrDefault(d => d.Id == model.DeviceId);
                if (device == null)
                    return Results.NotFound();
                device.Name = model.Name;
                return Results.Ok(device);
            });
            signedIn.MapPost("/api/Devices/DeleteDeviceFromAccount", (HttpContext context, DeviceUserViewModel model) =>
            {
                var owner = model.UserId == null ? Me(context) : data.Users.FirstOrDefault(u => u.Id == model.UserId);
                var device = owner?.Devices.FirstOrDefault(d => d.Id == model.DeviceId);
                return device != null && owner.Devices.Remove(device) ? Results.Ok(device) : Results.NotFound();
            });
            signedIn.MapGet("/api/Users/MyPreferences", (HttpContext context) => Me(context).Preferences);
            signedIn.MapPut("/api/Users/Preferences", (HttpContext context, NotificationPreferenceModel model) => Me(context).Preferences = model);
            signedIn.MapGet("/api/Users/AddMobileSecurityUserRole", (HttpContext context) =>
            {
                if (!Me(context).Roles.Contains("MobileSecurityUser"))
                    Me(context).Roles.Add("MobileSecurityUser");
            });

            // Rows a signed-in client pushes (Azure mobile-service insert, update and delete) belong to it.
            signedIn.MapPost("/tables/{name}", (HttpContext context, string name, JsonObject row) =>
            {
                row = Camel(row);
                row["id"] ??= Guid.NewGuid().ToString();
                if (Rows(name).Any(r => r["id"]?.ToString() == row["id"].ToString()))
                    return Results.Conflict();
                row["userId"] ??= Me(context).Id;
                row["createdAt"] = DateTimeOffset.UtcNow;
                row["updatedAt"] = DateTimeOffset.UtcNow;
                Rows(name).Add(row);
                return Results.Ok(row);
            });
            // Changes merge with no version check and no version column is kept, so a
            // mobile-service table's precondition failure on a stale version cannot occur here.
            signedIn.MapPatch("/tables/{name}/{id}", (string name, string id, JsonObject changes) =>
            {
                var row = Rows(name).FirstOrDefault(r => r["id"]?.ToString() == id);
                if (row == null)
                    return Results.NotFound();
                foreach (var change in Camel(changes))
                    row[change.Key] = change.Value?.DeepClone();
                row["updatedAt"] = DateTimeOffset.UtcNow;
                return Results.Ok(row);
            });
            signedIn.MapDelete("/tables/{name}/{id}", (string name, string id) =>
                Rows(name).RemoveAll(r => r["id"]?.ToString() == id) > 0 ? Results.NoContent() : Results.NotFound());
            return app;
        }

        static JsonObject Camel(JsonObject row)
        {
            return new JsonObject(row.Select(p => KeyValuePair.Create(JsonNamingPolicy.CamelCase.ConvertName(p.Key), p.Value?.DeepClone())));
        }
    }
}
