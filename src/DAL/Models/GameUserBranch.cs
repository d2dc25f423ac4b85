namespace Sellerix.Storage.DAL.Models
{
    /// <summary>
    /// Ветка пользователя игры (устаревшая таблица GameUserBranchOld).
    /// </summary>
    public class GameUserBranch
    {
        public long UserId { get; set; }
        public int BranchId { get; set; }
        public int Created { get; set; }
    }
}
