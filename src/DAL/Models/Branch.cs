/*
 * Entity for a branch row: ParentId, null for a root, links to the parent through ParentBranch,
 * and VersionBranchReferences ties versions to the branch. BranchRepository.Delete sets DeletedAt
 * and clears IsActive instead of removing the row.
 */
using System.Collections.Generic;

namespace Sellerix.Storage.DAL.Models
{
    /// <summary>
    /// Ветка версий (таблица Branchs). Created, Updated и DeletedAt — Unix-время в секундах.
    /// </summary>
    public class Branch
    {
        public int Id { get; set; }
        public int? ParentId { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public int Created { get; set; }
        public int Updated { get; set; }
        public string ColorIndex { get; set; }
        public string Tags { get; set; }
        public int? DeletedAt { get; set; }

        public virtual Branch ParentBranch { get; set; }
        public virtual ICollection<VersionBranchReference> VersionBranchReferences { get; set; }
    }
}
