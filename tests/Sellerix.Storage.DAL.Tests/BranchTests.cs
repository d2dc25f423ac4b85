/*
 * Tests the branch repository and its neighbouring repositories against a StorageContext that the
 * base class builds fresh for each test. Each test adds rows through a repository that shares
 * Context, then saves with Context.SaveChanges. Where the result must come from the database
 * rather than from entities already tracked in memory, the test clears the change tracker before
 * reading. Across the tests the fourth argument of CreateOrUpdate sets IsActive, and the third
 * argument of Create marks a branch active or inactive.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Sellerix.Storage.DAL.Models;
using Sellerix.Storage.DAL.Repository;
using Xunit;

namespace Sellerix.Storage.DAL.Tests
{
    public class BranchTests : StorageTestBase
    {
        private readonly IBranchRepository _branches;

        public BranchTests()
        {
            // The repository writes into the shared Context, so its additions are stored only when
            // the test calls Context.SaveChanges.
            _branches = new BranchRepository(Context);
        }

        [Fact]
        public async Task BranchesAreKeptAndReadBack()
        {
            var main = _branches.Create(null, "main", true, 1, 1, null, "release", null);
            // The parent is passed as the entity rather than its Id, and the check below expects
            // ParentId to equal main.Id once the changes are saved.
            var feature = _branches.Create(null, "feature", true, 1, 1, null, "dev", null, parentBranch: main);
            // The last argument makes hotfix inactive, which is why later queries over active
            // branches leave it out.
            var hotfix = _branches.CreateOrUpdate(0, "hotfix", "dev", false);
            Context.SaveChanges();

            Assert.Equal(main.Id, feature.ParentId);
            Assert.True(hotfix.Created > 0 && hotfix.Updated == hotfix.Created);
            Assert.Equal(3, await _branches.GetCountAsync(default));
            // Passing false includes inactive branches, so hotfix appears; both sides are sets
            // because the order is not checked.
            Assert.Equal(new[] { (main.Id, "main"), (feature.Id, "feature"), (hotfix.Id, "hotfix") }.ToHashSet(), (await _branches.GetNamesAsync(false, default)).Select(b => (b.Id, b.Name)).ToHashSet());
            Assert.Equal(new[] { (main.Id, "release"), (feature.Id, "dev"), (hotfix.Id, "dev") }.ToHashSet(), (await _branches.GetTagsAsync(false, default)).Select(b => (b.Id, b.Tags)).ToHashSet());
            // Both feature and hotfix carry "dev", but only the active feature is expected.
            Assert.Equal(new[] { feature.Id }, await _branches.GetActiveBranchesIdsByTag("dev", default));
            // The Ids are sorted here because the order they come back in is not fixed by the
            // check.
            Assert.Equal(new[] { main.Id, feature.Id }, (await _branches.GetActiveBranchIds(default)).OrderBy(id => id));
            Assert.Equal(main.Id, await _branches.GetMainId(default));
            Assert.Equal("feature", _branches.GetName(feature.Id));
        }

        [Fact]
        public async Task DeleteMarksTheBranchAndRemoveBranchAsyncTakesItsRowsAway()
        {
            var main = _branches.Create(null, "main", true, 1, 1, null, null, null);
            var feature = _branches.Create(null, "feature", true, 1, 1, null, null, null);
            var version = new StorageVersionManagerRepository(Context).Create(Guid.NewGuid(), "first");
            // The reference and creator rows tie dependent data to main, so the removal below has
            // rows to take away.
            new VersionBranchReferenceRepository(Context).Create(version, main);
            new BranchCreatorRepository(Context).Create(Guid.NewGuid(), main);
            Context.SaveChanges();

            // Delete is expected to keep the row, with IsActive false and DeletedAt set.
            _branches.Delete(feature.Id);
            await _branches.RemoveBranchAsync(main.Id);
            Context.SaveChanges();
            // Clearing the tracker makes the reads below see the saved rows, not cached entities.
            Context.ChangeTracker.Clear();

            // Only feature's row survives, because RemoveBranchAsync deleted main outright.
            var deleted = Assert.Single(await _branches.GetAllAsync(default));
            Assert.False(deleted.IsActive);
            Assert.True(deleted.DeletedAt > 0);
            Assert.Empty(Context.VersionBranchReferences);
            Assert.Empty(Context.BranchCreators);
        }

        [Fact]
        public async Task CreateOrUpdateChangesTheExistingBranchAndCopiesOnlyGivenFields()
        {
            // An explicit Id of 7 creates the row, and the Created value stored here is checked
            // later.
            var branch = _branches.CreateOrUpdate(7, "draft", "dev", true);
            Context.SaveChanges();
            _branches.CreateOrUpdate(7, "release", "prod", false);
            // Only colorIndex is given, so name, tags, IsActive and Created must keep the values
            // set by the two earlier calls.
            await _branches.CreateOrUpdateAsync(7, colorIndex: "blue");
            Context.SaveChanges();
            Context.ChangeTracker.Clear();

            var saved = Assert.Single(await _branches.GetAllAsync(default));
            Assert.Equal((7, "release", "prod", false, "blue", branch.Created), (saved.Id, saved.Name, saved.Tags, saved.IsActive, saved.ColorIndex, saved.Created));
        }

        [Fact]
        public async Task ActiveOnlyLeavesOutInactiveBranches()
        {
            var active = _branches.Create(null, "active", true, 1, 1, null, "a", null);
            _branches.Create(null, "inactive", false, 1, 1, null, "b", null);
            Context.SaveChanges();

            Assert.Equal(active.Id, Assert.Single(await _branches.GetNamesAsync(true, default)).Id);
            Assert.Equal("a", Assert.Single(await _branches.GetTagsAsync(true, default)).Tags);
        }

        [Fact]
        public void GetNameOfAMissingBranchIsNull()
        {
            // The database is empty, so Id 42 matches nothing and the name is null.
            Assert.Null(_branches.GetName(42));
        }

        [Fact]
        public void CreatorIsRecordedForANewBranch()
        {
            var userId = Guid.NewGuid();
            var branch = _branches.Create(null, "main", true, 1, 1, null, null, null);
            new BranchCreatorRepository(Context).Create(userId, branch);
            Context.SaveChanges();
            Context.ChangeTracker.Clear();

            // A new repository after the tracker is cleared reads the creator back from the
            // database, filtered by the user's Id.
            var creator = Assert.Single(new BranchCreatorRepository(Context).Query(creatorId: userId));
            Assert.Equal(branch.Id, creator.BranchId);
            Assert.True(creator.Created > 0);
        }

        [Fact]
        public void OldUserBranchRowsAreFoundByQuery()
        {
            // Created is left at its default of 0; the rows go straight into the GameUserBranchOld
            // set.
            Context.GameUserBranchOld.AddRange(new GameUserBranch { UserId = 1, BranchId = 2 }, new GameUserBranch { UserId = 3, BranchId = 4 });
            Context.SaveChanges();

            // Only the second row has BranchId 4, so its UserId of 3 is returned.
            Assert.Equal(3, Assert.Single(new GameUserBranchOldRepository(Context).Query(branchId: 4)).UserId);
        }
    }
}
