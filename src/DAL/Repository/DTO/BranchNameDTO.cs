namespace Sellerix.Storage.DAL.Repository.DTO
{
    /// <summary>
    /// Нужен для прокидывания всех имен branch и их ID
    /// </summary>
    public sealed class BranchNameDTO
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id { get; set; }
        
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }
    }
}
