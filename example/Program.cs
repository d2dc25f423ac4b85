// Writes key=value arguments into the branch "main" of a SQLite file and prints what main sees:
//   dotnet run --project example -- storage.db 1=hello 2=world
using System;
using System.Linq;
using System.Text;
using Microsoft.EntityFrameworkCore;
using Sellerix.Storage.DAL;
using Sellerix.Storage.DAL.Repository;

// args[0] is the SQLite file path, and the context is disposed when the program ends.
using var context = new StorageContext(new DbContextOptionsBuilder<StorageContext>().UseSqlite($"Data Source={args[0]}").Options);
context.Database.EnsureCreated();
IBranchRepository branches = new BranchRepository(context);
IStorageVersionManagerRepository versions = new StorageVersionManagerRepository(context);
IVersionBranchReferenceRepository references = new VersionBranchReferenceRepository(context);
IStoragePairRepository pairs = new StoragePairRepository(context);

// GetMainId yields 0 when no root branch exists, and in that case main is created.
var mainId = await branches.GetMainId(default);
var main = mainId == 0 ? branches.CreateOrUpdate(0, "main", null, true) : context.Branchs.Find(mainId);
// Each argument is split at its first '=' only, so 1=a=b stores key 1 with the value a=b.
var writes = args.Skip(1).Select(arg => arg.Split('=', 2)).ToList();
if (writes.Count > 0)
{
    var version = versions.Create(Guid.Empty, "example");
    references.Create(version, main);
    // New rows get their ids on SaveChanges, so the version entity is also passed to link each
    // pair to it.
    writes.ForEach(write => pairs.Create(long.Parse(write[0]), version.Id, Encoding.UTF8.GetBytes(write[1]), version));
}
context.SaveChanges();

var keys = pairs.Query().Select(pair => pair.Key).Distinct().ToList();
// For each key, only the value from the highest of main's versions is printed.
var values = pairs.GetKeysWithValuesByMaxVersion(keys, await references.GetAllAsync(main.Id, default));
foreach (var (key, value) in values.OrderBy(pair => pair.Key))
{
    Console.WriteLine($"{key}={Encoding.UTF8.GetString(value)}");
}
