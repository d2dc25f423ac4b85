using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sellerix.DAL.IRepositories.Core;
using Sellerix.Storage.DAL.Models;
using Sellerix.Storage.DAL.Repository.Base;

namespace Sellerix.Storage.DAL.Repository
{
    /// <summary>
    /// Представляет класс для работы с таблицей BranchCreators.
    /// </summary>
    public interface IBranchCreatorRepository : IStorageRepository, IRepository, IRepository<BranchCreator, Int32, Guid>, IRepository<BranchCreator>
    {
        #region Methods: public

        /// <summary>
        /// Добавляет новую запись в таблицу BranchCreators.
        /// </summary>
        /// <param name="branchId">Идентификатор BranchId таблицы Branchs.</param>
        /// <param name="creatorId">Идентификатор CreatorId.</param>
        /// <param name="created">Идентификатор Created.</param>
        /// <param name="branch">Навигационное свойство таблицы Branchs.</param>
        BranchCreator Create(System.Int32 branchId, System.Guid creatorId, System.Int32 created, Branch branch = null);

        /// <summary>
        /// Обновляет запись в таблице BranchCreators.
        /// </summary>
        /// <param name="branchId">Идентификатор BranchId таблицы Branchs.</param>
        /// <param name="creatorId">Идентификатор CreatorId.</param>
        /// <param name="created">Идентификатор Created.</param>
        /// <param name="branch">Навигационное свойство таблицы Branchs.</param>
        [Obsolete("Please use 'CreateOrUpdateAsync'")]
        BranchCreator CreateOrUpdate(Int32 branchId, Guid creatorId, Int32? created = null, Branch branch = null);

        /// <summary>
        /// Обновляет запись в таблице BranchCreators.
        /// </summary>
        /// <param name="branchId">Идентификатор BranchId таблицы Branchs.</param>
        /// <param name="creatorId">Идентификатор CreatorId.</param>
        /// <param name="created">Идентификатор Created.</param>
        /// <param name="branch">Навигационное свойство таблицы Branchs.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        Task<BranchCreator> CreateOrUpdateAsync(Int32 branchId, Guid creatorId, Int32? created = null, Branch branch = null, CancellationToken? cancellationToken = null);

        /// <summary>
        /// Выполняет выборку данных из таблицы BranchCreators.
        /// </summary>
        /// <param name="branchId">Идентификатор BranchId таблицы Branchs.</param>
        /// <param name="creatorId">Идентификатор CreatorId.</param>
        /// <param name="created">Идентификатор Created.</param>
        [Obsolete("Please move all query logic to partial Repository file")]
        IQueryable<BranchCreator> Query(Int32? branchId = null, Guid? creatorId = null, Int32? created = null);

        #endregion

        /// <summary>
        /// Shorter overload of the four-argument Create. It takes the creator's user id and the
        /// Branch entity instead of a branch id and a Created value, so neither of those comes from
        /// the caller here.
        /// </summary>
        BranchCreator Create(Guid userId, Branch branch);
    }
}
