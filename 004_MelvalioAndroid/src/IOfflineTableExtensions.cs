/*
 * Adds throttled, preference-gated syncing and blocking query helpers to offline tables. PullAsync
 * pulls a table at most once per 30 seconds per table name unless forcePull is set. It pulls only
 * when auto sync or forceSync is on and neither offline flag is set, and it stores timestamps in
 * preferences. The other helpers run an async query through the activity's RunSync and return
 * whatever the delegate stored in a captured local.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Linq.Expressions;
using Microsoft.Datasync.Client;
using Microsoft.Datasync.Client.Query;
using Microsoft.Maui.Storage;
using Android.Content;
using Android.App;

namespace Melvalio.Android
{
    public static class IOfflineTableExtensions
    {
        public static async Task PullAsync<T>(this IOfflineTable<T> table, bool forceSync = false, string queryId = null, bool forcePull = false)
        {
            var timeNow = DateTime.UtcNow;
            var tableLastsync = "TableLastSync" + table.TableName;
            // With no stored timestamp, the default DateTime gives a huge difference, so the first
            // pull passes the 30-second check.
            var secondsDiff = timeNow - Microsoft.Maui.Storage.Preferences.Get(tableLastsync, default(DateTime));
            if (secondsDiff.TotalSeconds > 30 || forcePull)
            {
                var Prefs = global::Android.App.Application.Context.GetSharedPreferences("Melvalio", FileCreationMode.Private);
                // The | operator binds tighter than &&, so this reads as (AutoSync or forceSync)
                // and not OfflineMode and not OfflineModeManual. AutoSync defaults to true.
                if (Microsoft.Maui.Storage.Preferences.Get("AutoSync", true) | forceSync && !Microsoft.Maui.Storage.Preferences.Get("OfflineMode", false) && !Microsoft.Maui.Storage.Preferences.Get("OfflineModeManual", false))
                {
                    try
                    {
                        // The time is stamped before pulling, so a pull that throws still holds
                        // off retries for 30 seconds. LastSync is written only after the pull
                        // succeeds.
                        Microsoft.Maui.Storage.Preferences.Set("TableLastSync" + table.TableName, DateTime.UtcNow);
                        await table.PullItemsAsync();
                        Prefs.Edit().PutString("LastSync", DateTime.UtcNow.ToString("O")).Commit();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                    }
                }
            }
        }

        public static T FirstOrDefault<T>(this IOfflineTable<T> table, BaseActivity baseActivity, Expression<Func<T, bool>> predicate)
        {
            // Returns default(T) unless the delegate has assigned t by the time RunSync returns.
            T t = default(T);
            baseActivity.RunSync(async () =>
            {
                var items = await table.Where(predicate).ToListAsync();
                t = items.FirstOrDefault();
            });
            return t;
        }

        public static T FirstOrDefault<T>(this IOfflineTable<T> table, BaseActivity baseActivity)
        {
            T t = default(T);
            baseActivity.RunSync(async () =>
            {
                var items = await table.ToListAsync();
                t = items.FirstOrDefault();
            });
            return t;
        }

        public static List<T> ToList<T>(this IOfflineTable<T> table, BaseActivity baseActivity)
        {
            // Starts empty, so the caller gets an empty list rather than null if the delegate has
            // not replaced it.
            List<T> returnList = new List<T>();
            baseActivity.RunSync(async () =>
            {
                var list = await table.ToListAsync();
                returnList = list;
            });
            return returnList;
        }

        public static List<T> ToList<T>(this ITableQuery<T> table, BaseActivity baseActivity)
        {
            List<T> returnList = new List<T>();
            baseActivity.RunSync(async () =>
            {
                var list = await table.ToListAsync();
                returnList = list;
            });
            return returnList;
        }
    }
}
