/*
 * Stores text for a storage key, each row identified by the key together with a type byte and an
 * index byte. CreateOrUpdate finds the row by that triple or adds one, then sets the text unless
 * the text argument is null. Query filters on any mix of the four columns, with null meaning no
 * condition, and nothing is saved until the caller saves the shared context.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sellerix.Storage.DAL.Models;

namespace Sellerix.Storage.DAL.Repository
{
    /// <summary>
    /// Репозиторий таблицы StorageInfo.
    /// </summary>
    public class StorageInfoRepository : IStorageInfoRepository
    {
        #region Fields: private

        private readonly StorageContext _context;

        #endregion

        #region Constructors: public

        public StorageInfoRepository(StorageContext context)
        {
            _context = context;
        }

        #endregion

        #region Methods: public

        public StorageInfo Create(Int64 storageGridKey, Byte type, Byte index, String text)
        {
            return _context.StorageInfo.Add(new StorageInfo { StorageGridKey = storageGridKey, Type = type, Index = index, Text = text }).Entity;
        }

        public StorageInfo CreateOrUpdate(Int64 storageGridKey, Byte type, Byte index, String text = null)
        {
            // Key values go to Find in the order storage key, type, index; a new row starts with
            // Text null and keeps it if text is also null.
            var info = _context.StorageInfo.Find(storageGridKey, type, index) ?? Create(storageGridKey, type, index, null);
            return Update(info, text);
        }

        public async Task<StorageInfo> CreateOrUpdateAsync(Int64 storageGridKey, Byte type, Byte index, String text = null, CancellationToken? cancellationToken = null)
        {
            var info = await _context.StorageInfo.FindAsync(new object[] { storageGridKey, type, index }, cancellationToken ?? default) ?? Create(storageGridKey, type, index, null);
            return Update(info, text);
        }

        public IQueryable<StorageInfo> Query(Int64? storageGridKey = null, Byte? type = null, Byte? index = null, String text = null)
        {
            return _context.StorageInfo.Where(e => (storageGridKey == null || e.StorageGridKey == storageGridKey)
                && (type == null || e.Type == type)
                && (index == null || e.Index == index)
                && (text == null || e.Text == text));
        }

        #endregion

        #region Methods: private

        private static StorageInfo Update(StorageInfo info, String text)
        {
            // A null text keeps the old value, so Text can't be cleared through CreateOrUpdate.
            info.Text = text ?? info.Text;
            return info;
        }

        #endregion
    }
}
