/*
 * Gives read-only access to the GameUserBranchOld rows: Query combines the user, branch and
 * created conditions, each dropped when its argument is null, and returns an IQueryable that runs
 * only when the caller enumerates it. No method here adds or changes rows.
 */
using System;
using System.Linq;
using Sellerix.Storage.DAL.Models;

namespace Sellerix.Storage.DAL.Repository
{
    /// <summary>
    /// Репозиторий таблицы GameUserBranchOld.
    /// </summary>
    [Obsolete]
    public class GameUserBranchOldRepository : IGameUserBranchOldRepository
    {
        #region Fields: private

        private readonly StorageContext _context;

        #endregion

        #region Constructors: public

        public GameUserBranchOldRepository(StorageContext context)
        {
            _context = context;
        }

        #endregion

        #region Methods: public

        public IQueryable<GameUserBranch> Query(Int64? userId = null, Int32? branchId = null, Int32? created = null)
        {
            return _context.GameUserBranchOld.Where(e => (userId == null || e.UserId == userId)
                && (branchId == null || e.BranchId == branchId)
                && (created == null || e.Created == created));
        }

        #endregion
    }
}
