using System;
using System.Linq;
using Sellerix.DAL.IRepositories.Core;
using Sellerix.Storage.DAL.Models;
using Sellerix.Storage.DAL.Repository.Base;

namespace Sellerix.Storage.DAL.Repository
{
    /// <summary>
    /// Представляет класс для работы с таблицей GameUserBranchOld.
    /// </summary>
    [Obsolete]
    public interface IGameUserBranchOldRepository : IStorageRepository, IRepository, IRepository<GameUserBranch, Int64>, IRepository<GameUserBranch>
    {
        #region Methods: public

        /// <summary>
        /// Выполняет выборку данных из таблицы GameUserBranchOld.
        /// </summary>
        /// <param name="userId">Идентификатор UserId.</param>
        /// <param name="branchId">Идентификатор BranchId.</param>
        /// <param name="created">Идентификатор Created.</param>
        [Obsolete("Please move all query logic to partial Repository file")]
        IQueryable<GameUserBranch> Query(Int64? userId = null, Int32? branchId = null, Int32? created = null);

        #endregion
    }
}
