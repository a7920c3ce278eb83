namespace KNmIcinsBD.Tests
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    using Xunit;

    /// <summary>
    /// Each test opens the stand-in application server on a free loopback port and drives KNmIcins
    /// as a client does: Set_Appserver, ProgramLogin, then the call.
    /// </summary>
    public class KNmIcinsTests : IDisposable
    {
        private const string Inactivity = "El tiempo de inactividad ha sido superado";
        private readonly int port;
        private ServiceHost host;
        private readonly KNmIcins client = new KNmIcins();

        public KNmIcinsTests()
        {
            // Port 0 lets the OS pick a free loopback port; the listener stops so the host can
            // bind it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            host = AppServer.AppServer.Open(port, "EMPLEADOS");
            client.Set_Appserver("127.0.0.1", port.ToString());
        }

        public void Dispose()
        {
            // Abort drops the host at once rather than waiting for open sessions to close.
            host.Abort();
        }

        private void Login()
        {
            object vOut;
            string vError;
            Assert.Equal(0, client.ProgramLogin(new object[] { "ana", "secreta" }, out vOut, out vError));
        }

        private void Restart()
        {
            // The new host holds no session, so the client's login and company are gone on the
            // server.
            host.Abort();
            host = AppServer.AppServer.Open(port, "EMPLEADOS");
        }

        [Fact]
        public void ProgramLogin_ReturnsUserOrErrorText()
        {
            object vOut;
            string vError;
            // A server fault reaches the caller as a COMException carrying the fault text.
            Assert.Contains("ProgramLogin first", Assert.Throws<COMException>(() => client.AS_GetProviderNames()).Message);
            Assert.Equal(1, client.ProgramLogin(new object[] { "", "x" }, out vOut, out vError));
            Assert.Contains("not valid", vError);
            Assert.Equal(0, client.ProgramLogin(new object[] { "ana", "secreta" }, out vOut, out vError));
            Assert.Equal(new object[] { "ana" }, (object[]) vOut);
            Assert.Throws<COMException>(() => client.ProgramLogin("ana", out vOut, out vError));
        }

        [Fact]
        public void AS_GetRecords_WrapsParamsAndClearsThem()
        {
            Login();
            int vRecs;
            object vParams = 5, vOwner = "o";
            // Params 5 travels as a one-item array, hence RecsOut 1, and comes back as "".
            Assert.Equal("ana|EMPLEADOS|-1|0|SELECT|5|o", client.AS_GetRecords("EMPLEADOS", -1, out vRecs, 0, "SELECT", ref vParams, ref vOwner));
            Assert.Equal(1, vRecs);
            Assert.Equal("", vParams);
            vParams = DBNull.Value;
            // A DBNull Params and a null CommandText each become an empty field, giving "|||".
            Assert.Equal("ana|EMPLEADOS|-1|0|||o", client.AS_GetRecords("EMPLEADOS", -1, out vRecs, 0, null, ref vParams, ref vOwner));
        }

        [Fact]
        public void AS_ApplyUpdates_MapsNullToDBNull()
        {
            Login();
            int vErrors;
            object vOwner = "o";
            // The server answers null, which the client turns into DBNull.Value.
            Assert.Equal(DBNull.Value, client.AS_ApplyUpdates("EMPLEADOS", "delta", 0, out vErrors, ref vOwner));
            Assert.Equal(0, vErrors);
            Assert.Equal("ana|EMPLEADOS|delta|0|o", vOwner);
            Restart();
            // ApplyUpdates is not retried after a dropped session, and OwnerData keeps its last
            // value.
            Assert.Contains(Inactivity, Assert.Throws<COMException>(() => client.AS_ApplyUpdates("EMPLEADOS", "delta", 0, out vErrors, ref vOwner)).Message);
            Assert.Equal("ana|EMPLEADOS|delta|0|o", vOwner);
        }

        [Fact]
        public void AS_DataRequest_SendsDBNullAsEmptyAndRejectsScalar()
        {
            Login();
            // DBNull goes as an empty array, so the joined data is empty.
            Assert.Equal("ana|EMPLEADOS|", client.AS_DataRequest("EMPLEADOS", DBNull.Value));
            Assert.Equal("ana|EMPLEADOS|a,b", client.AS_DataRequest("EMPLEADOS", new object[] { "a", "b" }));
            Assert.Throws<InvalidCastException>(() => client.AS_DataRequest("EMPLEADOS", "a"));
        }

        [Fact]
        public void ProviderCalls_AnswerAndFaultOnUnknownProvider()
        {
            Login();
            object vOwner = "o", vParams = "p";
            Assert.Equal("EMPLEADOS", client.AS_GetProviderNames());
            Assert.Equal("ana|EMPLEADOS|o", client.AS_GetParams("EMPLEADOS", ref vOwner));
            Assert.Equal("ana|EMPLEADOS|r|2|o", client.AS_RowRequest("EMPLEADOS", "r", 2, ref vOwner));
            client.AS_Execute("EMPLEADOS", "UPDATE", ref vParams, ref vOwner);
            Assert.Equal("ana|EMPLEADOS|UPDATE|p|o", vOwner);
            COMException vError = Assert.Throws<COMException>(() => client.AS_GetParams("NOMINA", ref vOwner));
            Assert.Contains("Unknown provider: NOMINA", vError.Message);
        }

        [Fact]
        public void IKNmIcinsCalls_ReachServerAndAnswer()
        {
            Login();
            object vOut;
            string vError;
            // DBNull reaches the server as a one-item array whose item prints empty, giving length
            // 1 and "ana|".
            Assert.Equal(1, client.Generic(DBNull.Value, out vOut));
            Assert.Equal(new object[] { "ana|" }, (object[]) vOut);
            Assert.True(Math.Abs((client.BuscarFechaServidor() - DateTime.Now).TotalMinutes) < 1);
            client.ActualizarSalidas("NM001");
            client.BuscarPathProgramaArreglo(new object[] { "NM001" }, "p", "t", "u", out vOut);
            Assert.Equal(new object[] { "ana|NM001|p|t|u" }, (object[]) vOut);
            Assert.Equal(2, client.GenerarRMT(new object[] { 1, 2 }));
            client.AsignaEmpresa(new object[] { "E1" });
            Assert.Equal(2, client.EjecutarSQL(new object[] { "SELECT", 3 }, out vOut, out vError));
            // The company from AsignaEmpresa shows as "ana@E1".
            Assert.Equal(new object[] { "ana@E1|SELECT,3" }, (object[]) vOut);
            Assert.Equal("", vError);
        }

        [Fact]
        public void DroppedSession_ReconnectsAndLogsInAgain()
        {
            Login();
            client.AsignaEmpresa(new object[] { "E1" });
            Restart();
            int vRecs;
            object vParams = 5, vOwner = "o", vOut;
            string vError;
            // GetRecords reconnects and logs in again, but the company is not reassigned, so the
            // text starts with "ana" alone.
            Assert.Equal("ana|EMPLEADOS|-1|0||5|o", client.AS_GetRecords("EMPLEADOS", -1, out vRecs, 0, "", ref vParams, ref vOwner));
            Restart();
            // Here the first call fails with the inactivity text and only the next one succeeds.
            Assert.Contains(Inactivity, Assert.Throws<COMException>(() => client.EjecutarSQL(new object[] { "SELECT" }, out vOut, out vError)).Message);
            Assert.Equal(1, client.EjecutarSQL(new object[] { "SELECT" }, out vOut, out vError));
            Assert.Equal(new object[] { "ana|SELECT" }, (object[]) vOut);
            Restart();
            Assert.Contains(Inactivity, Assert.Throws<COMException>(() => client.Generic(new object[] { 1 }, out vOut)).Message);
        }

        [Fact]
        public void CallAfterDispose_Throws()
        {
            Login();
            client.Dispose();
            Assert.Throws<COMException>(() => client.AS_GetProviderNames());
        }
    }
}
