namespace Core.Model
{
    /// <summary>
    /// One page of a search; Total counts every match before paging.
    /// </summary>
    public class SearchResponseViewModel
    {
        public int Total { get; set; }
        public object Data { get; set; } = null!;
    }
}
