/*
 * Transfer shape of a client user, mapped both ways to the entity.
 */
namespace MangerModel.ClientUserSection
{
    public class ClientUserViewModel
    {
        public string? Id { get; set; }
        public int ClientId { get; set; }
        public string? Name { get; set; }
        public string UserName { get; set; } = null!;
        public string Email { get; set; } = null!;
        /// <summary>
        /// The caller sends the password in plain text here. The entity keeps only PasswordHash,
        /// and no property of that name exists on this model.
        /// </summary>
        public string? Password { get; set; }
        public string? PhoneNumber { get; set; }
        public int? GenderId { get; set; }
        public string? Notes { get; set; }
        /// <summary>
        /// These are the branch, stock and locker id lists, each with a matching _Delete list. None
        /// of them shares a name with an entity property, so the plain map leaves them unset in
        /// both directions.
        /// </summary>
        public List<int>? ClientUserBranchesList { get; set; }
        public List<int>? ClientUserStocksList { get; set; }
        public List<int>? ClientUserLockersList { get; set; }
        public List<int>? ClientUserBranches_Delete { get; set; }
        public List<int>? ClientUserStocks_Delete { get; set; }
        public List<int>? ClientUserLockers_Delete { get; set; }
    }
}
