/*
 * Records which creator Guid made a branch and when; BranchCreatorRepository finds a row by the
 * BranchId and CreatorId pair.
 */
using System;

namespace Sellerix.Storage.DAL.Models
{
    /// <summary>
    /// Создатель ветки (таблица BranchCreators).
    /// </summary>
    public class BranchCreator
    {
        public int BranchId { get; set; }
        public Guid CreatorId { get; set; }
        public int Created { get; set; }

        public virtual Branch Branch { get; set; }
    }
}
