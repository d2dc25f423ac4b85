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
    /// Представляет класс для работы с таблицей StorageInfo.
    /// </summary>
    public interface IStorageInfoRepository : IStorageRepository, IRepository, IRepository<StorageInfo, Int64, Byte, Byte>, IRepository<StorageInfo>
    {
        #region Methods: public

        /// <summary>
        /// Добавляет новую запись в таблицу StorageInfo.
        /// </summary>
        /// <param name="storageGridKey">Идентификатор StorageGridKey.</param>
        /// <param name="type">Идентификатор Type.</param>
        /// <param name="index">Идентификатор Index.</param>
        /// <param name="text">Идентификатор Text.</param>
        StorageInfo Create(System.Int64 storageGridKey, System.Byte type, System.Byte index, System.String text);

        /// <summary>
        /// Обновляет запись в таблице StorageInfo.
        /// </summary>
        /// <param name="storageGridKey">Идентификатор StorageGridKey.</param>
        /// <param name="type">Идентификатор Type.</param>
        /// <param name="index">Идентификатор Index.</param>
        /// <param name="text">Идентификатор Text.</param>
        [Obsolete("Please use 'CreateOrUpdateAsync'")]
        StorageInfo CreateOrUpdate(Int64 storageGridKey, Byte type, Byte index, String text = null);

        /// <summary>
        /// Обновляет запись в таблице StorageInfo.
        /// </summary>
        /// <param name="storageGridKey">Идентификатор StorageGridKey.</param>
        /// <param name="type">Идентификатор Type.</param>
        /// <param name="index">Идентификатор Index.</param>
        /// <param name="text">Идентификатор Text.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        Task<StorageInfo> CreateOrUpdateAsync(Int64 storageGridKey, Byte type, Byte index, String text = null, CancellationToken? cancellationToken = null);

        /// <summary>
        /// Выполняет выборку данных из таблицы StorageInfo.
        /// </summary>
        /// <param name="storageGridKey">Идентификатор StorageGridKey.</param>
        /// <param name="type">Идентификатор Type.</param>
        /// <param name="index">Идентификатор Index.</param>
        /// <param name="text">Идентификатор Text.</param>
        [Obsolete("Please move all query logic to partial Repository file")]
        IQueryable<StorageInfo> Query(Int64? storageGridKey = null, Byte? type = null, Byte? index = null, String text = null);

        #endregion
    }
}
