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
    /// Представляет класс для работы с таблицей VersionBranchReferences.
    /// </summary>
    public interface IVersionBranchReferenceRepository : IStorageRepository, IRepository, IRepository<VersionBranchReference, Int32, Int32>, IRepository<VersionBranchReference>
    {
        #region Methods: public

        /// <summary>
        /// Добавляет новую запись в таблицу VersionBranchReferences.
        /// </summary>
        /// <param name="version">Идентификатор Version.</param>
        /// <param name="branchId">Идентификатор BranchId.</param>
        /// <param name="storageVersionManagers">Навигационное свойство таблицы StorageVersionManagers.</param>
        /// <param name="branch">Навигационное свойство таблицы Branchs.</param>
        VersionBranchReference Create(System.Int32 version, System.Int32 branchId, StorageVersionManager storageVersionManagers = null, Branch branch = null);

        /// <summary>
        /// Обновляет запись в таблице VersionBranchReferences.
        /// </summary>
        /// <param name="version">Идентификатор Version.</param>
        /// <param name="branchId">Идентификатор BranchId.</param>
        /// <param name="storageVersionManagers">Навигационное свойство таблицы StorageVersionManagers.</param>
        /// <param name="branch">Навигационное свойство таблицы Branchs.</param>
        [Obsolete("Please use 'CreateOrUpdateAsync'")]
        VersionBranchReference CreateOrUpdate(Int32 version, Int32 branchId, StorageVersionManager storageVersionManagers = null, Branch branch = null);

        /// <summary>
        /// Обновляет запись в таблице VersionBranchReferences.
        /// </summary>
        /// <param name="version">Идентификатор Version.</param>
        /// <param name="branchId">Идентификатор BranchId.</param>
        /// <param name="storageVersionManagers">Навигационное свойство таблицы StorageVersionManagers.</param>
        /// <param name="branch">Навигационное свойство таблицы Branchs.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        Task<VersionBranchReference> CreateOrUpdateAsync(Int32 version, Int32 branchId, StorageVersionManager storageVersionManagers = null, Branch branch = null, CancellationToken? cancellationToken = null);

        /// <summary>
        /// Выполняет выборку данных из таблицы VersionBranchReferences.
        /// </summary>
        /// <param name="version">Идентификатор Version.</param>
        /// <param name="branchId">Идентификатор BranchId.</param>
        [Obsolete("Please move all query logic to partial Repository file")]
        IQueryable<VersionBranchReference> Query(Int32? version = null, Int32? branchId = null);

        /// <summary>
        /// Получить версии ветки, начиная с определённой версии
        /// </summary>
        /// <param name="branchId"><see cref="Int32"/>.</param>
        /// <param name="fromVersion"><see cref="Int32"/>.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        Task<List<int>> GetVersions(int branchId, int fromVersion, CancellationToken cancellationToken);

        /// <summary>
        /// Returns the version of one branch as a plain int, so a branch with no references cannot
        /// be reported as null. The overloads below take several ids, or none, and return a
        /// dictionary from branch id to version. GetBranchVersion is the synchronous form of this
        /// call.
        /// </summary>
        Task<int> GetBranchVersionAsync(int branchId, CancellationToken cancellationToken);

        /// <summary>
        /// Получить словарь содержащий ID ветки и ее версию
        /// </summary>
        /// <param name="branchIds"><see cref="int"/>.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        Task<Dictionary<int, int>> GetBranchVersionAsync(IEnumerable<int> branchIds, CancellationToken cancellationToken);

        /// <summary>
        /// Получить словарь содержащий ID ветки и ее версию
        /// </summary>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        Task<Dictionary<int, int>> GetBranchVersionAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Получить версию ветки
        /// </summary>
        /// <param name="branchId"><see cref="int"/>.</param>
        int GetBranchVersion(int branchId);

        /// <summary>
        /// Returns a single Int32 found without any input. Compare GetMaxVersionBranchId, which
        /// takes the maximum version as an argument instead of finding it.
        /// </summary>
        Task<int> GetBranchWithMaxVersionAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Returns Int32 values for one branch as a list. GetVersions takes an extra fromVersion
        /// bound. GetVersionsByBranchId returns a HashSet, which holds no duplicates and keeps no
        /// order, unlike this list.
        /// </summary>
        Task<List<int>> GetAllAsync(int branchId, CancellationToken cancellationToken);

        /// <summary>
        /// Overload taking the version and branch entities instead of their Int32 ids. The
        /// StorageVersionManager parameter is named version because its Id serves as the version
        /// number.
        /// </summary>
        VersionBranchReference Create(StorageVersionManager version, Branch branch);
        /// <summary>
        /// Returns a branch id for the given version number as a plain int, so a missing match
        /// cannot be signalled with null.
        /// </summary>
        int GetMaxVersionBranchId(int maxVersion);
        /// <summary>
        /// Synchronous lookup for one branch with an upper bound, maxVersion. The async GetVersions
        /// takes a lower bound, fromVersion, instead.
        /// </summary>
        List<int> GetBranchVersions(int branchId, int maxVersion);
        /// <summary>
        /// Returns a HashSet, so repeated values collapse and order is not kept. Use GetAllAsync or
        /// GetBranchVersions where a list is needed.
        /// </summary>
        HashSet<int> GetVersionsByBranchId(int branchId);

        #endregion
    }
}
