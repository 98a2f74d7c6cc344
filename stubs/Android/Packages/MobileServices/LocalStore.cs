// Stand-in for Microsoft.WindowsAzure.MobileServices' local store and its SQLite store: the rows of each defined table,
// held in memory for the life of the store (the database file is not written).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Microsoft.WindowsAzure.MobileServices.Sync
{
    public interface IMobileServiceLocalStore { }

    public class MobileServiceLocalStore : IMobileServiceLocalStore
    {
        readonly Dictionary<string, List<JObject>> tables = new Dictionary<string, List<JObject>>(StringComparer.OrdinalIgnoreCase);

        public void DefineTable<T>()
        {
            // Defining a table again here swaps in an empty row list, so rows stored before are
            // lost; the real store only records the definition and keeps its data.
            lock (tables)
                tables[typeof(T).Name] = new List<JObject>();
        }

        List<JObject> Table(string name) => tables.TryGetValue(name, out var rows) ? rows
            : throw new InvalidOperationException($"Table '{name}' is not defined.");

        internal List<JObject> Rows(string table)
        {
            lock (tables)
                return Table(table).Select(row => (JObject)row.DeepClone()).ToList();
        }

        internal JObject Lookup(string table, string id)
        {
            lock (tables)
                return (JObject)Table(table).FirstOrDefault(row => row.Value<string>(MobileServiceSystemColumns.Id) == id)?.DeepClone();
        }

        internal void Upsert(string table, JObject item)
        {
            lock (tables)
            {
                var rows = Table(table);
                int index = rows.FindIndex(row => row.Value<string>(MobileServiceSystemColumns.Id) == item.Value<string>(MobileServiceSystemColumns.Id));
                if (index < 0)
                    rows.Add((JObject)item.DeepClone());
                else
                    rows[index] = (JObject)item.DeepClone();
            }
        }

        internal void Delete(string table, string id)
        {
            lock (tables)
                Table(table).RemoveAll(row => row.Value<string>(MobileServiceSystemColumns.Id) == id);
        }

        internal void Clear(string table)
        {
            lock (tables)
                Table(table).Clear();
        }
    }
}

namespace Microsoft.WindowsAzure.MobileServices.SQLiteStore
{
    public class MobileServiceSQLiteStore : Sync.MobileServiceLocalStore
    {
        public MobileServiceSQLiteStore(string fileName) { }
    }
}
