/*
 * Defines the JSON frames exchanged with devices: a generic envelope whose payload carries a
 * command name, typed data, a result code and a message, plus the data shapes for update, resource
 * and stop commands. A reply has exactly the request's shape, so it is matched to its request
 * through requestId. Many data types only inherit the device id, device name and update id.
 */
using System;
using System.Collections.Generic;
using WpfAppUpdate.ComEnum;
using WpfAppUpdate.Search.Models;

namespace WpfAppUpdate.Transfer.Models
{
    /// <summary>
    /// 请求报文
    /// </summary>
    public class BaseReq<T>
    {
        public string head { get; set; }
        /// <summary>
        /// 报文键值，每条请求唯一，应答以此匹配
        /// </summary>
        public string requestId { get; set; } = Guid.NewGuid().ToString("N");
        public long timestamp { get; set; }
        public EnumFrameType type { get; set; }
        public Payload<T> payload { get; set; }
    }

    /// <summary>
    /// 应答报文
    /// </summary>
    public class BaseResp<T> : BaseReq<T>
    {
    }

    public class Payload<T>
    {
        public string cmd { get; set; }
        public T data { get; set; }
        /// <summary>
        /// A number in the JSON, such as 500, deserializes to the member with that value,
        /// EnumResultCode.Code_500.
        /// </summary>
        public EnumResultCode resultCode { get; set; }
        public string message { get; set; }
    }

    public class FileInfoItem
    {
        public string fileName { get; set; }
        /// <summary>
        /// FileHelper.FileMd5 fills this with lowercase hex.
        /// </summary>
        public string fileMD5 { get; set; }
        /// <summary>
        /// The size in bytes is an int, so it ranges up to int.MaxValue, just under 2 GiB.
        /// </summary>
        public int fileSize { get; set; }
    }

    /// <summary>
    /// 升级任务中的设备
    /// </summary>
    public class DeviceUpdateData
    {
        public string deviceId { get; set; }
        public string deviceName { get; set; }
        public string updateId { get; set; }
    }

    /// <summary>
    /// These stop and finish types add nothing to DeviceUpdateData, so their JSON carries only
    /// deviceId, deviceName and updateId.
    /// </summary>
    public class UpdateFileStopReqData : DeviceUpdateData { }
    public class UpdateFileStopRespData : DeviceUpdateData { }
    public class UpdateStopReqData : DeviceUpdateData { }
    public class UpdateStopRespData : DeviceUpdateData { }
    public class ResourceFileStopReqData : DeviceUpdateData { }
    public class ResourceFileStopRespData : DeviceUpdateData { }
    public class UpdateFileFinishReqData : DeviceUpdateData { }

    public class ReportUpdateStateReqData
    {
        public string updateId { get; set; }
        /// <summary>
        /// 升级耗时
        /// </summary>
        public int spendTime { get; set; }
        /// <summary>
        /// 设备报告的升级状态
        /// </summary>
        public SendResultEnum updateState { get; set; }
    }

    public class ReportUpdateStateRespData
    {
        public string updateId { get; set; }
    }

    public class ResourceFileStartReqData : DeviceUpdateData
    {
        public string fileName { get; set; }
        public int fileSize { get; set; }
        public string fileMD5 { get; set; }
        public string fileType { get; set; }
        public Protocol protocol { get; set; }

        /// <summary>
        /// The nested type adds no members to ProtocolsItem; here a single protocol is sent,
        /// whereas UpdateRequestReqData sends a list.
        /// </summary>
        public class Protocol : ProtocolsItem { }
    }

    public class ResourceStopReqData : DeviceUpdateData
    {
        public EnumRequestResult updateResult { get; set; }
    }

    public class UpdateRequestReqData : DeviceUpdateData
    {
        public List<FileInfoItem> fileInfo { get; set; }
        public List<ProtocolsItem> protocols { get; set; }
    }

    /// <summary>
    /// Adds nothing to UpdateRequestReqData, so the fields and JSON shape are identical.
    /// </summary>
    public class ResourceRequestReqData : UpdateRequestReqData { }

    public class ResourceQueryReqData
    {
        public string deviceId { get; set; }
        public string deviceName { get; set; }
        public string deviceModel { get; set; }
    }

    public class ResourceQueryRespData
    {
        public List<ResourcesItem> resources { get; set; }

        public class ResourcesItem
        {
            public string fileType { get; set; }
            public Condition condition { get; set; }
        }

        /// <summary>
        /// The resolution list may contain a space after a comma; the CompressPictures test sends
        /// "800*480, 1024*600".
        /// </summary>
        public class Condition
        {
            /// <summary>
            /// 支持的分辨率，如 "800*480,1024*600"
            /// </summary>
            public string resolution { get; set; }
        }
    }
}
