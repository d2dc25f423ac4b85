// Stand-in for the maker's shared core package Sellerix.DAL.IRepositories.Core, which is not to be had:
// the marker interfaces that the repository interfaces derive from, without members, as nothing calls any.
namespace Sellerix.DAL.IRepositories.Core
{
    public interface IRepository
    {
    }

    public interface IRepository<TEntity>
    {
    }

    public interface IRepository<TEntity, TKey>
    {
    }

    public interface IRepository<TEntity, TKey1, TKey2>
    {
    }

    public interface IRepository<TEntity, TKey1, TKey2, TKey3>
    {
    }
}
