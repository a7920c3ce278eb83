namespace KNmIcinsBD.ServiceReference
{
    using System.CodeDom.Compiler;
    using System.ServiceModel;
    [GeneratedCode("System.ServiceModel", "4.0.0.0"), ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKNmIcinsWCF", SessionMode=SessionMode.Required)]
    public interface IKNmIcinsWCF
    {
        [OperationContract(Action="http://kactus/IKNmIcinsWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKNmIcinsWCF/AS_ApplyUpdatesResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        [OperationContract(Action = "http://kactus/IKNmIcinsWCF/AS_GetRecords", ReplyAction = "http://kactus/IKNmIcinsWCF/AS_GetRecordsResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        [OperationContract(Action = "http://kactus/IKNmIcinsWCF/AS_DataRequest", ReplyAction = "http://kactus/IKNmIcinsWCF/AS_DataRequestResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        [OperationContract(Action = "http://kactus/IKNmIcinsWCF/AS_GetProviderNames", ReplyAction = "http://kactus/IKNmIcinsWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        [OperationContract(Action = "http://kactus/IKNmIcinsWCF/AS_GetParams", ReplyAction = "http://kactus/IKNmIcinsWCF/AS_GetParamsResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        [OperationContract(Action = "http://kactus/IKNmIcinsWCF/AS_RowRequest", ReplyAction = "http://kactus/IKNmIcinsWCF/AS_RowRequestResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        [OperationContract(Action = "http://kactus/IKNmIcinsWCF/AS_Execute", ReplyAction = "http://kactus/IKNmIcinsWCF/AS_ExecuteResponse")]
        [ServiceKnownType(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        [OperationContract(Action = "http://kactus/IKNmIcinsWCF/ProgramLogin", ReplyAction = "http://kactus/IKNmIcinsWCF/ProgramLoginResponse")]
        [ServiceKnownType(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);

        [OperationContract(Action = "http://kactus/IKNmIcinsWCF/Generic", ReplyAction = "http://kactus/IKNmIcinsWCF/GenericResponse")]
        [ServiceKnownType(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        [OperationContract(Action = "http://kactus/IKNmIcinsWCF/BuscarFechaServidor", ReplyAction = "http://kactus/IKNmIcinsWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        [OperationContract(Action = "http://kactus/IKNmIcinsWCF/ActualizarSalidas", ReplyAction = "http://kactus/IKNmIcinsWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        [OperationContract(Action = "http://kactus/IKNmIcinsWCF/BuscarPathProgramaArreglo", ReplyAction = "http://kactus/IKNmIcinsWCF/BuscarPathProgramaArregloResponse")]
        [ServiceKnownType(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        [OperationContract(Action = "http://kactus/IKNmIcinsWCF/GenerarRMT", ReplyAction = "http://kactus/IKNmIcinsWCF/GenerarRMTResponse")]
        [ServiceKnownType(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        [OperationContract(Action = "http://kactus/IKNmIcinsWCF/AsignaEmpresa", ReplyAction = "http://kactus/IKNmIcinsWCF/AsignaEmpresaResponse")]
        [ServiceKnownType(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        [OperationContract(Action = "http://kactus/IKNmIcinsWCF/EjecutarSQL", ReplyAction = "http://kactus/IKNmIcinsWCF/EjecutarSQLResponse")]
        [ServiceKnownType(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
    }
}
