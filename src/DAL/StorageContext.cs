/*
 * Maps the storage entities to an Entity Framework Core model. The DbSet properties expose seven
 * tables, and OnModelCreating sets their composite keys and foreign-key relations, while the
 * database provider comes from the options the caller passes in.
 */
using Microsoft.EntityFrameworkCore;
using Sellerix.Storage.DAL.Models;

namespace Sellerix.Storage.DAL
{
    /// <summary>
    /// Схема базы данных Sellerix Storage. Провайдер задаёт вызывающий код через <see cref="DbContextOptions{StorageContext}"/>.
    /// </summary>
    public class StorageContext : DbContext
    {
        public StorageContext(DbContextOptions<StorageContext> options)
            : base(options)
        {
        }

        public virtual DbSet<Branch> Branchs { get; set; }
        public virtual DbSet<BranchCreator> BranchCreators { get; set; }
        public virtual DbSet<GameUserBranch> GameUserBranchOld { get; set; }
        public virtual DbSet<StorageInfo> StorageInfo { get; set; }
        public virtual DbSet<StoragePair> StoragePair { get; set; }
        public virtual DbSet<StorageVersionManager> StorageVersionManagers { get; set; }
        public virtual DbSet<VersionBranchReference> VersionBranchReferences { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Self-reference: ParentId points to another branch, and WithMany() without a
            // navigation gives Branch no child collection.
            modelBuilder.Entity<Branch>().HasOne(e => e.ParentBranch).WithMany().HasForeignKey(e => e.ParentId);

            modelBuilder.Entity<BranchCreator>(entity =>
            {
                // The composite key allows each branch-creator pair only once.
                entity.HasKey(e => new { e.BranchId, e.CreatorId });
                entity.HasOne(e => e.Branch).WithMany().HasForeignKey(e => e.BranchId);
            });

            // One row per user, keyed by UserId.
            modelBuilder.Entity<GameUserBranch>().HasKey(e => e.UserId);

            // A row is unique only by grid key, type and index together.
            modelBuilder.Entity<StorageInfo>().HasKey(e => new { e.StorageGridKey, e.Type, e.Index });

            // Version is the foreign key to a StorageVersionManager, whose StoragePairs collection
            // holds these rows.
            modelBuilder.Entity<StoragePair>().HasOne(e => e.StorageVersionManager).WithMany(e => e.StoragePairs).HasForeignKey(e => e.Version);

            modelBuilder.Entity<VersionBranchReference>(entity =>
            {
                // Links versions to branches many-to-many, and the key forbids duplicate
                // version-branch pairs.
                entity.HasKey(e => new { e.Version, e.BranchId });
                entity.HasOne(e => e.StorageVersionManagers).WithMany(e => e.VersionBranchReferences).HasForeignKey(e => e.Version);
                entity.HasOne(e => e.Branch).WithMany(e => e.VersionBranchReferences).HasForeignKey(e => e.BranchId);
            });
        }
    }
}
