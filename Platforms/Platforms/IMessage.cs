namespace Platforms
{
    /// <summary>
    /// A request that a connector sends to its server (IConnect.Send, INetworkAdapter.Send).
    /// </summary>
    public interface IMessage
    {
    }
}
