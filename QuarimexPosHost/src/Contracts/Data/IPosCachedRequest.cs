namespace Quarimex.Pos.Contracts.Data
{
    /// <summary>A read request whose answer may be served from the shared cache under its key.</summary>
    public interface IPosCachedRequest
    {
        string GetCacheKey();
    }
}
