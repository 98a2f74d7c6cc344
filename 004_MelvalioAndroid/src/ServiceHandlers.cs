/*
 * Gates and runs pulls from offline sync tables, and wraps their async queries in blocking calls
 * made through the activity's RunSync. It also adds auth headers and an API key to every outgoing
 * HTTP request, and retries table operations on version conflicts. The pieces share CrossSettings
 * values: "TableLastSync" plus the table name, "AutoSync", "AccessToken" and "UseOldApi". Pull
 * timing and the auth header choice both depend on these stored values rather than on anything
 * passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Melvalio.Poco.Models.Authentication;
using Melvalio.SDK.Services;
using Melvalio.Shared;
using Microsoft.WindowsAzure.MobileServices;
using Microsoft.WindowsAzure.MobileServices.Sync;
using Newtonsoft.Json.Linq;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace Melvalio.Android
{
    public static class IMobileServiceSyncTableExtensions
	{
		/// <summary>
		/// A pull happens only if more than 30 seconds have passed since this table's stored
		/// timestamp, or if forcePull is set. For example, a last sync 20 seconds ago skips the
		/// pull. A missing timestamp reads as year 1, so the first call always passes the time
		/// check. forceSync overrides only the AutoSync check, which defaults to true, and not the
		/// timer.
		/// </summary>
		public static async Task PullAsync<T>(this IMobileServiceSyncTable<T> table, bool forceSync = false, string queryId = null, bool forcePull = false)
		{
			DateTime utcNow = DateTime.UtcNow;
			var mySettings = CrossSettings.Current;
			string settingsKey = "TableLastSync" + table.TableName;

			if ((utcNow - mySettings.GetValueOrDefault(settingsKey, new DateTime())).TotalSeconds > 30.0 || forcePull)
			{
				var Prefs = Application.Context.GetSharedPreferences("Melvalio", FileCreationMode.Private);
				if (CrossSettings.Current.TryGetValueOrDefault("AutoSync", true) || forceSync)
				{
					try
					{
						// The timestamp is written before the pull starts, so a pull that throws
						// still blocks another attempt for 30 seconds.
						CrossSettings.Current.AddOrUpdateValue("TableLastSync" + table.TableName, DateTime.UtcNow);
						// The query covers the whole table. A non-null queryId lets the sync
						// library track incremental pulls under that key.
						Task pullTask = table.PullAsync(queryId, table.CreateQuery());
						await pullTask;

						// "LastSync" is written to the "Melvalio" preferences only after the pull
						// succeeds, in round-trip "O" format.
						Prefs.Edit().PutString("LastSync", DateTime.UtcNow.ToString("O")).Commit();
					}
					catch (Exception exc)
					{
						// Failures are only logged and then swallowed, so callers never learn that
						// a pull failed.
						Console.WriteLine(exc);
					}
				}
			}
		}


		/// <summary>
		/// The result is captured by the closure and read after RunSync returns. It stays
		/// default(T) if nothing matches or the lambda has not assigned it.
		/// </summary>
		public static T FirstOrDefault<T>(this IMobileServiceSyncTable<T> table, BaseActivity baseActivity, Expression<Func<T, bool>> predicate)
		{

			var result = default(T);
			baseActivity.RunSync(async () =>
			{
				var list = await table.Where(predicate).ToListAsync();
				result = list.FirstOrDefault();
			});
			return result;
		}
		public static T FirstOrDefault<T>(this IMobileServiceSyncTable<T> table, BaseActivity baseActivity)
		{

			var result = default(T);
			baseActivity.RunSync(async () =>
			{
				var list = await table.ToListAsync();
				result = list.FirstOrDefault();
			});
			return result;
		}

		/// <summary>
		/// Starts as an empty list, so the caller gets a non-null list even if the lambda never
		/// assigns one.
		/// </summary>
		public static List<T> ToList<T>(this IMobileServiceSyncTable<T> table, BaseActivity baseActivity)
		{
			var result = new List<T>();
			baseActivity.RunSync(async () =>
			{
				result = await table.ToListAsync();
			});
			return result;
		}

		public static List<T> ToList<T>(this IMobileServiceTableQuery<T> query, BaseActivity baseActivity)
		{
			var result = new List<T>();
			baseActivity.RunSync(async () =>
			{
				result = await query.ToListAsync();
			});
			return result;
		}
	}

	public class AccessTokenHandler : DelegatingHandler
	{
		protected override Task<System.Net.Http.HttpResponseMessage> SendAsync(
			System.Net.Http.HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
		{
			// The stored "AccessToken" value is the fallback. A token from AuthenticationService
			// replaces it, and the value is an empty string when neither exists.
			var accessToken = CrossSettings.Current.GetValueOrDefault("AccessToken", "");
			var tokenManager = new AuthenticationService();
			var token = tokenManager.GetCurrentAccessToken();
			if (token != null)
			{
				accessToken = token.AccessToken;
			}
			// The "UseOldApi" setting chooses between sending the raw token as x-zumo-auth and
			// sending it as an Authorization Bearer header.
			if (CrossSettings.Current.GetValueOrDefault("UseOldApi", false))
			{
				request.Headers.Add("x-zumo-auth", accessToken);
			}
			else
			{
				request.Headers.Add("Authorization", "Bearer " + accessToken);
			}
			request.Headers.Add("ObnoliaApiKey", ServiceApi.ObnoliaApiKey);
			return base.SendAsync(request, cancellationToken);
		}
	}

	class SyncHandler : MobileServiceSyncHandler
	{
		private const string SERVER_VERSION = "Use server version";
		private const string LOCAL_VERSION = "Use local version";
		private readonly IMobileServiceClient _client;
		private readonly HashSet<string> _excludedTables = new HashSet<string>();

		public SyncHandler(IMobileServiceClient client)
		{
			_client = client;
		}

		public void Exclude<T>()
		{
			// The name is resolved through the client's contract resolver so that it matches
			// operation.Table.TableName at execution time.
			_excludedTables.Add(_client.SerializerSettings.ContractResolver.ResolveTableName(typeof(T)));
		}

		public override async Task<JObject> ExecuteTableOperationAsync(IMobileServiceTableOperation operation)
		{
			var tableName = operation.Table.TableName;
			if (_excludedTables.Contains(tableName))
			{
				// Returning null without executing means operations on excluded tables are never
				// sent to the server.
				return null;
			}

			MobileServicePreconditionFailedException exc;
			// On a precondition failure, the server item's version is copied onto the local item
			// and the operation is sent again. The local fields are kept, so local changes
			// overwrite the server's copy. Other exceptions propagate. The loop repeats for as
			// long as conflicts keep arriving.
			do
			{
				exc = null;
				try
				{
					var result = await operation.ExecuteAsync();
					return result;
				}
				catch (MobileServicePreconditionFailedException ex)
				{
					exc = ex;
				}
				catch (Exception)
				{
					throw;
				}
				if (exc != null)
				{
					var serverItem = exc.Value;
					// Update the new item's version and try again
					operation.Item[MobileServiceSystemColumns.Version] = serverItem[MobileServiceSystemColumns.Version];
				}
			} while (exc != null);
				// We should never get here
				return null;
			}

		/// <summary>
		/// Completes the shared TaskCompletionSource with 0 when the dialog is cancelled. A second
		/// completion would make SetResult throw.
		/// </summary>
		private class CancelListener : Java.Lang.Object, IDialogInterfaceOnCancelListener
		{
			TaskCompletionSource<int> clickTask;
			public CancelListener(TaskCompletionSource<int> clickTask)
			{
				this.clickTask = clickTask;
			}
			public void OnCancel(IDialogInterface dialog)
			{
				this.clickTask.SetResult(0);
			}
		}

	}
}
