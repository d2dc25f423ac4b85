/*
 * Tests the version, reference and storage-pair repositories on two branches made in the
 * constructor, feature having main as its parent. Commit creates one version per branch argument,
 * links each version to that branch and saves, which gives the branches and versions their Ids.
 * Write stores a UTF-8 value under a key at a given version. The checks expect Ids to rise in
 * creation order, so the index in ids also gives the version order. Pair lookups are always
 * limited to a supplied list of version Ids, which is how a branch's view of the storage is
 * resolved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Sellerix.Storage.DAL.Models;
using Sellerix.Storage.DAL.Repository;
using Xunit;

namespace Sellerix.Storage.DAL.Tests
{
    public class StorageTests : StorageTestBase
    {
        private readonly IStorageVersionManagerRepository _versions;
        private readonly IVersionBranchReferenceRepository _references;
        private readonly IStoragePairRepository _pairs;
        private readonly Branch _main;
        private readonly Branch _feature;

        public StorageTests()
        {
            _versions = new StorageVersionManagerRepository(Context);
            _references = new VersionBranchReferenceRepository(Context);
            _pairs = new StoragePairRepository(Context);
            var branches = new BranchRepository(Context);
            // The branches are not saved here; they get their Ids at the first SaveChanges inside
            // Commit.
            _main = branches.Create(null, "main", true, 1, 1, null, null, null);
            _feature = branches.Create(null, "feature", true, 1, 1, null, null, null, _main);
        }

        /// <summary>
        /// Makes one version per branch given, referenced by that branch, saved; returns their Ids.
        /// </summary>
        private int[] Commit(params Branch[] branches)
        {
            // The reference returned by Create leads to its version through
            // StorageVersionManagers, and the version Ids are read only after saving because the
            // database assigns them.
            var versions = branches.Select(branch => _references.Create(_versions.Create(Guid.NewGuid(), "test"), branch).StorageVersionManagers).ToList();
            Context.SaveChanges();
            return versions.Select(version => version.Id).ToArray();
        }

        private void Write(long key, int version, string value)
        {
            _pairs.Create(key, version, Encoding.UTF8.GetBytes(value));
            Context.SaveChanges();
        }

        [Fact]
        public async Task VersionsAreMadeAndReadBack()
        {
            // With no versions stored, the last version is 0.
            Assert.Equal(0, _versions.GetLastVersion());
            var ids = Commit(_main, _main);

            Assert.Equal(ids[1], _versions.GetLastVersion());
            Assert.Equal(ids, await _versions.GetAllIdsAsync(default));
            Assert.True(_versions.Query(id: ids[0]).Single().Created > 0);
        }

        [Fact]
        public async Task ReferencesAreReadBackPerBranch()
        {
            // With no references stored, the result is 0.
            Assert.Equal(0, await _references.GetBranchWithMaxVersionAsync(default));
            // ids[0] and ids[1] belong to main and ids[2] to feature.
            var ids = Commit(_main, _main, _feature);

            // Only main's versions from ids[1] upward are returned, so feature's higher ids[2] is
            // left out.
            Assert.Equal(new[] { ids[1] }, await _references.GetVersions(_main.Id, ids[1], default));
            Assert.Equal(new[] { ids[0], ids[1] }, await _references.GetAllAsync(_main.Id, default));
            Assert.Equal(new HashSet<int> { ids[0], ids[1] }, _references.GetVersionsByBranchId(_main.Id));
            // Main's latest is ids[1]; feature's ids[2] does not count for main.
            Assert.Equal(ids[1], _references.GetBranchVersion(_main.Id));
            Assert.Equal(ids[2], await _references.GetBranchVersionAsync(_feature.Id, default));
            Assert.Equal(0, _references.GetBranchVersion(42));
            // Branch 42 has no versions and is left out of the dictionary instead of mapping to 0.
            Assert.Equal(new Dictionary<int, int> { [_main.Id] = ids[1] }, await _references.GetBranchVersionAsync(new[] { _main.Id, 42 }, default));
            Assert.Equal(new Dictionary<int, int> { [_main.Id] = ids[1], [_feature.Id] = ids[2] }, await _references.GetBranchVersionAsync(default));
            Assert.Equal(_feature.Id, await _references.GetBranchWithMaxVersionAsync(default));
            Assert.Equal(_feature.Id, _references.GetMaxVersionBranchId(ids[2]));
        }

        [Fact]
        public async Task VersionBoundsAreInclusive()
        {
            var ids = Commit(_main, _main, _main);

            // GetVersions includes its bound from below and GetBranchVersions includes it from
            // above: with bound ids[1], they give ids[1..2] and ids[0..1].
            Assert.Equal(new[] { ids[1], ids[2] }, await _references.GetVersions(_main.Id, ids[1], default));
            Assert.Equal(new[] { ids[0], ids[1] }, _references.GetBranchVersions(_main.Id, ids[1]));
        }

        [Fact]
        public void PairsAreReadThroughTheBranchVersions()
        {
            var ids = Commit(_main, _main);
            Write(1, ids[0], "old");
            Write(2, ids[0], "two");
            Write(1, ids[1], "new");

            // The version list is [ids[0], ids[1]]. Key 1 resolves to "new" at ids[1], key 2 to
            // "two" at ids[0], and key 3 has no pair and is absent.
            var values = _pairs.GetKeysWithValuesByMaxVersion(new long[] { 1, 2, 3 }, _references.GetBranchVersions(_main.Id, _references.GetBranchVersion(_main.Id)));

            Assert.Equal(new[] { "new", "two" }, values.OrderBy(pair => pair.Key).Select(pair => Encoding.UTF8.GetString(pair.Value)));
            // LastOrDefault takes key 1's newest pair without any version list.
            Assert.Equal("new", Encoding.UTF8.GetString(_pairs.LastOrDefault(1).Value));
            Assert.Equal("old", Encoding.UTF8.GetString(_pairs.GetStoragePairBytes(1, ids[0])));
            Assert.Null(_pairs.LastOrDefault(3));
        }

        [Fact]
        public void AVersionOutsideChildrenVersionsIsIgnoredEvenWhenHigher()
        {
            // ids[1] is higher than ids[0] but belongs only to feature.
            var ids = Commit(_main, _feature);
            Write(1, ids[0], "main");
            Write(1, ids[1], "feature");
            var mainVersions = new List<int> { ids[0] };

            // Key 1 has a pair at ids[1], but only ids[0] is in the list, so ids[0] is the answer.
            Assert.Equal(ids[0], _pairs.GetStoragePairMaxVersion(1, mainVersions));
            Assert.Equal(0, _pairs.GetStoragePairMaxVersion(2, mainVersions));
            // Key 2 has no pair in the list and is missing from the result.
            Assert.Equal(new Dictionary<long, int> { [1] = ids[0] }, _pairs.GetKeysWithMaxVersion(mainVersions, new long[] { 1, 2 }));
            Assert.Equal("main", Encoding.UTF8.GetString(_pairs.GetKeysWithValuesByMaxVersion(new long[] { 1, 2 }, mainVersions)[1]));
        }

        [Fact]
        public void PreviousVersionIsTheNearestLowerAndNullAtTheFirst()
        {
            var ids = Commit(_main, _main, _main, _main);
            Write(1, ids[0], "a");
            Write(1, ids[1], "b");
            Write(2, ids[2], "c");
            Write(1, ids[3], "d");

            // The newest pair of key 1 is at ids[3]. Its previous pair is at ids[1], because
            // ids[2] holds only key 2.
            Assert.Equal(ids[1], _pairs.GetPreviousVersionStoragePair(_pairs.LastOrDefault(1)).Version);
            // Key 1 has nothing before ids[0], so the result is null.
            Assert.Null(_pairs.GetPreviousVersionStoragePair(_pairs.Query(key: 1, version: ids[0]).Single()));
        }

        [Fact]
        public async Task StorageInfoIsWrittenAndFoundByQuery()
        {
            var info = new StorageInfoRepository(Context);
            await info.CreateOrUpdateAsync(1, 2, 3, "first");
            // A different last number makes a separate row, so two rows share type 2.
            await info.CreateOrUpdateAsync(1, 2, 4, "other");
            Context.SaveChanges();
            // The same first three arguments as the first call replace its text instead of adding
            // a row, as the count of 2 below shows.
            await info.CreateOrUpdateAsync(1, 2, 3, "second");
            Context.SaveChanges();
            // Clearing the tracker makes the queries below read the saved rows.
            Context.ChangeTracker.Clear();

            Assert.Equal("second", info.Query(storageGridKey: 1, index: 3).Single().Text);
            Assert.Equal(2, info.Query(type: 2).Count());
        }
    }
}
