namespace MangerService
{
    /// <summary>
    /// Marks a service built on BaseService.
    /// </summary>
    public interface IBaseService
    {
    }
}
