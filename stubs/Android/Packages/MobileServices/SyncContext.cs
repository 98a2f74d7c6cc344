// Stand-in for Microsoft.WindowsAzure.MobileServices.Sync's sync context: local changes wait as operations
// (an insert followed by an update stays one insert, unless the insert is on its way) until PushAsync sends them, in order,
// through the sync handler.
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Microsoft.WindowsAzure.MobileServices.Sync
{
    public interface IMobileServiceSyncContext
    {
        long PendingOperations { get; }
        Task InitializeAsync(IMobileServiceLocalStore store, IMobileServiceSyncHandler handler);
        Task PushAsync();
    }

    public interface IMobileServiceSyncHandler
    {
        Task<JObject> ExecuteTableOperationAsync(IMobileServiceTableOperation operation);
    }

    public class MobileServiceSyncHandler : IMobileServiceSyncHandler
    {
        public virtual Task<JObject> ExecuteTableOperationAsync(IMobileServiceTableOperation operation) => operation.ExecuteAsync();
    }

    public interface IMobileServiceTable
    {
        string TableName { get; }
    }

    public enum MobileServiceTableOperationKind { Insert, Update, Delete }

    public interface IMobileServiceTableOperation
    {
        MobileServiceTableOperationKind Kind { get; }
        IMobileServiceTable Table { get; }
        string ItemId { get; }
        JObject Item { get; set; }
        Task<JObject> ExecuteAsync();
    }

    sealed class MobileServiceSyncContext : IMobileServiceSyncContext
    {
        readonly MobileServiceClient client;
        /// <summary>
        /// Operations are kept only in memory here, unlike the SDK, which keeps its queue in the
        /// local store so that it survives a restart.
        /// </summary>
        readonly List<TableOperation> pending = new List<TableOperation>();
        readonly System.Threading.SemaphoreSlim pushing = new System.Threading.SemaphoreSlim(1);
        IMobileServiceSyncHandler handler;
        TableOperation inFlight;

        public MobileServiceSyncContext(MobileServiceClient client) { this.client = client; }

        internal MobileServiceLocalStore Store { get; private set; }

        public long PendingOperations
        {
            get { lock (pending) return pending.Count; }
        }

        public Task InitializeAsync(IMobileServiceLocalStore store, IMobileServiceSyncHandler handler)
        {
            Store = (MobileServiceLocalStore)store;
            this.handler = handler;
            return Task.CompletedTask;
        }

        internal void Track(MobileServiceTableOperationKind kind, string table, string id)
        {
            lock (pending)
            {
                var earlier = pending.FirstOrDefault(o => o != inFlight && o.Table.TableName == table && o.ItemId == id);
                if (earlier == null)
                    pending.Add(new TableOperation(client, kind, table, id));
                else if (kind == MobileServiceTableOperationKind.Delete)
                {
                    pending.Remove(earlier);
                    if (earlier.Kind != MobileServiceTableOperationKind.Insert)
                        pending.Add(new TableOperation(client, kind, table, id));
                }
            }
        }

        internal bool HasPending(string table)
        {
            lock (pending)
                return pending.Any(o => o.Table.TableName == table);
        }

        // One push at a time, as the real context queues them: a second push waits and sends what is still pending.
        public async Task PushAsync()
        {
            await pushing.WaitAsync();
            try { await PushPendingAsync(); }
            finally { inFlight = null; pushing.Release(); }
        }

        async Task PushPendingAsync()
        {
            List<TableOperation> operations;
            lock (pending)
                operations = pending.ToList();
            foreach (var operation in operations)
            {
                lock (pending)
                    inFlight = operation;
                operation.Item = operation.Kind == MobileServiceTableOperationKind.Delete ? null : Store.Lookup(operation.Table.TableName, operation.ItemId);
                // A failing operation's exception ends the push here and leaves that operation and
                // the later ones pending, unlike the SDK, which records the errors and ends the
                // push with a MobileServicePushFailedException.
                var result = await handler.ExecuteTableOperationAsync(operation);
                lock (pending)
                {
                    pending.Remove(operation);
                    // A change made to the row meanwhile waits as its own operation: the local row keeps it.
                    if (result != null && !pending.Any(o => o.Table.TableName == operation.Table.TableName && o.ItemId == operation.ItemId))
                        Store.Upsert(operation.Table.TableName, result);
                }
            }
        }

        sealed class TableOperation : IMobileServiceTableOperation, IMobileServiceTable
        {
            static readonly string[] ServerColumns = { MobileServiceSystemColumns.Version, MobileServiceSystemColumns.CreatedAt, MobileServiceSystemColumns.UpdatedAt };
            readonly MobileServiceClient client;

            public TableOperation(MobileServiceClient client, MobileServiceTableOperationKind kind, string table, string id)
            {
                this.client = client;
                Kind = kind;
                TableName = table;
                ItemId = id;
            }

            public MobileServiceTableOperationKind Kind { get; }
            public string TableName { get; }
            public IMobileServiceTable Table => this;
            public string ItemId { get; }
            public JObject Item { get; set; }

            public async Task<JObject> ExecuteAsync()
            {
                var path = "tables/" + TableName;
                if (Kind == MobileServiceTableOperationKind.Delete)
                {
                    await client.SendAsync(HttpMethod.Delete, path + "/" + ItemId);
                    return null;
                }
                var body = (JObject)Item.DeepClone();
                // The version is dropped and no If-Match header is sent, so the server makes no
                // version check, unlike the SDK, which sends the item's version as If-Match.
                foreach (var column in ServerColumns)
                    body.Remove(column);
                var method = Kind == MobileServiceTableOperationKind.Insert ? HttpMethod.Post : HttpMethod.Patch;
                return await client.SendAsync(method, Kind == MobileServiceTableOperationKind.Insert ? path : path + "/" + ItemId, body) as JObject;
            }
        }
    }
}
