namespace Core.Enum.Table
{
    /// <summary>
    /// The client record parts that permissions are set for.
    /// </summary>
    public enum PartTypeEnum
    {
        ClientBank = 1,
        ClientBranch,
        ClientStock,
        ClientLocker,
        ClientFloor,
        ClientHall,
        ClientTable
    }
}
