namespace Core.Interface
{
    /// <summary>
    /// A row that is deactivated instead of removed.
    /// </summary>
    public interface IIsDeleteInterface
    {
        bool IsDeleted { get; set; }
        DateTime? DeletedDate { get; set; }
    }
}
