namespace Sellerix.Storage.DAL.Repository.Base
{
    /// <summary>
    /// Общий интерфейс репозиториев Sellerix Storage.
    /// </summary>
    public interface IStorageRepository
    {
    }
}
