namespace Sellerix.Storage.DAL.Models
{
    /// <summary>
    /// Текстовое описание ключа хранилища (таблица StorageInfo).
    /// </summary>
    public class StorageInfo
    {
        public long StorageGridKey { get; set; }
        public byte Type { get; set; }
        public byte Index { get; set; }
        public string Text { get; set; }
    }
}
