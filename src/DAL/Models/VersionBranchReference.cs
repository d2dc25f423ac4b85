/*
 * Join row attaching a version to a branch; VersionBranchReferenceRepository finds it by the
 * Version and BranchId pair.
 */
namespace Sellerix.Storage.DAL.Models
{
    /// <summary>
    /// Принадлежность версии ветке (таблица VersionBranchReferences).
    /// </summary>
    public class VersionBranchReference
    {
        public int Version { get; set; }
        public int BranchId { get; set; }

        public virtual StorageVersionManager StorageVersionManagers { get; set; }
        public virtual Branch Branch { get; set; }
    }
}
