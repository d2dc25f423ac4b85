using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sellerix.DAL.IRepositories.Core;
using Sellerix.Storage.DAL.Models;
using Sellerix.Storage.DAL.Repository.Base;

namespace Sellerix.Storage.DAL.Repository
{
    /// <summary>
    /// Представляет класс для работы с таблицей StorageVersionManagers.
    /// </summary>
    public interface IStorageVersionManagerRepository : IStorageRepository, IRepository, IRepository<StorageVersionManager, Int32>, IRepository<StorageVersionManager>
    {
        #region Methods: public

        /// <summary>
        /// Adds a record to StorageVersionManagers. Its Int32 Id is the version number:
        /// GetAllIdsAsync lists these ids as versions, and GetLastVersion returns the largest.
        /// StoragePair and VersionBranchReference rows reach this record through their
        /// StorageVersionManager navigation properties. Both collections are optional navigation
        /// properties.
        /// </summary>
        StorageVersionManager Create(Guid userId, int created, string reason, ICollection<StoragePair> storagePairs = null, ICollection<VersionBranchReference> versionBranchReferences = null);

        /// <summary>
        /// Обновляет запись в таблице StorageVersionManagers.
        /// </summary>
        /// <param name="id">Идентификатор Id.</param>
        /// <param name="userId">Идентификатор UserId.</param>
        /// <param name="created">Идентификатор Created.</param>
        /// <param name="reason">Идентификатор Reason.</param>
        /// <param name="storagePairs">Навигационное свойство таблицы StoragePairs.</param>
        /// <param name="versionBranchReferences">Навигационное свойство таблицы VersionBranchReferences.</param>
        [Obsolete("Please use 'CreateOrUpdateAsync'")]
        StorageVersionManager CreateOrUpdate(Int32 id, Guid? userId = null, Int32? created = null, String reason = null, ICollection<StoragePair> storagePairs = null, ICollection<VersionBranchReference> versionBranchReferences = null);

        /// <summary>
        /// Обновляет запись в таблице StorageVersionManagers.
        /// </summary>
        /// <param name="id">Идентификатор Id.</param>
        /// <param name="userId">Идентификатор UserId.</param>
        /// <param name="created">Идентификатор Created.</param>
        /// <param name="reason">Идентификатор Reason.</param>
        /// <param name="storagePairs">Навигационное свойство таблицы StoragePairs.</param>
        /// <param name="versionBranchReferences">Навигационное свойство таблицы VersionBranchReferences.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        Task<StorageVersionManager> CreateOrUpdateAsync(Int32 id, Guid? userId = null, Int32? created = null, String reason = null, ICollection<StoragePair> storagePairs = null, ICollection<VersionBranchReference> versionBranchReferences = null, CancellationToken? cancellationToken = null);

        /// <summary>
        /// Выполняет выборку данных из таблицы StorageVersionManagers.
        /// </summary>
        /// <param name="id">Идентификатор Id.</param>
        /// <param name="userId">Идентификатор UserId.</param>
        /// <param name="created">Идентификатор Created.</param>
        /// <param name="reason">Идентификатор Reason.</param>
        [Obsolete("Please move all query logic to partial Repository file")]
        IQueryable<StorageVersionManager> Query(Int32? id = null, Guid? userId = null, Int32? created = null, String reason = null);

        /// <summary>
        /// Short overload with no created value and no navigation collections, so Created is not
        /// supplied by the caller. StoragePair and VersionBranchReference rows for the new version
        /// take the returned entity as their navigation property.
        /// </summary>
        StorageVersionManager Create(Guid userId, string reason);

        /// <summary>
        /// Получить список всех версий
        /// </summary>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        Task<List<int>> GetAllIdsAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Получить максимальную версию
        /// </summary>
        int GetLastVersion();

        #endregion
    }
}
