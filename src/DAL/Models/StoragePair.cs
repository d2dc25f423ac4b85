namespace Sellerix.Storage.DAL.Models
{
    /// <summary>
    /// Значение ключа, записанное в версии Version (таблица StoragePair).
    /// </summary>
    public class StoragePair
    {
        public int Id { get; set; }
        public long Key { get; set; }
        public int Version { get; set; }
        public byte[] Value { get; set; }

        public virtual StorageVersionManager StorageVersionManager { get; set; }
    }
}
