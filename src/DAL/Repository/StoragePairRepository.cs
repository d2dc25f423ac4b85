/*
 * Reads and writes key–value rows, each holding the bytes a key has in one version; writes are
 * only staged on the shared context. The read helpers resolve a key's value within a set of
 * versions, such as those a branch owns: InVersions narrows rows to the given keys and versions,
 * and the callers then take the highest version per key. An empty version list yields no rows, so
 * the max lookups fall back to 0 or an empty dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sellerix.Storage.DAL.Models;

namespace Sellerix.Storage.DAL.Repository
{
    /// <summary>
    /// Репозиторий таблицы StoragePair.
    /// </summary>
    public class StoragePairRepository : IStoragePairRepository
    {
        #region Fields: private

        private readonly StorageContext _context;

        #endregion

        #region Constructors: public

        public StoragePairRepository(StorageContext context)
        {
            _context = context;
        }

        #endregion

        #region Methods: public

        public StoragePair Create(Int64 key, Int32 version, Byte[] value, StorageVersionManager storageVersionManager = null)
        {
            return _context.StoragePair.Add(new StoragePair { Key = key, Version = version, Value = value, StorageVersionManager = storageVersionManager }).Entity;
        }

        public StoragePair CreateOrUpdate(Int32 id, Int64? key = null, Int32? version = null, Byte[] value = null, StorageVersionManager storageVersionManager = null)
        {
            var pair = _context.StoragePair.Find(id) ?? _context.StoragePair.Add(new StoragePair { Id = id }).Entity;
            return Update(pair, key, version, value, storageVersionManager);
        }

        public async Task<StoragePair> CreateOrUpdateAsync(Int32 id, Int64? key = null, Int32? version = null, Byte[] value = null, StorageVersionManager storageVersionManager = null, CancellationToken? cancellationToken = null)
        {
            var pair = await _context.StoragePair.FindAsync(new object[] { id }, cancellationToken ?? default) ?? _context.StoragePair.Add(new StoragePair { Id = id }).Entity;
            return Update(pair, key, version, value, storageVersionManager);
        }

        public IQueryable<StoragePair> Query(Int32? id = null, Int64? key = null, Int32? version = null, Byte[] value = null)
        {
            return _context.StoragePair.Where(e => (id == null || e.Id == id)
                && (key == null || e.Key == key)
                && (version == null || e.Version == version)
                && (value == null || e.Value == value));
        }

        public StoragePair LastOrDefault(long storageKey)
        {
            // Latest row of the key over all versions in the table, whatever branch they belong
            // to; null if the key was never written.
            return _context.StoragePair.Where(e => e.Key == storageKey).OrderByDescending(e => e.Version).FirstOrDefault();
        }

        public StoragePair GetPreviousVersionStoragePair(StoragePair storagePair)
        {
            // Highest version below the given row's for the same key; null when the given row is
            // that key's first write.
            return _context.StoragePair.Where(e => e.Key == storagePair.Key && e.Version < storagePair.Version).OrderByDescending(e => e.Version).FirstOrDefault();
        }

        public int GetStoragePairMaxVersion(long key, List<int> childrenVersions)
        {
            // The int? cast makes Max return null on no rows instead of throwing, and ?? maps it
            // to 0; key 5 written in versions 2 and 7 with childrenVersions [2, 3] gives 2.
            return _context.StoragePair.Where(e => e.Key == key && childrenVersions.Contains(e.Version)).Max(e => (int?)e.Version) ?? 0;
        }

        public byte[] GetStoragePairBytes(long? key, int version)
        {
            return _context.StoragePair.Where(e => e.Key == key && e.Version == version).Select(e => e.Value).FirstOrDefault();
        }

        public Dictionary<long, int> GetKeysWithMaxVersion(List<int> childrenVersions, ICollection<long> longIds)
        {
            // Keys with no row in those versions are absent from the dictionary, not mapped to 0.
            return InVersions(longIds, childrenVersions).GroupBy(e => e.Key).Select(g => new { g.Key, Version = g.Max(e => e.Version) }).ToDictionary(e => e.Key, e => e.Version);
        }

        public Dictionary<long, byte[]> GetKeysWithValuesByMaxVersion(ICollection<long> longIds, List<int> childrenVersions)
        {
            var pairs = InVersions(longIds, childrenVersions);
            // Keeps a row only if its version equals the highest version of its key among the same
            // filtered rows; key 1 in versions 3 and 5 yields the bytes from version 5.
            // ToDictionary throws if two rows share both key and version.
            return pairs.Where(e => e.Version == pairs.Where(o => o.Key == e.Key).Max(o => o.Version)).ToDictionary(e => e.Key, e => e.Value);
        }

        #endregion

        #region Methods: private

        private IQueryable<StoragePair> InVersions(ICollection<long> longIds, List<int> childrenVersions)
        {
            // Both Contains calls are translated into the database query, so the filtering happens
            // there and not in memory.
            return _context.StoragePair.Where(e => longIds.Contains(e.Key) && childrenVersions.Contains(e.Version));
        }

        private static StoragePair Update(StoragePair pair, Int64? key, Int32? version, Byte[] value, StorageVersionManager storageVersionManager)
        {
            pair.Key = key ?? pair.Key;
            pair.Version = version ?? pair.Version;
            pair.Value = value ?? pair.Value;
            pair.StorageVersionManager = storageVersionManager ?? pair.StorageVersionManager;
            return pair;
        }

        #endregion
    }
}
