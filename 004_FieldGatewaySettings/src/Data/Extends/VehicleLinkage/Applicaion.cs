using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FieldGatewaySettings.Data.Extends.VehicleLinkage
{
    /// <summary>
    /// VehicleLinkageTool2の設定ファイル（application.xml）データモデル
    /// </summary>
    public class Applicaion
    {
        /// <summary>
        /// MQTTクリーンセッション
        /// </summary>
        [Display(Name = "MQTTクリーンセッション")]
        public bool MQTTCleanSession { get; set; }
        /// <summary>
        /// MQTT リテイン
        /// </summary>
        [Display(Name = "MQTT リテイン")]
        public bool MQTTRetain { get; set; } = false;

        /// <summary>
        /// MQTT接続時のSecure
        /// </summary>
        [Display(Name = "MQTT接続時のSecure")]
        public bool MQTTSecure { get; set; } = false;

        /// <summary>
        /// MQTTWillFlag
        /// </summary>
        [Display(Name = "MQTTWillFlag")]
        public bool MQTTWillFlag { get; set; } = false;

        /// <summary>
        /// MQTTWillRetain
        /// </summary>
        [Display(Name = "MQTTWillRetain")]
        public bool MQTTWillRetain { get; set; } = false;

        /// <summary>
        /// MQTTSslProtocols
        /// </summary>
        [Display(Name = "MQTTSslProtocols")]
        public int MQTTSslProtocols { get; set; } = 0;

        /// <summary>
        /// Inspect退避フォルダ
        /// </summary>
        [Display(Name = "Inspect退避フォルダ")]
        public string InspectEvacuationFolderName { get; set; } = @"|InstallDirectory|\enviroment\Mqtt\Evacuation";

        /// <summary>
        /// FTP退避フォルダ
        /// </summary>
        [Display(Name = "FTP退避フォルダ")]
        public string FTPEvacuationFolderName { get; set; } = @"|InstallDirectory|\enviroment\Ftp\Evacuation";

        /// <summary>
        /// QUTE退避フォルダ
        /// </summary>
        [Display(Name = "QUTE退避フォルダ")]
        public string QuteEvacuationFolderName { get; set; } = @"|InstallDirectory|\enviroment\Qute\Evacuation";

        /// <summary>
        /// Inspect転送ファイルフォルダ
        /// </summary>
        [Display(Name = "Inspect転送ファイルフォルダ")]
        public string InspectTransferFolderName { get; set; } = @"|InstallDirectory|\enviroment\Mqtt\Transfer";

        /// <summary>
        /// FTP転送ファイルフォルダ
        /// </summary>
        [Display(Name = "FTP転送ファイルフォルダ")]
        public string FTPTransferFolderName { get; set; } = @"|InstallDirectory|\enviroment\Ftp\Transfer";

        /// <summary>
        /// QUTE転送ファイルフォルダ
        /// </summary>
        [Display(Name = "QUTE転送ファイルフォルダ")]
        public string QuteTransferFolderName { get; set; } = @"|InstallDirectory|\enviroment\Qute\Transfer";

        /// <summary>
        /// Inspectエラーファイル保管フォルダ
        /// </summary>
        [Display(Name = "Inspectエラーファイル保管フォルダ")]
        public string InspectErrorFolderName { get; set; } = @"|InstallDirectory|\enviroment\Mqtt\Error";

        /// <summary>
        /// FTPエラーファイル保管フォルダ
        /// </summary>
        [Display(Name = "FTPエラーファイル保管フォルダ")]
        public string FTPErrorFolderName { get; set; } = @"|InstallDirectory|\enviroment\Ftp\Error";

        /// <summary>
        /// QUTEエラーファイル保管フォルダ
        /// </summary>
        [Display(Name = "QUTEエラーファイル保管フォルダ")]
        public string QuteErrorFolderName { get; set; } = @"|InstallDirectory|\enviroment\Qute\Error";
        /// <summary>
        /// ファイル転送間隔
        /// </summary>
        [Display(Name = "ファイル転送間隔")]
        public int FileTransferInterval { get; set; } = 60000;

        /// <summary>
        /// ドライブ利用容量しきい値(%)
        /// </summary>
        [Display(Name = "ドライブ利用容量しきい値(%)")]
        public double DriveThreshold { get; set; } = 98;

        /// <summary>
        /// Inspect接続時のホスト名
        /// </summary>
        [Display(Name = "Inspect接続時のホスト名")]
        public string InspectBrokerHostName { get; set; } = "InspectBroker";

        /// <summary>
        /// QUTE接続時のブローカーホスト名
        /// </summary>
        [Display(Name = "QUTE接続時のブローカーホスト名")]
        public string QuteBrokerHostName { get; set; } = "QuteBroker";

        /// <summary>
        /// Inspect接続時のポート
        /// </summary>
        [Display(Name = "Inspect接続時のポート")]
        public int InspectBrokerPort { get; set; } = 1883;

        /// <summary>
        /// QUTE接続時のポート
        /// </summary>
        [Display(Name = "QUTE接続時のポート")]
        public int QuteBrokerPort { get; set; } = 1883;

        /// <summary>
        /// Inspect接続時のユーザ名
        /// </summary>
        [Display(Name = "Inspect接続時のユーザ名")]
        public string InspectBrokerUserName { get; set; } = string.Empty;

        /// <summary>
        /// QUTE接続時のユーザ名
        /// </summary>
        [Display(Name = "QUTE接続時のユーザ名")]
        public string QuteBrokerUserName { get; set; } = string.Empty;

        /// <summary>
        /// Inspect接続時のパスワード
        /// </summary>
        [Display(Name = "Inspect接続時のパスワード")]
        public string InspectBrokerPassword { get; set; } = string.Empty;

        /// <summary>
        /// QUTE接続時のパスワード
        /// </summary>
        [Display(Name = "QUTE接続時のパスワード")]
        public string QuteBrokerPassword { get; set; } = string.Empty;

        /// <summary>
        ///  MQTTキープアライブ
        /// </summary>
        [Display(Name = "MQTTキープアライブ")]
        public ushort MQTTKeepAlivePeriod { get; set; } = 60;

        /// <summary>
        ///  MQTT QOSレベル
        /// </summary>
        [Display(Name = "MQTT QOSレベル")]
        public int MQTTQosLevel { get; set; } = 2;

        /// <summary>
        /// Inspect接続時のtopic
        /// </summary>
        [Display(Name = "Inspect接続時のtopic")]
        public string InspectTopic { get; set; } = "tochigi/paint2/vinquality";

        /// <summary>
        /// MQTTWillMessage
        /// </summary>
        [Display(Name = "MQTTWillMessage")]
        public string MQTTWillMessage { get; set; } = string.Empty;

        /// <summary>
        /// MQTTWillQosLevel
        /// </summary>
        [Display(Name = "MQTTWillQosLevel")]
        public int MQTTWillQosLevel { get; set; } = 1;

        /// <summary>
        /// MQTTWillTopic
        /// </summary>
        [Display(Name = "MQTTWillTopic")]
        public string MQTTWillTopic { get; set; } = "tochigi/paint2/vinquality";

        /// <summary>
        /// MQTTCA証明書ファイルパス
        /// </summary>
        [Display(Name = "MQTTCA証明書ファイルパス")]
        public string MQTTX509CACertFile { get; set; } = string.Empty;

        /// <summary>
        /// MQTTクライアント証明書ファイルパス(フルパス)
        /// </summary>
        [Display(Name = "MQTTクライアント証明書ファイルパス(フルパス)")]
        public string MQTTXClient509CertFile { get; set; } = string.Empty;

        /// <summary>
        /// MQTTCA証明書ファイルパスワード
        /// </summary>
        [Display(Name = "MQTTCA証明書ファイルパスワード")]
        public string MQTTX509CACertFilePassword { get; set; } = string.Empty;

        /// <summary>
        /// MQTTクライアント証明書ファイルパスワード
        /// </summary>
        [Display(Name = "MQTTクライアント証明書ファイルパスワード")]
        public string MQTTXClient509CertFilePassword { get; set; } = string.Empty;

        /// <summary>
        /// FTP接続時のホスト名
        /// </summary>
        [Display(Name = "FTP接続時のホスト名")]
        public string FTPHostName { get; set; } = "Cm4dServer";

        /// <summary>
        /// FTP接続時のフォルダ
        /// </summary>
        [Display(Name = "FTP接続時のフォルダ")]
        public string FTPUploadFolderName { get; set; } = "VehicleLinkageTool/enviroment";

        /// <summary>
        /// FTP接続時のポート
        /// </summary>
        [Display(Name = "FTP接続時のポート")]
        public int FTPPort { get; set; } = 21;

        /// <summary>
        /// FTP接続時のユーザ名
        /// </summary>
        [Display(Name = "FTP接続時のユーザ名")]
        public string FTPUserName { get; set; } = "TESTUSER";

        /// <summary>
        /// FTP接続時のパスワード
        /// </summary>
        [Display(Name = "FTP接続時のパスワード")]
        public string FTPPassword { get; set; } = "TEST";


        /// <summary>
        /// 対応表CSVファイルの保管フォルダ
        /// </summary>
        [Display(Name = "対応表CSVファイルの保管フォルダ")]
        public string MappingCsvFolderName { get; set; } = @"|InstallDirectory|";

        /// <summary>
        /// 対応表CSVファイルの文字コード
        /// </summary>
        [Display(Name = "対応表CSVファイルの文字コード", GroupName = "Hidden")]
        public string MappingCsvFileEncoding { get; set; } = "shift_jis";

        /// <summary>
        /// 対応表CSVファイルの先頭行（データ開始行）
        /// </summary>
        [Display(Name = "対応表CSVファイルの先頭行（データ開始行）", GroupName = "Hidden")]
        public int MappingCsvTopRow { get; set; } = 2;

        /// <summary>
        /// ステージを特定するためのキーワード
        /// </summary>
        [Display(Name = "ステージを特定するためのキーワード", GroupName = "Hidden")]
        public string StageKeyword { get; set; } = "Stage";

        /// <summary>
        /// ステージ番号の桁数
        /// </summary>
        [Display(Name = "ステージ番号の桁数", GroupName = "Hidden")]
        public int StageNoDigit { get; set; } = 4;

        /// <summary>
        /// パターン④用のステージ番号
        /// </summary>
        [Display(Name = "パターン④用のステージ番号", GroupName = "Hidden")]
        public int StageNoForPattern4 { get; set; } = 1101;

        /// <summary>
        /// 車両情報 VINノード名
        /// </summary>
        [Display(Name = "車両情報 VINノード名", GroupName = "Hidden")]
        public string VehicleIdentificationNumber { get; set; } = "VehicleIdentificationNumber";

        /// <summary>
        /// 車両情報 ControlKeyノード名
        /// </summary>
        [Display(Name = "車両情報 ControlKeyノード名", GroupName = "Hidden")]
        public string ControlKey { get; set; } = "ControlKey";

        /// <summary>
        /// 車両情報 車種ノード名
        /// </summary>
        [Display(Name = "車両情報 車種ノード名", GroupName = "Hidden")]
        public string VehicleType { get; set; } = "VehicleType";

        /// <summary>
        /// 車両情報 塗色ノード名
        /// </summary>
        [Display(Name = "車両情報 塗色ノード名", GroupName = "Hidden")]
        public string Color { get; set; } = "Color";

        /// <summary>
        /// 車両情報 2toneマスキング回数ノード名
        /// </summary>
        [Display(Name = "車両情報 2toneマスキング回数ノード名", GroupName = "Hidden")]
        public string TwoToneMaskingNumber { get; set; } = "2ToneMaskingNumber";

        /// <summary>
        /// 車両情報 保存フォルダ
        /// </summary>
        [Display(Name = "車両情報 保存フォルダ", GroupName = "Hidden")]
        public string VINSaveFolderName { get; set; } = @"|InstallDirectory|\enviroment\FieldStorage\vehicle";

        /// <summary>
        /// パターン③ シンボルノード名
        /// </summary>
        [Display(Name = "パターン③ シンボルノード名", GroupName = "Hidden")]
        public string Pattern3SymbolNodeName { get; set; } = "filename";

        /// <summary>
        /// パターン③ トリガーノード名
        /// </summary>
        [Display(Name = "パターン③ トリガーノード名", GroupName = "Hidden")]
        public string Pattern3TriggerNodeName { get; set; } = "unique_code";

        /// <summary>
        /// パターン③ CSVファイルの先頭行番号
        /// </summary>
        [Display(Name = "パターン③ CSVファイルの先頭行番号", GroupName = "Hidden")]
        public int Pattern3CsvTopRow { get; set; } = 6;

        /// <summary>
        /// OPC UA ToolkitのAppConfig アプリケーション名
        /// </summary>
        [Display(Name = "OPC UA ToolkitのAppConfig アプリケーション名", GroupName = "Hidden")]
        public string OpcUaAppConfigApplicationName { get; set; } = "VehicleLinkageTool";

        /// <summary>
        /// OPC UA ToolkitのAppConfig 製品URI
        /// </summary>
        [Display(Name = "OPC UA ToolkitのAppConfig 製品URI", GroupName = "Hidden")]
        public string OpcUaAppConfigProductUri { get; set; } = "http://industrial.softing.com/OpcUaNetToolkit/VehicleLinkageTool";

        /// <summary>
        /// OPC UA ToolkitのAppConfig 証明書フォルダ（自分）
        /// </summary>
        [Display(Name = "OPC UA ToolkitのAppConfig 証明書フォルダ（自分）", GroupName = "Hidden")]
        public string OpcUaAppConfigSecurityOwn { get; set; } = @"C:\ProgramData\Softing\OpcClient\pki\own";

        /// <summary>
        /// OPC UA ToolkitのAppConfig 証明書フォルダ（信頼済み）
        /// </summary>
        [Display(Name = "OPC UA ToolkitのAppConfig 証明書フォルダ（信頼済み）", GroupName = "Hidden")]
        public string OpcUaAppConfigSecurityTrusted { get; set; } = @"C:\ProgramData\Softing\OpcClient\pki\trusted";

        /// <summary>
        /// OPC UA ToolkitのAppConfig 証明書フォルダ（発行者）
        /// </summary>
        [Display(Name = " OPC UA ToolkitのAppConfig 証明書フォルダ（発行者）", GroupName = "Hidden")]
        public string OpcUaAppConfigSecurityIssuer { get; set; } = @"C:\ProgramData\Softing\OpcClient\pki\issuer";

        /// <summary>
        /// OPC UA ToolkitのAppConfig 証明書フォルダ（拒否）
        /// </summary>
        [Display(Name = "OPC UA ToolkitのAppConfig 証明書フォルダ（拒否）", GroupName = "Hidden")]
        public string OpcUaAppConfigSecurityRejected { get; set; } = @"C:\ProgramData\Softing\OpcClient\pki\rejected";

        /// <summary>
        /// OPC UA Server接続 セキュリティポリシー
        /// </summary>
        [Display(Name = "OPC UA Server接続 セキュリティポリシー", GroupName = "Hidden")]
        public int OpcUaConnectSecurityPolicy { get; set; } = 0;

        /// <summary>
        /// OPC UA Server接続 セキュリティモード
        /// </summary>
        [Display(Name = "OPC UA Server接続 セキュリティモード", GroupName = "Hidden")]
        public int OpcUaConnectSecurityMode { get; set; } = 1;

        /// <summary>
        /// OPC UA Server接続 ユーザー名
        /// </summary>
        [Display(Name = "OPC UA Server接続 ユーザー名", GroupName = "Hidden")]
        public string OpcUaConnectUsername { get; set; } = "";

        /// <summary>
        /// OPC UA Server接続 パスワード
        /// </summary>
        [Display(Name = "OPC UA Server接続 パスワード", GroupName = "Hidden")]
        public string OpcUaConnectPassword { get; set; } = "";

        /// <summary>
        /// OPC UA MonitoredItem キューサイズ
        /// </summary>
        [Display(Name = "OPC UA MonitoredItem キューサイズ", GroupName = "Hidden")]
        public int OpcUaMonitoredItemQueueSize { get; set; } = 100;

        /// <summary>
        /// Field Storage 最終アクセス時刻保存ファイル
        /// </summary>
        [Display(Name = "Field Storage 最終アクセス時刻保存ファイル", GroupName = "Hidden")]
        public string LastAccessTimeFile { get; set; } = @"|InstallDirectory|\enviroment\FieldStorage\LastAccessTime.dat";

        /// <summary>
        /// データ変換サービスの実行周期
        /// </summary>
        [Display(Name = "データ変換サービスの実行周期", GroupName = "Hidden")]
        public int VehicleLinkInterval { get; set; } = 1000;

        /// <summary>
        /// ファイル名
        /// </summary>
        [Display(Name = "ファイル名")]
        public string SurveyFile { get; set; } = @"C:\Teclog\Applinfo.log";

        /// <summary>
        /// システムコード
        /// </summary>
        [Display(Name = "システムコード", GroupName = "Hidden")]
        public string SurveySystemCode { get; set; } = "VLT";

        /// <summary>
        /// システム名
        /// </summary>
        [Display(Name = "システム名", GroupName = "Hidden")]
        public string SurveySystemName { get; set; } = "VLINKAGE";

        /// <summary>
        /// 場所コード
        /// </summary>
        [Display(Name = "場所コード", GroupName = "Hidden")]
        public string SurveyLocationCode { get; set; } = "VLT001";

        /// <summary>
        /// プログラムID
        /// </summary>
        [Display(Name = "プログラムID", GroupName = "Hidden")]
        public string SurveyProgramId { get; set; } = "M1";

        /// <summary>
        /// F/S切断回数しきい値
        /// </summary>
        [Display(Name = "F/S切断回数しきい値", GroupName = "Hidden")]
        public int FsDisconnectLimitCount { get; set; } = 3;

        /// <summary>
        /// F/S切断監視スパン[単位：時間]
        /// </summary>
        [Display(Name = "F/S切断監視スパン[単位：時間]", GroupName = "Hidden")]
        public double FsDisconnectSurveySpan { get; set; } = 0.5;

        /// <summary>
        /// F/S切断発報時間(Fatal)
        /// </summary>
        [Display(Name = "F/S切断発報時間(Fatal)", GroupName = "Hidden")]
        public int FsDisconnectFatalLimit { get; set; } = 600;

        /// <summary>
        /// F/S切断発報時間(Critical)
        /// </summary>
        [Display(Name = "F/S切断発報時間(Critical)", GroupName = "Hidden")]
        public int FsDisconnectCritialLimit { get; set; } = 10;

        /// <summary>
        /// FS接続異常（FATAL）メッセージ
        /// </summary>
        [Display(Name = "FS接続異常（FATAL）メッセージ", GroupName = "Hidden")]
        public string FsFatalMessage { get; set; } = "FS {0} disconnected for {1} minutes.";

        /// <summary>
        /// FS接続異常（CRITICAL）メッセージ
        /// </summary>
        [Display(Name = "FS接続異常（CRITICAL）メッセージ", GroupName = "Hidden")]
        public string FsCriticalMessage { get; set; } = "FS {0} disconnected for {1} seconds.";

        /// <summary>
        /// FS接続異常（MINOR）メッセージ
        /// </summary>
        [Display(Name = "FS接続異常（MINOR）メッセージ", GroupName = "Hidden")]
        public string FsMinorMessage { get; set; } = "FS {0} momentaly disconnected for {1} times in {2} H.";

        /// <summary>
        /// MQTT接続試行回数
        /// </summary>
        [Display(Name = "MQTT接続試行回数", GroupName = "Hidden")]
        public int MqttRetryCount { get; set; } = 3;

        /// <summary>
        /// MQTT接続異常（CRITICAL）メッセージ
        /// </summary>
        [Display(Name = "MQTT接続異常（CRITICAL）メッセージ", GroupName = "Hidden")]
        public string MqttCriticalMessage { get; set; } = "MQTT broker {0} disconnected over {1} times.";

        /// <summary>
        /// MQTT接続異常（MINOR）メッセージ
        /// </summary>
        [Display(Name = "MQTT接続異常（MINOR）メッセージ", GroupName = "Hidden")]
        public string MqttMinorMessage { get; set; } = "MQTT broker {0} disconnected.";

        /// <summary>
        /// FTP接続試行回数
        /// </summary>
        [Display(Name = "FTP接続試行回数", GroupName = "Hidden")]
        public int FtpRetryCount { get; set; } = 3;

        /// <summary>
        /// FTP接続異常（CRITICAL）メッセージ
        /// </summary>
        [Display(Name = "FTP接続異常（CRITICAL）メッセージ", GroupName = "Hidden")]
        public string FtpCriticalMessage { get; set; } = "FTP server {0} disconnected over {1} times.";

        /// <summary>
        /// FTP接続異常（MINOR）メッセージ
        /// </summary>
        [Display(Name = "FTP接続異常（MINOR）メッセージ", GroupName = "Hidden")]
        public string FtpMinorMessage { get; set; } = "FTP server {0} disconnected.";

        /// <summary>
        /// 有効なデータなし（CRITICAL）メッセージ
        /// </summary>
        [Display(Name = "有効なデータなし（CRITICAL）メッセージ", GroupName = "Hidden")]
        public string InvalidDataCriticalMessage { get; set; } = "No proper value. NodeId={0}";

        /// <summary>
        /// 有効なデータなし（MINOR）メッセージ
        /// </summary>
        [Display(Name = "有効なデータなし（MINOR）メッセージ", GroupName = "Hidden")]
        public string InvalidDataMinorMessage { get; set; } = "No proper value. NodeId={0}";


        /// <summary>
        /// 設備データのタイムスタンプ
        /// </summary>
        [Display(Name = "設備データのタイムスタンプ", GroupName = "Hidden")]
        public int EquipmentTimestamp { get; set; } = 2;

        /// <summary>
        /// 対応表CSVファイル名
        /// </summary>
        [NotMapped]
        public List<string> MappingCsvFileNames { get; set; }

        /// <summary>
        /// 対応表CSVファイルのタイムスタンプファイル名
        /// </summary>
        [NotMapped]
        public string MappingCsvTrackingFileName { get; set; }

        /// <summary>
        /// 車両情報のタイムスタンプ
        /// </summary>
        [Display(Name = "車両情報のタイムスタンプ", GroupName = "Hidden")]
        public int VehicleTimestamp { get; set; } = 2;
        /// <summary>
        /// QUTE送信のタイムスタンプキー
        /// </summary>
        [Display(Name = "QUTE送信のタイムスタンプキー", GroupName = "Hidden")]
        public string TimestampKey { get; set; } = "ACT_DATE";
    }
}
