/*
 * Keeps cached answers in a thread-safe dictionary keyed by string, plus a reader-writer lock that
 * callers take themselves, since none of these methods acquire it.
 */
using System.Collections.Concurrent;
using System.Threading;

namespace midaRex.Pos.Common
{
    /// <summary>Cache of read answers shared by all callers; Lock orders cached reads against writes.</summary>
    public interface ISharedCacheProvider
    {
        bool TryGet(string key, out object value);
        void Set(string key, object value);
        void Clear();
        ReaderWriterLockSlim Lock { get; }
    }

    public class SharedCacheProvider : ISharedCacheProvider
    {
        private readonly ConcurrentDictionary<string, object> items = new ConcurrentDictionary<string, object>();

        public ReaderWriterLockSlim Lock { get; } = new ReaderWriterLockSlim();

        public bool TryGet(string key, out object value) => items.TryGetValue(key, out value);

        /// <summary>
        /// Overwrites any earlier value stored under the same key.
        /// </summary>
        public void Set(string key, object value) => items[key] = value;

        public void Clear() => items.Clear();
    }
}
