// Connector.cs imports this namespace; nothing in it is used, so it holds no proxy.
namespace SharePointConnector.WSLite
{
}
