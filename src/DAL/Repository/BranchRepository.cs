/*
 * Reads and changes branch rows through the shared StorageContext; every write is only staged
 * until the caller saves. The CreateOrUpdate overloads find a branch by id or add one with that
 * id, then hand it to the private Update, which copies over only the arguments that are not null.
 * Delete marks a branch inactive and stamps DeletedAt while keeping the row, whereas
 * RemoveBranchAsync removes the row. GetMainId picks the root branch, one without a parent, with
 * the lowest id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Sellerix.Storage.DAL.Models;
using Sellerix.Storage.DAL.Repository.DTO;

namespace Sellerix.Storage.DAL.Repository
{
    /// <summary>
    /// Репозиторий таблицы Branchs.
    /// </summary>
    public class BranchRepository : IBranchRepository
    {
        #region Fields: private

        private readonly StorageContext _context;

        #endregion

        #region Constructors: public

        public BranchRepository(StorageContext context)
        {
            _context = context;
        }

        #endregion

        #region Properties: private

        /// <summary>
        /// Current UTC time in whole Unix seconds, cast to int to fit the int time columns.
        /// </summary>
        private static int Now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        #endregion

        #region Methods: public

        public Branch Create(Int32? parentId, String name, Boolean isActive, Int32 created, Int32 updated, String colorIndex, String tags, Int32? deletedAt, Branch parentBranch = null, ICollection<VersionBranchReference> versionBranchReferences = null)
        {
            // Sets every field exactly as given, nulls included, unlike CreateOrUpdate; Id is left
            // unset.
            return _context.Branchs.Add(new Branch
            {
                ParentId = parentId,
                Name = name,
                IsActive = isActive,
                Created = created,
                Updated = updated,
                ColorIndex = colorIndex,
                Tags = tags,
                DeletedAt = deletedAt,
                ParentBranch = parentBranch,
                VersionBranchReferences = versionBranchReferences
            }).Entity;
        }

        public Branch CreateOrUpdate(Int32 id, Int32? parentId = null, String name = null, Boolean? isActive = null, Int32? created = null, Int32? updated = null, String colorIndex = null, String tags = null, Int32? deletedAt = null, Branch parentBranch = null, ICollection<VersionBranchReference> versionBranchReferences = null)
        {
            // When Find returns nothing, a branch carrying the given id is added, and any field
            // then passed as null stays at its default.
            var branch = _context.Branchs.Find(id) ?? _context.Branchs.Add(new Branch { Id = id }).Entity;
            return Update(branch, parentId, name, isActive, created, updated, colorIndex, tags, deletedAt, parentBranch, versionBranchReferences);
        }

        public async Task<Branch> CreateOrUpdateAsync(Int32 id, Int32? parentId = null, String name = null, Boolean? isActive = null, Int32? created = null, Int32? updated = null, String colorIndex = null, String tags = null, Int32? deletedAt = null, Branch parentBranch = null, ICollection<VersionBranchReference> versionBranchReferences = null, CancellationToken? cancellationToken = null)
        {
            var branch = await _context.Branchs.FindAsync(new object[] { id }, cancellationToken ?? default) ?? _context.Branchs.Add(new Branch { Id = id }).Entity;
            return Update(branch, parentId, name, isActive, created, updated, colorIndex, tags, deletedAt, parentBranch, versionBranchReferences);
        }

        public IQueryable<Branch> Query(Int32? id = null, Int32? parentId = null, String name = null, Boolean? isActive = null, Int32? created = null, Int32? updated = null, String colorIndex = null, String tags = null, Int32? deletedAt = null)
        {
            // Each null argument drops its condition, so Query() returns every branch; a null
            // parentId means any parent, not only root branches. The result stays an IQueryable
            // the caller can keep narrowing before it runs.
            return _context.Branchs.Where(e => (id == null || e.Id == id)
                && (parentId == null || e.ParentId == parentId)
                && (name == null || e.Name == name)
                && (isActive == null || e.IsActive == isActive)
                && (created == null || e.Created == created)
                && (updated == null || e.Updated == updated)
                && (colorIndex == null || e.ColorIndex == colorIndex)
                && (tags == null || e.Tags == tags)
                && (deletedAt == null || e.DeletedAt == deletedAt));
        }

        public Task<List<int>> GetActiveBranchesIdsByTag(string tags, CancellationToken cancellationToken)
        {
            // Compares the whole Tags value with tags for equality, among active branches only.
            return _context.Branchs.Where(e => e.IsActive && e.Tags == tags).Select(e => e.Id).ToListAsync(cancellationToken);
        }

        public Task<List<Branch>> GetAllAsync(CancellationToken cancellationToken)
        {
            return _context.Branchs.ToListAsync(cancellationToken);
        }

        public Task<List<int>> GetActiveBranchIds(CancellationToken cancellationToken)
        {
            return _context.Branchs.Where(e => e.IsActive).Select(e => e.Id).ToListAsync(cancellationToken);
        }

        public Task<List<BranchNameDTO>> GetNamesAsync(bool activeOnly, CancellationToken cancellationToken)
        {
            // With activeOnly false the condition holds for every row, so soft-deleted branches
            // are returned too.
            return _context.Branchs.Where(e => !activeOnly || e.IsActive)
                .Select(e => new BranchNameDTO { Id = e.Id, Name = e.Name })
                .ToListAsync(cancellationToken);
        }

        public Task<List<BranchTagsDTO>> GetTagsAsync(bool activeOnly, CancellationToken cancellationToken)
        {
            return _context.Branchs.Where(e => !activeOnly || e.IsActive)
                .Select(e => new BranchTagsDTO { Id = e.Id, Tags = e.Tags })
                .ToListAsync(cancellationToken);
        }

        public string GetName(int branchId)
        {
            // Null when no branch has this id.
            return _context.Branchs.Find(branchId)?.Name;
        }

        public Task<int> GetCountAsync(CancellationToken cancellationToken)
        {
            return _context.Branchs.CountAsync(cancellationToken);
        }

        public Branch CreateOrUpdate(int id, string name, string tags, bool isActive)
        {
            // Now is read once so a new branch gets the same second in Created and Updated; an
            // existing branch keeps its Created, and ParentId, ColorIndex and DeletedAt are left
            // unchanged.
            var now = Now;
            var branch = _context.Branchs.Find(id) ?? _context.Branchs.Add(new Branch { Id = id, Created = now }).Entity;
            return Update(branch, null, name, isActive, null, now, null, tags, null, null, null);
        }

        public void Delete(int branchId)
        {
            // A missing id is ignored; an existing branch stays in the table and is only flagged.
            var branch = _context.Branchs.Find(branchId);
            if (branch != null)
            {
                branch.DeletedAt = Now;
                branch.IsActive = false;
            }
        }

        public Task<int> GetMainId(CancellationToken cancellationToken)
        {
            // FirstOrDefaultAsync yields 0 when no root branch exists, which the example program
            // checks before creating main; with roots 4 and 2 it returns 2.
            return _context.Branchs.Where(e => e.ParentId == null).OrderBy(e => e.Id).Select(e => e.Id).FirstOrDefaultAsync(cancellationToken);
        }

        public async Task RemoveBranchAsync(int branchId)
        {
            // Unlike Delete, the row itself is removed once the caller saves; a missing id does
            // nothing.
            var branch = await _context.Branchs.FindAsync(branchId);
            if (branch != null)
            {
                _context.Branchs.Remove(branch);
            }
        }

        #endregion

        #region Methods: private

        private static Branch Update(Branch branch, Int32? parentId, String name, Boolean? isActive, Int32? created, Int32? updated, String colorIndex, String tags, Int32? deletedAt, Branch parentBranch, ICollection<VersionBranchReference> versionBranchReferences)
        {
            // Null means keep the current value: name "x" with tags null sets Name to "x" and
            // keeps the old Tags, so no field can be cleared back to null here.
            branch.ParentId = parentId ?? branch.ParentId;
            branch.Name = name ?? branch.Name;
            branch.IsActive = isActive ?? branch.IsActive;
            branch.Created = created ?? branch.Created;
            branch.Updated = updated ?? branch.Updated;
            branch.ColorIndex = colorIndex ?? branch.ColorIndex;
            branch.Tags = tags ?? branch.Tags;
            branch.DeletedAt = deletedAt ?? branch.DeletedAt;
            branch.ParentBranch = parentBranch ?? branch.ParentBranch;
            branch.VersionBranchReferences = versionBranchReferences ?? branch.VersionBranchReferences;
            return branch;
        }

        #endregion
    }
}
