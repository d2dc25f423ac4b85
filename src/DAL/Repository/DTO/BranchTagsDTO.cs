namespace Sellerix.Storage.DAL.Repository.DTO
{
    /// <summary>
    /// Нужен для прокидывания всех тегов branch и их ID
    /// </summary>
    public sealed class BranchTagsDTO
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id { get; set; }
        
        /// <summary>
        /// Gets or sets the tags.
        /// </summary>
        /// <value>
        /// The tags.
        /// </value>
        public string Tags { get; set; }
    }
}
