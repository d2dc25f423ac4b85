/*
 * Manages the rows that attach versions to branches and answers which versions a branch owns. Most
 * reads go through Versions, which lists one branch's version numbers in ascending order, and
 * MaxVersions, which maps each branch to its highest version; the public methods add ranges,
 * maxima and other collection shapes on top. Only versions attached to the branch itself count,
 * and none are taken from a parent branch. Writes are staged until the caller saves the shared
 * context.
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
    /// Репозиторий таблицы VersionBranchReferences.
    /// </summary>
    public class VersionBranchReferenceRepository : IVersionBranchReferenceRepository
    {
        #region Fields: private

        private readonly StorageContext _context;

        #endregion

        #region Constructors: public

        public VersionBranchReferenceRepository(StorageContext context)
        {
            _context = context;
        }

        #endregion

        #region Methods: public

        public VersionBranchReference Create(Int32 version, Int32 branchId, StorageVersionManager storageVersionManagers = null, Branch branch = null)
        {
            return _context.VersionBranchReferences.Add(new VersionBranchReference { Version = version, BranchId = branchId, StorageVersionManagers = storageVersionManagers, Branch = branch }).Entity;
        }

        public VersionBranchReference CreateOrUpdate(Int32 version, Int32 branchId, StorageVersionManager storageVersionManagers = null, Branch branch = null)
        {
            // Find takes the key as version then branch id; a new reference has no navigations
            // unless they are passed.
            var reference = _context.VersionBranchReferences.Find(version, branchId) ?? Create(version, branchId);
            return Update(reference, storageVersionManagers, branch);
        }

        public async Task<VersionBranchReference> CreateOrUpdateAsync(Int32 version, Int32 branchId, StorageVersionManager storageVersionManagers = null, Branch branch = null, CancellationToken? cancellationToken = null)
        {
            var reference = await _context.VersionBranchReferences.FindAsync(new object[] { version, branchId }, cancellationToken ?? default) ?? Create(version, branchId);
            return Update(reference, storageVersionManagers, branch);
        }

        public IQueryable<VersionBranchReference> Query(Int32? version = null, Int32? branchId = null)
        {
            return _context.VersionBranchReferences.Where(e => (version == null || e.Version == version)
                && (branchId == null || e.BranchId == branchId));
        }

        public Task<List<int>> GetVersions(int branchId, int fromVersion, CancellationToken cancellationToken)
        {
            // Inclusive lower bound: versions [1, 4, 9] with fromVersion 4 give [4, 9].
            return Versions(branchId).Where(v => v >= fromVersion).ToListAsync(cancellationToken);
        }

        public async Task<int> GetBranchVersionAsync(int branchId, CancellationToken cancellationToken)
        {
            // Returns 0 when the branch has no versions, since the int? cast makes MaxAsync return
            // null instead of throwing.
            return await Versions(branchId).MaxAsync(v => (int?)v, cancellationToken) ?? 0;
        }

        public Task<Dictionary<int, int>> GetBranchVersionAsync(IEnumerable<int> branchIds, CancellationToken cancellationToken)
        {
            // Branches without versions are absent from the dictionary, not mapped to 0.
            return MaxVersions(_context.VersionBranchReferences.Where(e => branchIds.Contains(e.BranchId)), cancellationToken);
        }

        public Task<Dictionary<int, int>> GetBranchVersionAsync(CancellationToken cancellationToken)
        {
            // Same grouping over every branch that has at least one version.
            return MaxVersions(_context.VersionBranchReferences, cancellationToken);
        }

        public int GetBranchVersion(int branchId)
        {
            return Versions(branchId).Max(v => (int?)v) ?? 0;
        }

        public Task<int> GetBranchWithMaxVersionAsync(CancellationToken cancellationToken)
        {
            // Ties on the highest version go to the lowest branch id, e.g. version 9 on branches 3
            // and 2 gives 2; no references give 0.
            return _context.VersionBranchReferences.OrderByDescending(e => e.Version).ThenBy(e => e.BranchId).Select(e => e.BranchId).FirstOrDefaultAsync(cancellationToken);
        }

        public Task<List<int>> GetAllAsync(int branchId, CancellationToken cancellationToken)
        {
            return Versions(branchId).ToListAsync(cancellationToken);
        }

        public VersionBranchReference Create(StorageVersionManager version, Branch branch)
        {
            // Takes both ids from the entities and also sets them as navigations.
            return Create(version.Id, branch.Id, version, branch);
        }

        public int GetMaxVersionBranchId(int maxVersion)
        {
            // Lowest branch id holding exactly maxVersion, or 0 when none does.
            return _context.VersionBranchReferences.Where(e => e.Version == maxVersion).OrderBy(e => e.BranchId).Select(e => e.BranchId).FirstOrDefault();
        }

        public List<int> GetBranchVersions(int branchId, int maxVersion)
        {
            // Inclusive upper bound: versions [1, 4, 9] with maxVersion 4 give [1, 4].
            return Versions(branchId).Where(v => v <= maxVersion).ToList();
        }

        public HashSet<int> GetVersionsByBranchId(int branchId)
        {
            // A set loses the ascending order that Versions provides.
            return Versions(branchId).ToHashSet();
        }

        #endregion

        #region Methods: private

        private IQueryable<int> Versions(int branchId)
        {
            // Sorted ascending, so every list built from it comes back in version order.
            return _context.VersionBranchReferences.Where(e => e.BranchId == branchId).Select(e => e.Version).OrderBy(v => v);
        }

        private static Task<Dictionary<int, int>> MaxVersions(IQueryable<VersionBranchReference> references, CancellationToken cancellationToken)
        {
            // Grouped in the database by branch with the highest version per group; branch 1 with
            // versions 2 and 6 maps to 6.
            return references.GroupBy(e => e.BranchId).Select(g => new { g.Key, Version = g.Max(e => e.Version) }).ToDictionaryAsync(e => e.Key, e => e.Version, cancellationToken);
        }

        private static VersionBranchReference Update(VersionBranchReference reference, StorageVersionManager storageVersionManagers, Branch branch)
        {
            // Only navigations change; Version and BranchId form the lookup key and stay as they
            // are.
            reference.StorageVersionManagers = storageVersionManagers ?? reference.StorageVersionManagers;
            reference.Branch = branch ?? reference.Branch;
            return reference;
        }

        #endregion
    }
}
