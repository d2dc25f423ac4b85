using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sellerix.DAL.IRepositories.Core;
using Sellerix.Storage.DAL.Models;
using Sellerix.Storage.DAL.Repository.Base;
using Sellerix.Storage.DAL.Repository.DTO;

namespace Sellerix.Storage.DAL.Repository
{
    /// <summary>
    /// Представляет класс для работы с таблицей Branchs.
    /// </summary>
    public interface IBranchRepository : IStorageRepository, IRepository, IRepository<Branch, Int32>, IRepository<Branch>
    {
        #region Methods: public

        /// <summary>
        /// Добавляет новую запись в таблицу Branchs.
        /// </summary>
        /// <param name="parentId">Идентификатор ParentId.</param>
        /// <param name="name">Идентификатор Name.</param>
        /// <param name="isActive">Идентификатор IsActive.</param>
        /// <param name="created">Идентификатор Created.</param>
        /// <param name="updated">Идентификатор Updated.</param>
        /// <param name="colorIndex">Идентификатор ColorIndex.</param>
        /// <param name="tags">Идентификатор Tags.</param>
        /// <param name="deletedAt">Идентификатор DeletedAt.</param>
        /// <param name="parentBranch">Навигационное свойство таблицы Branchs.</param>
        /// <param name="versionBranchReferences">Навигационное свойство таблицы VersionBranchReferences.</param>
        Branch Create(System.Int32? parentId, System.String name, System.Boolean isActive, System.Int32 created, System.Int32 updated, System.String colorIndex, System.String tags, System.Int32? deletedAt, Branch parentBranch = null, ICollection<VersionBranchReference> versionBranchReferences = null);

        /// <summary>
        /// Обновляет запись в таблице Branchs.
        /// </summary>
        /// <param name="id">Идентификатор Id.</param>
        /// <param name="parentId">Идентификатор ParentId.</param>
        /// <param name="name">Идентификатор Name.</param>
        /// <param name="isActive">Идентификатор IsActive.</param>
        /// <param name="created">Идентификатор Created.</param>
        /// <param name="updated">Идентификатор Updated.</param>
        /// <param name="colorIndex">Идентификатор ColorIndex.</param>
        /// <param name="tags">Идентификатор Tags.</param>
        /// <param name="deletedAt">Идентификатор DeletedAt.</param>
        /// <param name="parentBranch">Навигационное свойство таблицы Branchs.</param>
        /// <param name="versionBranchReferences">Навигационное свойство таблицы VersionBranchReferences.</param>
        [Obsolete("Please use 'CreateOrUpdateAsync'")]
        Branch CreateOrUpdate(Int32 id, Int32? parentId = null, String name = null, Boolean? isActive = null, Int32? created = null, Int32? updated = null, String colorIndex = null, String tags = null, Int32? deletedAt = null, Branch parentBranch = null, ICollection<VersionBranchReference> versionBranchReferences = null);

        /// <summary>
        ///  Обновляет запись в таблице Branchs.
        /// </summary>
        /// <param name="id">Идентификатор Id.</param>
        /// <param name="parentId">Идентификатор ParentId.</param>
        /// <param name="name">Идентификатор Name.</param>
        /// <param name="isActive">Идентификатор IsActive.</param>
        /// <param name="created">Идентификатор Created.</param>
        /// <param name="updated">Идентификатор Updated.</param>
        /// <param name="colorIndex">Идентификатор ColorIndex. Цвет ветки.</param>
        /// <param name="tags">Идентификатор Tags. Тэги ветки.</param>
        /// <param name="deletedAt">Идентификатор DeletedAt.</param>
        /// <param name="parentBranch">Навигационное свойство таблицы Branchs.</param>
        /// <param name="versionBranchReferences">Навигационное свойство таблицы VersionBranchReferences.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        Task<Branch> CreateOrUpdateAsync(Int32 id, Int32? parentId = null, String name = null, Boolean? isActive = null, Int32? created = null, Int32? updated = null, String colorIndex = null, String tags = null, Int32? deletedAt = null, Branch parentBranch = null, ICollection<VersionBranchReference> versionBranchReferences = null, CancellationToken? cancellationToken = null);

        /// <summary>
        /// Выполняет выборку данных из таблицы Branchs.
        /// </summary>
        /// <param name="id">Идентификатор Id.</param>
        /// <param name="parentId">Идентификатор ParentId.</param>
        /// <param name="name">Идентификатор Name.</param>
        /// <param name="isActive">Идентификатор IsActive.</param>
        /// <param name="created">Идентификатор Created.</param>
        /// <param name="updated">Идентификатор Updated.</param>
        /// <param name="colorIndex">Идентификатор ColorIndex.</param>
        /// <param name="tags">Идентификатор Tags.</param>
        /// <param name="deletedAt">Идентификатор DeletedAt.</param>
        [Obsolete("Please move all query logic to partial Repository file")]
        IQueryable<Branch> Query(Int32? id = null, Int32? parentId = null, String name = null, Boolean? isActive = null, Int32? created = null, Int32? updated = null, String colorIndex = null, String tags = null, Int32? deletedAt = null);

        /// <summary>
        /// Получить идентификаторы активных веток по тегу
        /// </summary>
        /// <param name="tags">тег ветки<see cref="string"/>.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        Task<List<int>> GetActiveBranchesIdsByTag(string tags, CancellationToken cancellationToken);

        /// <summary>
        /// Получение всех веток
        /// </summary>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        Task<List<Branch>> GetAllAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Получение ID активных веток
        /// </summary>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        Task<List<int>> GetActiveBranchIds(CancellationToken cancellationToken);

        /// <summary>
        /// Получение имен всех веток
        /// </summary>
        /// <param name="activeOnly">только активные</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        Task<List<BranchNameDTO>> GetNamesAsync(bool activeOnly, CancellationToken cancellationToken);

        /// <summary>
        /// Получение тегов всех веток
        /// </summary>
        /// <param name="activeOnly">только активные</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        Task<List<BranchTagsDTO>> GetTagsAsync(bool activeOnly, CancellationToken cancellationToken);

        /// <summary>
        /// Получить название ветки по ее ID
        /// </summary>
        /// <param name="branchId">ID ветки</param>
        string GetName(int branchId);

        /// <summary>
        /// Returns the number of branches as a single Int32. Unlike GetNamesAsync and GetTagsAsync
        /// it takes no activeOnly flag. Unlike CreateOrUpdateAsync, the cancellation token is
        /// required rather than nullable.
        /// </summary>
        Task<int> GetCountAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Создание объекта Branch
        /// </summary>
        /// <param name="id">Идентификатор Id ветки</param>
        /// <param name="name">Имя Name ветки</param>
        /// <param name="tags">Идентификатор Tags ветки</param>
        /// <param name="isActive">Идентификатор IsActive</param>
        Branch CreateOrUpdate(int id, string name, string tags, bool isActive);

        /// <summary>
        /// Удаление ветки по ID
        /// </summary>
        /// <param name="branchId">Идентификатор ветки Id.</param>
        void Delete(int branchId);

        /// <summary>
        /// Получить ID основной ветки
        /// </summary>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        Task<int> GetMainId(CancellationToken cancellationToken);

        /// <summary>
        /// Удалить ветку.
        /// </summary>
        /// <param name="branchId"><see cref="int"/>.</param>
        Task RemoveBranchAsync(int branchId);

        #endregion
    }
}
