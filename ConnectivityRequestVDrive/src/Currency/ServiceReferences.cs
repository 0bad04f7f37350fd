namespace Connectivity.Request.VDrive.Currency {
    
    
    public enum ExcutionAccess {
        
        Private,
        
        Public,
    }
}

namespace Connectivity.Request.VDrive.Interface {
    
    
    public interface ICIPDataProvider {
        
        string ExtraCIPInfo { get; }
    }
    
    public interface IVDriveIPAddress {
        
        /// <summary>
        /// IP address do not have latter Unit
        /// </summary>
        string HostName { get; }
        
        /// <summary>
        /// Network Port address
        /// </summary>
        string Port { get; }
    }
}

namespace Connectivity.Request.VDrive.ServiceInterface {
    
    
    /// <summary>
    /// The Function Button Type
    /// </summary>
    public enum ButtonType {
        
        OK,
        
        OKCancel,
        
        YesNo,
        
        YesNoCancel,

        SaveCancel,

    }
    
    /// <summary>
    /// An Interface of Message Displayer
    /// </summary>
    public interface IMessageDisplay {
        
        System.Windows.MessageBoxResult ShowMessage(System.Windows.DependencyObject parent, string text, string title, MessageType messageType, ButtonType buttonType);
    }
    
    /// <summary>
    /// Indicate the Message Type
    /// </summary>
    public enum MessageType {
        
        /// <summary>
        /// Show it is an error
        /// </summary>
        Error,
        
        /// <summary>
        /// Just tell information
        /// </summary>
        Infomation,
        
        /// <summary>
        /// Show Warning
        /// </summary>
        Warning,
    }
}

namespace Connectivity.Request.VDrive.elraRoService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://Autodesk/DataManagement/ContentExplorer/2012/", ConfigurationName="elraRoService.IIndexingService")]
    public interface IIndexingService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetVDriveAcc" +
            "ess", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetVDriveAc" +
            "cessResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetVDriveAccess" +
            "ServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        ServiceAccess GetVDriveAccess();

        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Ping" +
            "ServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Ping", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Ping" +
            "Response")]
        bool Ping();

        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Manag" +
            "eServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Manage", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Manag" +
            "eResponse")]
        void Manage(string path, string description, string mappeddrive);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/UnMana" +
            "ge", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/UnManageRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/UnManageS" +
            "erviceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        void UnManage(Connectivity.Request.VDrive.elraRoService.ManagedLocation location);

        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Update", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Update" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Update" +
            "ServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        void Update(string path, Connectivity.Request.VDrive.elraRoService.ManagedLocation edited);

        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetMa" +
            "nagedLocationsServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetMan" +
            "agedLocations", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetMan" +
            "agedLocationsResponse")]
        Connectivity.Request.VDrive.elraRoService.ManagedLocation[] GetManagedLocations();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Search", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Search" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Search" +
            "ServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        Connectivity.Request.VDrive.elraRoService.SearchResults Search(Connectivity.Request.VDrive.elraRoService.Query query);

        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Backgrou" +
            "ndSearch", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Backgrou" +
            "ndSearchResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Backgrou" +
            "ndSearchServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        Connectivity.Request.VDrive.elraRoService.SearchResults BackgroundSearch(Connectivity.Request.VDrive.elraRoService.Query query);

        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetRo" +
            "otFoldersServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetRoo" +
            "tFolders", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetRoo" +
            "tFoldersResponse")]
        Connectivity.Request.VDrive.elraRoService.Folder[] GetRootFolders();

        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetCh" +
            "ildFolders", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetCh" +
            "ildFoldersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetCh" +
            "ildFoldersServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        Connectivity.Request.VDrive.elraRoService.Folder[] GetChildFolders(Connectivity.Request.VDrive.elraRoService.Folder parent);

        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/IsMana" +
            "gedFolderServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/IsManag" +
            "edFolder", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/IsManag" +
            "edFolderResponse")]
        System.Guid IsManagedFolder(string path);

        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/IsManag" +
            "edFile", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/IsManag" +
            "edFileResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/IsManag" +
            "edFileServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        System.Guid IsManagedFile(string fullPath);

        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetIm" +
            "ageByUri", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetIm" +
            "ageByUriResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetIm" +
            "ageByUriServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        System.IO.Stream GetImageByUri(string path);

        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetSn" +
            "apshots", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetSn" +
            "apshotsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetSn" +
            "apshotsServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        Connectivity.Request.VDrive.elraRoService.Snapshot[] GetSnapshots(System.Guid resourceId);

        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/StoreSn" +
            "apshot", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/StoreSn" +
            "apshotResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/StoreSn" +
            "apshotServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        Connectivity.Request.VDrive.elraRoService.Snapshot StoreSnapshot(System.Guid resourceId, string Description, System.Drawing.Bitmap thumbnail);

        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Delete" +
            "Snapshot", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Delete" +
            "SnapshotResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Delete" +
            "SnapshotServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        void DeleteSnapshot(Connectivity.Request.VDrive.elraRoService.Snapshot snapshot);

        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetUs" +
            "erData", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetUs" +
            "erDataResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetUs" +
            "erDataServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        string GetUserData(string userName, string key);

        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/SetUs" +
            "erDataServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/SetUs" +
            "erData", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/SetUs" +
            "erDataResponse")]
        void SetUserData(string userName, string key, string userData);

        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Delete" +
            "UserDataServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Delete" +
            "UserData", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/Delete" +
            "UserDataResponse")]
        void DeleteUserData(string userName, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetSu" +
            "pportedEntityClasses", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetSu" +
            "pportedEntityClassesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetSu" +
            "pportedEntityClassesServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        Connectivity.Request.VDrive.elraRoService.EntityClass[] GetSupportedEntityClasses();

        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetQu" +
            "euedObjectJobCount", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetQu" +
            "euedObjectJobCountResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetQu" +
            "euedObjectJobCountServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        int GetQueuedObjectJobCount();

        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetSt" +
            "atisticsServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetSta" +
            "tistics", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetSta" +
            "tisticsResponse")]
        Connectivity.Request.VDrive.elraRoService.Statistic[] GetStatistics();

        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetSt" +
            "atisticsByFolderLocalPathServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetSt" +
            "atisticsByFolderLocalPath", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetSt" +
            "atisticsByFolderLocalPathResponse")]
        Connectivity.Request.VDrive.elraRoService.Statistics GetStatisticsByFolderLocalPath(string localFolderPath);

        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetSt" +
            "atisticsByFolderId", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetSt" +
            "atisticsByFolderIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetSt" +
            "atisticsByFolderIdServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        Connectivity.Request.VDrive.elraRoService.Statistics GetStatisticsByFolderId(System.Guid folderId);

        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetBa" +
            "sicSearchProperties", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetBa" +
            "sicSearchPropertiesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetBa" +
            "sicSearchPropertiesServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        string[] GetBasicSearchProperties();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetVD" +
            "riveConfiguration", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetVD" +
            "riveConfigurationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/GetVD" +
            "riveConfigurationServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        Connectivity.Request.VDrive.elraRoService.VDrive GetVDriveConfiguration();

        [System.ServiceModel.FaultContractAttribute(typeof(Connectivity.Request.VDrive.elraRoService.ServiceFault), Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/SetVD" +
            "riveDisplayNameServiceFaultFault", Name="ServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
        [System.ServiceModel.OperationContractAttribute(Action="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/SetVDr" +
            "iveDisplayName", ReplyAction="http://Autodesk/DataManagement/ContentExplorer/2012/IIndexingService/SetVDr" +
            "iveDisplayNameResponse")]
        void SetVDriveDisplayName(string name);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessState", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
    public enum ProcessState {
        
        [System.Runtime.Serialization.EnumMember()]
        Properties = 0,
        
        [System.Runtime.Serialization.EnumMember()]
        Crawl = 1,
        
        [System.Runtime.Serialization.EnumMember()]
        DeepObjects = 2,
        
        [System.Runtime.Serialization.EnumMember()]
        FullContent = 3,
        
        [System.Runtime.Serialization.EnumMember()]
        Delete = 4,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceAccess", Namespace="http://schemas.datacontract.org/2004/07/Connect.Services")]
    public enum ServiceAccess {
        
        [System.Runtime.Serialization.EnumMember()]
        Private = 0,
        
        [System.Runtime.Serialization.EnumMember()]
        Public = 1,
    }
}
