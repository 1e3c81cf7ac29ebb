/*
 * Read-only lookup contract whose single member lists every item as view models.
 */
namespace MangerService
{
    public interface IBaseSystemLookupService<T1, T2>
    {
        Task<List<T2>> GetAll();
    }
}
