namespace Sellerix.Storage.DAL.Repository.DTO
{
    /// <summary>
    /// Нужен для прокидывания пары ключ значение
    /// </summary>
    public sealed class StoragePairKeyValueDTO
    {
        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>
        /// The key.
        /// </value>
        public long Key { get; set; }
        
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public byte[] Value { get; set; }
    }
}
