namespace KNmIcinsBD {
    using System;
    using System.Runtime.InteropServices;
    using KactusDiscovery;
    using KNmIcinsBD.ServiceReference;


    /// <summary>
    /// COM entry point that forwards each call to the remote service channel held in com.
    /// Set_Appserver must run before any other member, because com stays null until then.
    /// </summary>
    [Guid("99796DA8-4010-453E-BC53-0F909CE7CBBB")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KNmIcinsBD.KNmIcins")]
    public class KNmIcins : IKNmIcins, Midas.IAppServer, IDisposable
    {

        /// <summary>
        /// On a communication failure this reconnects, logs in again and retries once. A second
        /// failure in the retry is not caught here and goes to the COM caller unwrapped. On a
        /// timeout the server may already have applied the delta, so it reconnects and logs in
        /// again but does not send it again.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object vData = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result from the service reaches the COM caller as DBNull.Value. This is
                // the only provider call that maps null this way.
                return vData == null ? DBNull.Value : vData;
            }
            catch (System.ServiceModel.FaultException wException)
            {
                // The service's fault text is passed through unchanged, with no type prefix.
                throw new COMException(wException.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Reconnects and logs in again with the last login data before the single retry.
                InicializaServer();
                object vData = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return vData == null ? DBNull.Value : vData;
            }
            catch (System.TimeoutException wExceptionT)
            {
                InicializaServer();
                throw new COMException(wExceptionT.GetType().FullName + InactivityMessage);
            }
            catch (Exception wException)
            {
                throw new COMException(wException.GetType().FullName + wException.Message);
            }
        }


        /// <summary>
        /// Turns COM inputs into the object[] the contract expects. After the call, Params is
        /// always given back to the caller as an empty string.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null CommandText is sent as an empty string.
            if (CommandText == null) CommandText = "";
            // DBNull is replaced first, so the next line wraps it as a one-element array {""}.
            if (Params is DBNull) Params = "";
            // Anything that is not already an object[] is wrapped, so a scalar 5 is sent as {5}.
            object[] Data = Params is object[] ? (object[]) Params : new object[1] {Params};
            try
            {
                object vData = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Data, ref OwnerData);
                // Parameter values the server sends back in Data are not copied to the caller.
                Params = "";
                return vData;
            }
            catch (System.ServiceModel.FaultException wException)
            {
                throw new COMException(wException.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                object vData = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Data, ref OwnerData);
                Params = "";
                return vData;
            }
            catch (System.TimeoutException)
            {
                InicializaServer();
                object vData = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Data, ref OwnerData);
                Params = "";
                return vData;
            }
            catch (Exception wException)
            {
                throw new COMException(wException.GetType().FullName + wException.Message);
            }
        }

        /// <summary>
        /// A non-DBNull Data that is not an object[] throws InvalidCastException before the try
        /// block, so the catch handlers never see it.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            // DBNull becomes the one-element array {""}.
            object[] vData = !(Data is DBNull) ? (object[]) Data : new object[1] {""};
            try
            {
                return com.AS_DataRequest(ProviderName, vData);
            }
            catch (System.ServiceModel.FaultException wException)
            {
                throw new COMException(wException.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, vData);
            }
            catch (System.TimeoutException wExceptionT)
            {
                // A timeout is not retried here. The caller gets the exception type name followed
                // by the inactivity message.
                throw new COMException(wExceptionT.GetType().FullName + InactivityMessage);
            }
            catch (Exception wException)
            {
                throw new COMException(wException.GetType().FullName + wException.Message);
            }
        }
        /// <summary>
        /// A communication failure is retried once after reconnecting. A timeout is reported with
        /// the inactivity message.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException wException)
            {
                throw new COMException(wException.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException wExceptionT)
            {
                throw new COMException(wExceptionT.GetType().FullName + InactivityMessage);
            }
            catch (Exception wException)
            {
                throw new COMException(wException.GetType().FullName + wException.Message);
            }
        }
        /// <summary>
        /// Retry and error rules are the same as AS_GetProviderNames.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException wException)
            {
                throw new COMException(wException.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException wExceptionT)
            {
                throw new COMException(wExceptionT.GetType().FullName + InactivityMessage);
            }
            catch (Exception wException)
            {
                throw new COMException(wException.GetType().FullName + wException.Message);
            }
        }
        /// <summary>
        /// Retry and error rules are the same as AS_GetProviderNames.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException wException)
            {
                throw new COMException(wException.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException wExceptionT)
            {
                throw new COMException(wExceptionT.GetType().FullName + InactivityMessage);
            }
            catch (Exception wException)
            {
                throw new COMException(wException.GetType().FullName + wException.Message);
            }
        }

        /// <summary>
        /// Nothing is retried here: every failure, including a dropped connection, becomes a
        /// COMException.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException wException)
            {
                throw new COMException(wException.Message);
            }
            catch (System.ServiceModel.CommunicationException wExceptionC)
            {
                throw new COMException(wExceptionC.Message);
            }
            catch (System.TimeoutException wExceptionT)
            {
                throw new COMException(wExceptionT.GetType().FullName + InactivityMessage);
            }
            catch (Exception wException)
            {
                throw new COMException(wException.GetType().FullName + wException.Message);
            }
        }
        #region Parametros inicialización interface

        /// <summary>
        /// Built by Set_Appserver and rebuilt by InicializaServer. It is null until Set_Appserver
        /// is first called.
        /// </summary>
        private IKNmIcinsWCF com;
        /// <summary>
        /// The last login payload, kept so InicializaServer can log in again without the caller.
        /// </summary>
        private object g_data_in;
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// The Set_Appserver host and port, kept so the channel can be rebuilt after a failure.
        /// </summary>
        private string g_host;
        private string g_port;
        /// <summary>
        /// User-facing text appended to errors on timeouts and dropped connections.
        /// </summary>
        private string InactivityMessage = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";



        #endregion

        public KNmIcins()
        {
        }

        /// <summary>
        /// Rebuilds the channel, then logs in again. The order matters: the contract requires a
        /// session, so a new channel has no login until ProgramLogin runs on it.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_host, g_port);
            // Only a return of 1 raises an error. A relogin that itself hits a communication
            // failure or timeout returns 0, so the caller goes on to its retry.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }


        public void Set_Appserver(string host, string port)
        {
            g_host = host;
            g_port = port;
            // Each call creates a new wrapper and channel. The previous channel is aborted first.
            if (com != null) ((System.ServiceModel.IClientChannel)(com)).Abort();
            com = new ServiceWrapper<IKNmIcinsWCF>(host, port).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Stores the payload before calling, so InicializaServer can replay it later. p_data_in
        /// must be an object[], or the cast throws and the failure is reported as a COMException.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Saved even if the login call that follows fails.
                g_data_in = p_data_in;
                object[] vData = (object[]) p_data_in;
                object[] vDataOut;
                int vReturn = com.ProgramLogin(vData, out vDataOut, out p_txtError);
                p_data_out = vDataOut;
                return vReturn;
            }
            catch (System.ServiceModel.FaultException wException)
            {
                throw new COMException(wException.Message);
            }
            catch (System.ServiceModel.CommunicationException wExceptionC)
            {
                // Network failures do not throw here. They return 0 with the exception text in
                // p_txtError and 0 in p_data_out.
                p_data_out = 0;
                p_txtError = wExceptionC.Message;
                return 0;
            }
            catch (System.TimeoutException wExceptionT)
            {
                p_data_out = 0;
                p_txtError = wExceptionT.Message;
                return 0;
            }
            catch (Exception wException)
            {
                throw new COMException(wException.Message);
            }
        }


        //IKNmIcins

        public int Generic(object pDataIN, out object pDataOUT)
        {
            // DBNull becomes {""}. Any other value must be an object[], or the cast throws outside
            // the try block.
            object[] vData = pDataIN is DBNull ? new object[1] { "" } : (object[])pDataIN;
            try
            {
                object[] vDataOUT;
                int vReturn = this.com.Generic(vData, out vDataOUT);
                pDataOUT = vDataOUT;
                return vReturn;
            }
            catch (System.ServiceModel.FaultException wException)
            {
                throw new COMException(wException.Message);
            }
            catch (System.ServiceModel.CommunicationException wExceptionC)
            {
                // Generic and the calls after it do not reconnect. A dropped session is reported
                // with the inactivity message instead.
                throw new COMException(wExceptionC.GetType().FullName + InactivityMessage);
            }
            catch (System.TimeoutException wExceptionT)
            {
                throw new COMException(wExceptionT.GetType().FullName + InactivityMessage);
            }
            catch (Exception wException)
            {
                throw new COMException(wException.GetType().FullName + wException.Message);
            }
        }

        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException wException)
            {
                throw new COMException(wException.Message);
            }
            catch (System.ServiceModel.CommunicationException wExceptionC)
            {
                throw new COMException(wExceptionC.GetType().FullName + "  " + InactivityMessage);
            }
            catch (System.TimeoutException wExceptionT)
            {
                throw new COMException(wExceptionT.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception wException)
            {
                throw new COMException(wException.GetType().FullName + "  " + wException.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException wException)
            {
                throw new COMException(wException.Message);
            }
            catch (System.ServiceModel.CommunicationException wExceptionC)
            {
                throw new COMException(wExceptionC.GetType().FullName + "  " + InactivityMessage);
            }
            catch (System.TimeoutException wExceptionT)
            {
                throw new COMException(wExceptionT.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception wException)
            {
                throw new COMException(wException.GetType().FullName + "  " + wException.Message);
            }
        }

        /// <summary>
        /// The program array must be an object[]. A failed cast is reported as a COMException with
        /// the type name.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] vArrPrograma = (object[])pArrPrograma;
                object[] vDataOUT;
                com.BuscarPathProgramaArreglo(vArrPrograma, pStParams, pStTipUsua, pStCodUsua, out vDataOUT);
                pDataOUT = vDataOUT;
            }
            catch (System.ServiceModel.FaultException wException)
            {
                throw new COMException(wException.Message);
            }
            catch (System.ServiceModel.CommunicationException wExceptionC)
            {
                throw new COMException(wExceptionC.GetType().FullName + "  " + InactivityMessage);
            }
            catch (System.TimeoutException wExceptionT)
            {
                throw new COMException(wExceptionT.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception wException)
            {
                throw new COMException(wException.GetType().FullName + "  " + wException.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] vDataIN = (object[])pDataIN;
                return com.GenerarRMT(vDataIN);
            }
            catch (System.ServiceModel.FaultException wException)
            {
                throw new COMException(wException.Message);
            }
            catch (System.ServiceModel.CommunicationException wExceptionC)
            {
                throw new COMException(wExceptionC.GetType().FullName + "  " + InactivityMessage);
            }
            catch (System.TimeoutException wExceptionT)
            {
                throw new COMException(wExceptionT.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception wException)
            {
                throw new COMException(wException.GetType().FullName + "  " + wException.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] vDataIN = (object[])pDataIN;
                com.AsignaEmpresa(vDataIN);
            }
            catch (System.ServiceModel.FaultException wException)
            {
                throw new COMException(wException.Message);
            }
            catch (System.ServiceModel.CommunicationException wExceptionC)
            {
                throw new COMException(wExceptionC.GetType().FullName + "  " + InactivityMessage);
            }
            catch (System.TimeoutException wExceptionT)
            {
                throw new COMException(wExceptionT.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception wException)
            {
                throw new COMException(wException.GetType().FullName + "  " + wException.Message);
            }
        }

        /// <summary>
        /// Like the provider calls, this reconnects, logs in again and retries once on a
        /// communication failure. On a timeout the server may already have run the SQL, so it
        /// reconnects and logs in again but does not run it again.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] vDataIN = (object[])pDataIN;
                object[] vDataOUT;
                int vReturn = com.EjecutarSQL(vDataIN, out vDataOUT, out pStError);
                pDataOUT = vDataOUT;
                return vReturn;
            }
            catch (System.ServiceModel.FaultException wException)
            {
                throw new COMException(wException.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                // The cast is repeated because the copy made inside the try block is out of scope
                // in this handler.
                object[] vDataIN = (object[])pDataIN;
                object[] vDataOUT;
                int vReturn = com.EjecutarSQL(vDataIN, out vDataOUT, out pStError);
                pDataOUT = vDataOUT;
                return vReturn;
            }
            catch (System.TimeoutException wExceptionT)
            {
                InicializaServer();
                throw new COMException(wExceptionT.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception wException)
            {
                throw new COMException(wException.GetType().FullName + "  " + wException.Message);
            }
        }

        /// <summary>
        /// Cierra o aborta el canal de comunicación con el servicio
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                // A faulted channel cannot be closed, so it is aborted; otherwise it is closed
                // normally.
                if (((System.ServiceModel.IClientChannel)(com)).State == System.ServiceModel.CommunicationState.Faulted)
                {
                    ((System.ServiceModel.IClientChannel)(com)).Abort();
                }
                else
                {
                    ((System.ServiceModel.IClientChannel)(com)).Close();
                }
            }

        }


    }
}
