// Stand-in for the application server, which can't be had here. It does not rebuild the server's
// business: each answer is computed from what the call received.
namespace AppServer
{
    using System;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;
    using KNmIcinsBD.ServiceReference;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServer : IKNmIcinsWCF
    {
        private static string[] g_providers;
        private string g_user;
        private string g_company;

        /// <summary>
        /// Opens the service at net.tcp://127.0.0.1:{port}/IKNmIcinsWCF with these provider names.
        /// </summary>
        public static ServiceHost Open(int port, params string[] providers)
        {
            g_providers = providers;
            ServiceHost host = new ServiceHost(typeof(AppServer));
            host.AddServiceEndpoint(typeof(IKNmIcinsWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://127.0.0.1:" + port + "/IKNmIcinsWCF");
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            Open(int.Parse(args[0]), args.Skip(1).ToArray());
            Console.WriteLine("AppServer listening on net.tcp://127.0.0.1:" + args[0] + "/IKNmIcinsWCF");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// The session's user, with its company once set; a session that has not logged in faults.
        /// </summary>
        private string Session()
        {
            if (g_user == null) throw new FaultException("Not logged in: call ProgramLogin first");
            return g_company == null ? g_user : g_user + "@" + g_company;
        }

        private string Provider(string ProviderName)
        {
            string vText = Session();
            if (!g_providers.Contains(ProviderName)) throw new FaultException("Unknown provider: " + ProviderName);
            return vText + "|" + ProviderName;
        }

        /// <summary>
        /// Joins with '|' the text and what the call received, an array's items joined with ','.
        /// </summary>
        private static string Join(string pText, params object[] pReceived)
        {
            foreach (object vItem in pReceived)
                pText += "|" + (vItem is object[] ? string.Join(",", (object[]) vItem) : Convert.ToString(vItem));
            return pText;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            OwnerData = Join(Provider(ProviderName), Delta, MaxErrors, OwnerData);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            RecsOut = Params.Length;
            return Join(Provider(ProviderName), Count, Options, CommandText, Params, OwnerData);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            return Join(Provider(ProviderName), (object) Data);
        }

        public object AS_GetProviderNames()
        {
            Session();
            return string.Join(",", g_providers);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            return Join(Provider(ProviderName), OwnerData);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            return Join(Provider(ProviderName), Row, RequestType, OwnerData);
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            OwnerData = Join(Provider(ProviderName), CommandText, Params, OwnerData);
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string vUser = pDataIN == null || pDataIN.Length == 0 ? "" : Convert.ToString(pDataIN[0]);
            if (vUser == "")
            {
                pDataOUT = new object[0];
                pStError = "The user is not valid";
                return 1;
            }
            g_user = vUser;
            pDataOUT = new object[] { vUser };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = new object[] { Join(Session(), (object) pDataIN) };
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Session();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Console.WriteLine(Join(Session(), pStCodProg));
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = new object[] { Join(Session(), pArrPrograma, pStParams, pStTipUsua, pStCodUsua) };
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Session();
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Session();
            g_company = Convert.ToString(pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = new object[] { Join(Session(), (object) pDataIN) };
            pStError = "";
            return pDataIN.Length;
        }
    }
}
