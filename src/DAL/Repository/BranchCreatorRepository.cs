/*
 * Adds, finds and filters branch-creator rows on the shared StorageContext; none of its methods
 * call SaveChanges, so changes persist only when the caller saves. CreateOrUpdate looks a row up
 * by branch id and creator id and adds one when it is missing, then the private Update overwrites
 * only the arguments that are not null. Query builds a filter in which each null argument matches
 * any value.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sellerix.Storage.DAL.Models;

namespace Sellerix.Storage.DAL.Repository
{
    /// <summary>
    /// Репозиторий таблицы BranchCreators.
    /// </summary>
    public class BranchCreatorRepository : IBranchCreatorRepository
    {
        #region Fields: private

        private readonly StorageContext _context;

        #endregion

        #region Constructors: public

        public BranchCreatorRepository(StorageContext context)
        {
            _context = context;
        }

        #endregion

        #region Methods: public

        public BranchCreator Create(Int32 branchId, Guid creatorId, Int32 created, Branch branch = null)
        {
            return _context.BranchCreators.Add(new BranchCreator { BranchId = branchId, CreatorId = creatorId, Created = created, Branch = branch }).Entity;
        }

        public BranchCreator CreateOrUpdate(Int32 branchId, Guid creatorId, Int32? created = null, Branch branch = null)
        {
            // Find checks tracked entities before querying the database; a missing row is added
            // with Created 0, so a call with created null leaves the new row at 0.
            var creator = _context.BranchCreators.Find(branchId, creatorId) ?? Create(branchId, creatorId, 0);
            return Update(creator, created, branch);
        }

        public async Task<BranchCreator> CreateOrUpdateAsync(Int32 branchId, Guid creatorId, Int32? created = null, Branch branch = null, CancellationToken? cancellationToken = null)
        {
            var creator = await _context.BranchCreators.FindAsync(new object[] { branchId, creatorId }, cancellationToken ?? default) ?? Create(branchId, creatorId, 0);
            return Update(creator, created, branch);
        }

        public IQueryable<BranchCreator> Query(Int32? branchId = null, Guid? creatorId = null, Int32? created = null)
        {
            return _context.BranchCreators.Where(e => (branchId == null || e.BranchId == branchId)
                && (creatorId == null || e.CreatorId == creatorId)
                && (created == null || e.Created == created));
        }

        public BranchCreator Create(Guid userId, Branch branch)
        {
            // Stamps the current UTC time in Unix seconds, cast to int, and takes BranchId from
            // branch.Id while also setting the Branch navigation.
            return Create(branch.Id, userId, (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(), branch);
        }

        #endregion

        #region Methods: private

        private static BranchCreator Update(BranchCreator creator, Int32? created, Branch branch)
        {
            // A null argument keeps the current value, so neither field can be cleared here.
            creator.Created = created ?? creator.Created;
            creator.Branch = branch ?? creator.Branch;
            return creator;
        }

        #endregion
    }
}
