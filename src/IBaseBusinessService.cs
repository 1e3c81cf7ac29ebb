/*
 * Generic create, read, update and delete contract where T2 is the view model passed in and
 * returned, and ids are ints.
 */
using Core.Interface;

namespace MangerService
{
    public interface IBaseBusinessService<T1, T2>
    {
        Task<List<T2>> GetAll();
        Task<T2> GetById(int id, string mangerId);

        Task<T2> Insert(T2 model, string mangerId);

        Task<T2> Edit(T2 model, string mangerId);

        Task<bool> Delete(int id, string mangerId);
        /// <summary>
        /// The only synchronous member; it is generic over any class implementing IClientInterface
        /// and takes a client id.
        /// </summary>
        int NextCode<T>(int clientId) where T : class, IClientInterface;
    }
}
