/*
 * Extends the generic business contract with client-scoped calls: deactivation with the acting
 * manager's id, a simple listing per client, and lookup by client id.
 */
namespace MangerService.ClientSection
{
    public interface IBaseBusinessClientService<T1, T2> : IBaseBusinessService<T1, T2>
    {
        Task<bool> Deactivate(int id, string managerId);
        Task<object> GetAllSimple(int clientId);
        Task<object> GetByClientId(int id);
    }
}
