namespace KactusDiscovery
{
    using System.ServiceModel;

    /// <summary>
    /// Opens the channel to the application server: valueA is its host and valueB its TCP port.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/IKNmIcinsWCF"));
            Channel = factory.CreateChannel();
        }
    }
}
