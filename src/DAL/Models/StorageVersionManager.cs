using System;
using System.Collections.Generic;

namespace Sellerix.Storage.DAL.Models
{
    /// <summary>
    /// Версия хранилища: кто, когда и зачем её создал (таблица StorageVersionManagers).
    /// </summary>
    public class StorageVersionManager
    {
        public int Id { get; set; }
        public Guid UserId { get; set; }
        public int Created { get; set; }
        public string Reason { get; set; }

        public virtual ICollection<StoragePair> StoragePairs { get; set; }
        public virtual ICollection<VersionBranchReference> VersionBranchReferences { get; set; }
    }
}
