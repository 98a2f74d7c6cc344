// Stand-in for Microsoft.WindowsAzure.MobileServices' table query: LINQ over the rows of a local table (also the query
// of a Datasync offline table).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.WindowsAzure.MobileServices
{
    public interface IMobileServiceTableQuery<T>
    {
        IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate);
        IMobileServiceTableQuery<T> Take(int count);
        Task<List<T>> ToListAsync();
    }

    sealed class MobileServiceTableQuery<T> : IMobileServiceTableQuery<T>, Microsoft.Datasync.Client.ITableQuery<T>
    {
        readonly Func<IEnumerable<T>> rows;

        public MobileServiceTableQuery(Func<IEnumerable<T>> rows) { this.rows = rows; }

        public IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate)
        {
            // The predicate is compiled and run in memory, so expressions the real query could not
            // translate still work here.
            var test = predicate.Compile();
            return new MobileServiceTableQuery<T>(() => rows().Where(test));
        }

        public IMobileServiceTableQuery<T> Take(int count) => new MobileServiceTableQuery<T>(() => rows().Take(count));

        public Task<List<T>> ToListAsync() => Task.FromResult(rows().ToList());

        public Task<List<T>> ToListAsync(CancellationToken ct) => ToListAsync();

        public Microsoft.Datasync.Client.ITableQuery<T> OrderBy<TKey>(Expression<Func<T, TKey>> keySelector)
        {
            var key = keySelector.Compile();
            return new MobileServiceTableQuery<T>(() => rows().OrderBy(key));
        }
    }
}
