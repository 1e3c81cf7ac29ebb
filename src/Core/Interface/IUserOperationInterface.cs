namespace Core.Interface
{
    /// <summary>
    /// Who created and last changed a row, and when.
    /// </summary>
    public interface IUserOperationInterface
    {
        string CreatedId { get; set; }
        DateTime CreatedDate { get; set; }
        string? ModifiedId { get; set; }
        DateTime? ModifiedDate { get; set; }
    }
}
