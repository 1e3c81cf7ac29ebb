namespace Core.Interface
{
    /// <summary>
    /// A row owned by one client, numbered by Code within that client.
    /// </summary>
    public interface IClientInterface
    {
        int ClientId { get; set; }
        int Code { get; set; }
    }
}
