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
    /// Представляет класс для работы с таблицей StoragePair.
    /// </summary>
    public interface IStoragePairRepository : IStorageRepository, IRepository, IRepository<StoragePair, Int32>, IRepository<StoragePair>
    {
        #region Methods: public

        /// <summary>
        /// Добавляет новую запись в таблицу StoragePair.
        /// </summary>
        /// <param name="key">Идентификатор Key.</param>
        /// <param name="version">Идентификатор Version.</param>
        /// <param name="value">Идентификатор Value.</param>
        /// <param name="storageVersionManager">Навигационное свойство таблицы StorageVersionManagers.</param>
        StoragePair Create(System.Int64 key, System.Int32 version, System.Byte[] value, StorageVersionManager storageVersionManager = null);

        /// <summary>
        /// Обновляет запись в таблице StoragePair.
        /// </summary>
        /// <param name="id">Идентификатор Id.</param>
        /// <param name="key">Идентификатор Key.</param>
        /// <param name="version">Идентификатор Version.</param>
        /// <param name="value">Идентификатор Value.</param>
        /// <param name="storageVersionManager">Навигационное свойство таблицы StorageVersionManagers.</param>
        [Obsolete("Please use 'CreateOrUpdateAsync'")]
        StoragePair CreateOrUpdate(Int32 id, Int64? key = null, Int32? version = null, Byte[] value = null, StorageVersionManager storageVersionManager = null);

        /// <summary>
        /// Обновляет запись в таблице StoragePair.
        /// </summary>
        /// <param name="id">Идентификатор Id.</param>
        /// <param name="key">Идентификатор Key.</param>
        /// <param name="version">Идентификатор Version.</param>
        /// <param name="value">Идентификатор Value.</param>
        /// <param name="storageVersionManager">Навигационное свойство таблицы StorageVersionManagers.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        Task<StoragePair> CreateOrUpdateAsync(Int32 id, Int64? key = null, Int32? version = null, Byte[] value = null, StorageVersionManager storageVersionManager = null, CancellationToken? cancellationToken = null);

        /// <summary>
        /// Выполняет выборку данных из таблицы StoragePair.
        /// </summary>
        /// <param name="id">Идентификатор Id.</param>
        /// <param name="key">Идентификатор Key.</param>
        /// <param name="version">Идентификатор Version.</param>
        /// <param name="value">Идентификатор Value.</param>
        [Obsolete("Please move all query logic to partial Repository file")]
        IQueryable<StoragePair> Query(Int32? id = null, Int64? key = null, Int32? version = null, Byte[] value = null);

        /// <summary>
        /// Takes the Int64 Key column, not the Int32 Id this repository is keyed by. Following the
        /// OrDefault convention, callers should be ready for null when no pair exists for the key.
        /// </summary>
        StoragePair LastOrDefault(long storageKey);
        /// <summary>
        /// Looks up by an existing pair rather than by key and version, so the caller must already
        /// hold the current StoragePair entity.
        /// </summary>
        StoragePair GetPreviousVersionStoragePair(StoragePair storagePair);
        /// <summary>
        /// Returns the version for one key, given the same childrenVersions list that
        /// GetKeysWithMaxVersion takes for many keys at once. The return is a plain int, so it
        /// cannot use null to signal that no version was found.
        /// </summary>
        int GetStoragePairMaxVersion(long key, List<int> childrenVersions);
        /// <summary>
        /// Returns only the Value bytes of the pair at an exact version, not the entity. The key is
        /// nullable here, while the other lookups take a plain long.
        /// </summary>
        byte[] GetStoragePairBytes(long? key, int version);
        
        /// <summary>
        /// Получить словарь, содержащий ключ и максимальную версию для этого ключа
        /// </summary>
        /// <param name="childrenVersions">версии детей от родителя</param>
        /// <param name="longIds">заданные ключи</param>
        /// <returns>словарь <Item1 = key, Item2 = max version></returns>
        Dictionary<long, int> GetKeysWithMaxVersion(List<int> childrenVersions, ICollection<long> longIds);

        /// <summary>
        /// Выборка ключей с значениями по максимальной версии
        /// </summary>
        /// <param name="longIds"><see cref="Int64"/>Идентификаторы объекта</param>
        /// <param name="childrenVersions"><see cref="List{Int32}"/></param>
        /// <returns>Список пар ключ значение</returns>
        Dictionary<long, byte[]> GetKeysWithValuesByMaxVersion(ICollection<long> longIds, List<int> childrenVersions);

        #endregion
    }
}
