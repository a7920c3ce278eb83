namespace Example
{
    using System;
    using KNmIcinsBD;

    /// <summary>
    /// A client session: Example.exe HOST PORT USER PASSWORD PROVIDER
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            KNmIcins vServer = new KNmIcins();
            vServer.Set_Appserver(args[0], args[1]);
            object vDataOut;
            string vError;
            int vLogin = vServer.ProgramLogin(new object[] { args[2], args[3] }, out vDataOut, out vError);
            Console.WriteLine("ProgramLogin: " + vLogin);
            // 1 means the login was rejected and vError holds the reason; every later call would
            // fault, since the server refuses a session that has not logged in.
            if (vLogin == 1)
            {
                Console.WriteLine(vError);
                return;
            }
            Console.WriteLine("BuscarFechaServidor: " + vServer.BuscarFechaServidor());
            Console.WriteLine("AS_GetProviderNames: " + vServer.AS_GetProviderNames());
            int vRecsOut;
            // Both go by ref, so they must be assigned first, and the client may replace them.
            object vParams = "", vOwnerData = "";
            object vRecords = vServer.AS_GetRecords(args[4], -1, out vRecsOut, 0, "", ref vParams, ref vOwnerData);
            Console.WriteLine("AS_GetRecords: " + vRecords + " (RecsOut " + vRecsOut + ")");
            vServer.Dispose();
        }
    }
}
