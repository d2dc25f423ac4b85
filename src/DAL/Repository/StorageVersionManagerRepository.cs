/*
 * Creates and reads version rows, each recording who made a version, when and why; the row's Id
 * serves as the version number stored by pairs and branch references. Create(userId, reason)
 * stamps the current time, CreateOrUpdate finds a row by id or adds one with that id, and the
 * private Update overwrites only non-null arguments. Writes are staged until the caller saves the
 * shared context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Sellerix.Storage.DAL.Models;

namespace Sellerix.Storage.DAL.Repository
{
    /// <summary>
    /// Репозиторий таблицы StorageVersionManagers.
    /// </summary>
    public class StorageVersionManagerRepository : IStorageVersionManagerRepository
    {
        #region Fields: private

        private readonly StorageContext _context;

        #endregion

        #region Constructors: public

        public StorageVersionManagerRepository(StorageContext context)
        {
            _context = context;
        }

        #endregion

        #region Methods: public

        public StorageVersionManager Create(Guid userId, int created, string reason, ICollection<StoragePair> storagePairs = null, ICollection<VersionBranchReference> versionBranchReferences = null)
        {
            // Adds the version exactly as given; rows in storagePairs or versionBranchReferences
            // that are not yet tracked are added along with it through the navigations.
            return _context.StorageVersionManagers.Add(new StorageVersionManager
            {
                UserId = userId,
                Created = created,
                Reason = reason,
                StoragePairs = storagePairs,
                VersionBranchReferences = versionBranchReferences
            }).Entity;
        }

        public StorageVersionManager CreateOrUpdate(Int32 id, Guid? userId = null, Int32? created = null, String reason = null, ICollection<StoragePair> storagePairs = null, ICollection<VersionBranchReference> versionBranchReferences = null)
        {
            // A missing id adds a new row carrying that id instead of failing.
            var version = _context.StorageVersionManagers.Find(id) ?? _context.StorageVersionManagers.Add(new StorageVersionManager { Id = id }).Entity;
            return Update(version, userId, created, reason, storagePairs, versionBranchReferences);
        }

        public async Task<StorageVersionManager> CreateOrUpdateAsync(Int32 id, Guid? userId = null, Int32? created = null, String reason = null, ICollection<StoragePair> storagePairs = null, ICollection<VersionBranchReference> versionBranchReferences = null, CancellationToken? cancellationToken = null)
        {
            var version = await _context.StorageVersionManagers.FindAsync(new object[] { id }, cancellationToken ?? default)
                ?? _context.StorageVersionManagers.Add(new StorageVersionManager { Id = id }).Entity;
            return Update(version, userId, created, reason, storagePairs, versionBranchReferences);
        }

        public IQueryable<StorageVersionManager> Query(Int32? id = null, Guid? userId = null, Int32? created = null, String reason = null)
        {
            // Null arguments add no condition, so Query() alone returns every version.
            return _context.StorageVersionManagers.Where(e => (id == null || e.Id == id)
                && (userId == null || e.UserId == userId)
                && (created == null || e.Created == created)
                && (reason == null || e.Reason == reason));
        }

        public StorageVersionManager Create(Guid userId, string reason)
        {
            // Current UTC time in Unix seconds, cast to int to fit the Created column.
            return Create(userId, (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(), reason);
        }

        public Task<List<int>> GetAllIdsAsync(CancellationToken cancellationToken)
        {
            // Ids in ascending order, e.g. [1, 2, 5]; an empty table gives an empty list.
            return _context.StorageVersionManagers.OrderBy(e => e.Id).Select(e => e.Id).ToListAsync(cancellationToken);
        }

        public int GetLastVersion()
        {
            // Highest version id, or 0 for an empty table: the int? cast makes Max return null
            // instead of throwing, and ?? maps that to 0.
            return _context.StorageVersionManagers.Max(e => (int?)e.Id) ?? 0;
        }

        #endregion

        #region Methods: private

        private static StorageVersionManager Update(StorageVersionManager version, Guid? userId, Int32? created, String reason, ICollection<StoragePair> storagePairs, ICollection<VersionBranchReference> versionBranchReferences)
        {
            // Each null argument keeps the stored value, so none of these fields can be cleared
            // here.
            version.UserId = userId ?? version.UserId;
            version.Created = created ?? version.Created;
            version.Reason = reason ?? version.Reason;
            version.StoragePairs = storagePairs ?? version.StoragePairs;
            version.VersionBranchReferences = versionBranchReferences ?? version.VersionBranchReferences;
            return version;
        }

        #endregion
    }
}
