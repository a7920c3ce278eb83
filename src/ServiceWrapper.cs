namespace KactusDiscovery
{
    using System.ServiceModel;

    /// <summary>
    /// Opens the channel to the application server at the given host and TCP port.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string host, string port)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://" + host + ":" + port + "/IKNmIcinsWCF"));
            Channel = factory.CreateChannel();
        }
    }
}
