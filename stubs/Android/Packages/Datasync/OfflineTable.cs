// Stand-in for Microsoft.Datasync.Client's offline table interfaces, as the app calls them (the mobile-service sync
// table stand-in implements them; MobileServiceClient.GetOfflineTable hands them out), and the namespaces it imports without using.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.Datasync.Client
{
    public interface ITableQuery<T>
    {
        ITableQuery<T> OrderBy<TKey>(Expression<Func<T, TKey>> keySelector);
        Task<List<T>> ToListAsync(CancellationToken ct = default);
    }

    public interface IOfflineTable<T> : ITableQuery<T>
    {
        string TableName { get; }
        Task PullItemsAsync(CancellationToken cancellationToken = default);
        ITableQuery<T> Where(Expression<Func<T, bool>> predicate);
        Task<T> GetItemAsync(string id, CancellationToken cancellationToken = default);
        Task InsertItemAsync(T item, CancellationToken cancellationToken = default);
        Task ReplaceItemAsync(T item, CancellationToken cancellationToken = default);
        Task DeleteItemAsync(T item, CancellationToken cancellationToken = default);
    }
}

namespace Microsoft.Datasync.Client.Offline
{
    internal static class NamespaceOnly { }
}

namespace Microsoft.Datasync.Client.Query
{
    internal static class NamespaceOnly { }
}
