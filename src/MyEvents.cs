/*
 * Declares callback signatures for connecting, disconnecting and receiving byte data.
 */
namespace RemoteAdmin
{
    public delegate void OnConnectDelegate();
    public delegate void OnDisconnectDelegate();
    public delegate void RecieveDataDelegate(byte[] aByteBuffer, int aLength);
}
