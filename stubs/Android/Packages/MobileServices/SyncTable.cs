// Stand-in for Microsoft.WindowsAzure.MobileServices.Sync's sync table: the rows of one table in the local store;
// changes are kept for the next push, PullAsync pushes pending changes then fills the table from the server.
// It serves as a Datasync offline table too (same store, same push and pull).
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Microsoft.WindowsAzure.MobileServices.Sync
{
    public interface IMobileServiceSyncTable<T>
    {
        string TableName { get; }
        IMobileServiceTableQuery<T> CreateQuery();
        IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate);
        IMobileServiceTableQuery<T> Take(int count);
        Task<System.Collections.Generic.List<T>> ToListAsync();
        Task<T> LookupAsync(string id);
        Task InsertAsync(T instance);
        Task UpdateAsync(T instance);
        Task PullAsync<U>(string queryId, IMobileServiceTableQuery<U> query);
        Task PurgeAsync();
    }

    sealed class MobileServiceSyncTable<T> : IMobileServiceSyncTable<T>, Microsoft.Datasync.Client.IOfflineTable<T>
    {
        readonly MobileServiceClient client;

        public MobileServiceSyncTable(MobileServiceClient client, string tableName)
        {
            this.client = client;
            TableName = tableName;
        }

        public string TableName { get; }
        MobileServiceSyncContext Context => (MobileServiceSyncContext)client.SyncContext;

        public IMobileServiceTableQuery<T> CreateQuery() =>
            new MobileServiceTableQuery<T>(() => Context.Store.Rows(TableName).Select(row => row.ToObject<T>(client.Serializer)));

        public IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate) => CreateQuery().Where(predicate);

        public IMobileServiceTableQuery<T> Take(int count) => CreateQuery().Take(count);

        public Task<System.Collections.Generic.List<T>> ToListAsync() => CreateQuery().ToListAsync();

        public Task<T> LookupAsync(string id) => Task.FromResult(Context.Store.Lookup(TableName, id) is JObject row ? row.ToObject<T>(client.Serializer) : default);

        public Task InsertAsync(T instance)
        {
            var item = JObject.FromObject(instance, client.Serializer);
            if (item.Value<string>(MobileServiceSystemColumns.Id) == null)
            {
                item[MobileServiceSystemColumns.Id] = Guid.NewGuid().ToString();
                typeof(T).GetProperty("Id")?.SetValue(instance, item.Value<string>(MobileServiceSystemColumns.Id));
            }
            // Save upserts, so inserting an id the table already holds overwrites that row here,
            // where the real sync table throws instead.
            return Save(MobileServiceTableOperationKind.Insert, item);
        }

        public Task UpdateAsync(T instance) => Save(MobileServiceTableOperationKind.Update, JObject.FromObject(instance, client.Serializer));

        Task Save(MobileServiceTableOperationKind kind, JObject item)
        {
            Context.Store.Upsert(TableName, item);
            Context.Track(kind, TableName, item.Value<string>(MobileServiceSystemColumns.Id));
            return Task.CompletedTask;
        }

        /// <summary>
        /// queryId and query are ignored: a single GET fetches every row the server returns,
        /// without the filter, paging or incremental pull the real table applies.
        /// </summary>
        public async Task PullAsync<U>(string queryId, IMobileServiceTableQuery<U> query)
        {
            if (Context.HasPending(TableName))
                await Context.PushAsync();
            var rows = await client.SendAsync(HttpMethod.Get, "tables/" + TableName);
            foreach (JObject row in rows is JArray ? rows : rows["results"])
            {
                if (row.Value<bool?>(MobileServiceSystemColumns.Deleted) == true)
                    Context.Store.Delete(TableName, row.Value<string>(MobileServiceSystemColumns.Id));
                else
                    Context.Store.Upsert(TableName, row);
            }
        }

        public Task PullItemsAsync(CancellationToken ct) => PullAsync<T>(null, null);

        Microsoft.Datasync.Client.ITableQuery<T> Microsoft.Datasync.Client.IOfflineTable<T>.Where(Expression<Func<T, bool>> predicate) =>
            (MobileServiceTableQuery<T>)Where(predicate);

        public Microsoft.Datasync.Client.ITableQuery<T> OrderBy<TKey>(Expression<Func<T, TKey>> keySelector) =>
            ((MobileServiceTableQuery<T>)CreateQuery()).OrderBy(keySelector);

        public Task<System.Collections.Generic.List<T>> ToListAsync(CancellationToken ct) => ToListAsync();

        public Task<T> GetItemAsync(string id, CancellationToken ct) => LookupAsync(id);

        public Task InsertItemAsync(T item, CancellationToken ct) => InsertAsync(item);

        public Task ReplaceItemAsync(T item, CancellationToken ct) => UpdateAsync(item);

        public Task DeleteItemAsync(T item, CancellationToken ct)
        {
            var id = JObject.FromObject(item, client.Serializer).Value<string>(MobileServiceSystemColumns.Id);
            Context.Store.Delete(TableName, id);
            Context.Track(MobileServiceTableOperationKind.Delete, TableName, id);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Clears the rows even while changes are pending and keeps those changes tracked; the real
        /// PurgeAsync throws when the table has pending operations.
        /// </summary>
        public Task PurgeAsync()
        {
            Context.Store.Clear(TableName);
            return Task.CompletedTask;
        }
    }
}
