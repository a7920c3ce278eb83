namespace KNmIcinsBD
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Dispatch interface for COM clients. Call Set_Appserver first, then ProgramLogin, before any
    /// other member.
    /// </summary>
    [Guid("0B72AB93-4061-4608-9143-D1C4BF8FF220")]
    [ComVisible(true)]
    public interface IKNmIcins
    {
        void Set_Appserver(string host, string port);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams , string pStTipUsua , string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        /// <summary>
        /// Array parameters are typed as object so COM clients can pass variant arrays.
        /// </summary>
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

    }
}
