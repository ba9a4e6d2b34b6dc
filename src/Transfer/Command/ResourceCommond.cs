/*
 * Builds JSON commands for resource and version updates and sends them to a device. Each static
 * async method returns the device's reply deserialized as the caller's type T. Every method wraps
 * its data in a BaseReq whose head is the device's OldPassword, or a fixed default when that is
 * empty, with a timestamp and a payload naming the command. The request is serialized with
 * Json.NET and handed to CommondCommon.SendJsonCommonWithReturnAsync. Resource commands pass 8600
 * and update commands pass 8500 to that call, and a null reply becomes default(T).
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WpfAppUpdate.Model;
using WpfAppUpdate.Search.Models;
using WpfAppUpdate.Transfer.Models;
using WpfAppUpdate.Util;

namespace WpfAppUpdate.Transfer.Command
{
    /// <summary>
    /// 配置更新
    /// </summary>
    public class ResourceCommond
    {

        /// <summary>
        /// 通知：资源文件下载开始
        /// </summary>
        public static async Task<T> ResourceFileStartReqAsync<T>(DeviceInfo dev, string sendTypeEnum, string updateId, ResourceFileStartReqData.Protocol protocolStart, string fileName, string fileMD5, int fileSize)
        {
            // dev must not be null: its OldPassword is read while the request is built, so a null
            // device throws NullReferenceException. fileSize is an int, so the caller must convert
            // the file length. UpdateFileStartReqAsync builds the same data type and differs only
            // in cmd and in passing 8500.
            BaseReq<ResourceFileStartReqData> req = new BaseReq<ResourceFileStartReqData>()
            {
                head = string.IsNullOrEmpty(dev.OldPassword) ? "GVSGVS" : dev.OldPassword,
                timestamp = new TimeSpanHelper().GetTimeSpanReturnInt64(),
                payload = new Payload<ResourceFileStartReqData>()
                {
                    cmd = "resourceFileStart",
                    data = new ResourceFileStartReqData()
                    {
                        deviceId = dev.DeviceId,
                        deviceName = dev.DeviceName,
                        updateId = updateId,
                        fileName = fileName,
                        fileSize = fileSize,
                        fileMD5 = fileMD5,
                        fileType = sendTypeEnum,
                        protocol = protocolStart
                    },
                },
            };
            string reqJson = JsonConvert.SerializeObject(req);
            // requestId is not assigned in the initializer, so whatever value BaseReq holds is
            // passed along with the JSON. The last argument is the literal 指令 followed by the
            // command name, for example 指令resourceFileStart.
            string res = await CommondCommon.SendJsonCommonWithReturnAsync(dev, 8600, reqJson, req.requestId, "指令" + req.payload.cmd); //发送json指令
            // A null reply yields default(T), which is null for a class type, so callers must
            // check the result before using it. A reply that is not valid JSON for T makes
            // DeserializeObject throw to the caller.
            if (res == null)
            { return default(T); }
            return JsonConvert.DeserializeObject<T>(res);
        }

        /// <summary>
        /// 通知：更新文件发送完成
        /// </summary>
        public static async Task<T> UpdateFileFinishReqAsync<T>(DeviceInfo dev, string updateId)
        {
            // Carries only the device id, device name and updateId, with no file details, and
            // passes 8500 like the other update commands.
            BaseReq<UpdateFileFinishReqData> req = new BaseReq<UpdateFileFinishReqData>()
            {
                head = string.IsNullOrEmpty(dev.OldPassword) ? "GVSGVS" : dev.OldPassword,
                timestamp = new TimeSpanHelper().GetTimeSpanReturnInt64(),
                payload = new Payload<UpdateFileFinishReqData>()
                {
                    cmd = "updateFileFinish",
                    data = new UpdateFileFinishReqData()
                    {
                        deviceId = dev.DeviceId,
                        deviceName = dev.DeviceName,
                        updateId = updateId,
                    },
                },
            };
            string reqJson = JsonConvert.SerializeObject(req);
            string res = await CommondCommon.SendJsonCommonWithReturnAsync(dev, 8500, reqJson, req.requestId, "指令" + req.payload.cmd); //发送json指令
            if (res == null)
            { return default(T); }
            return JsonConvert.DeserializeObject<T>(res);
        }

        /// <summary>
        /// 停止更新
        /// </summary>
        public static async Task<T> UpdateStopReqAsync<T>(DeviceInfo dev, string updateId, EnumRequestResult updateResult)
        {
            // Shares ResourceStopReqData with ResourceStopReqAsync; the two differ only in cmd
            // (updateStop versus resourceStop) and in passing 8500 instead of 8600.
            BaseReq<ResourceStopReqData> req = new BaseReq<ResourceStopReqData>()
            {
                head = string.IsNullOrEmpty(dev.OldPassword) ? "GVSGVS" : dev.OldPassword,
                timestamp = new TimeSpanHelper().GetTimeSpanReturnInt64(),
                payload = new Payload<ResourceStopReqData>()
                {
                    cmd = "updateStop",
                    data = new ResourceStopReqData()
                    {
                        deviceId = dev.DeviceId,
                        deviceName = dev.DeviceName,
                        updateResult = updateResult,
                        updateId = updateId,
                    }
                },
            };
            string reqJson = JsonConvert.SerializeObject(req);
            string res = await CommondCommon.SendJsonCommonWithReturnAsync(dev, 8500, reqJson, req.requestId, "指令" + req.payload.cmd); //发送json指令
            if (res == null)
            { return default(T); }
            return JsonConvert.DeserializeObject<T>(res);
        }

        /// <summary>
        /// 版本更新开始通知
        /// </summary>
        public static async Task<T> UpdateFileStartReqAsync<T>(DeviceInfo dev, string sendTypeEnum, string updateId, ResourceFileStartReqData.Protocol protocolStart, string fileName, string fileMD5, int fileSize)
        {
            // Same fields as ResourceFileStartReqAsync: sendTypeEnum is sent as fileType, and
            // protocolStart as protocol.
            BaseReq<ResourceFileStartReqData> req = new BaseReq<ResourceFileStartReqData>()
            {
                head = string.IsNullOrEmpty(dev.OldPassword) ? "GVSGVS" : dev.OldPassword,
                timestamp = new TimeSpanHelper().GetTimeSpanReturnInt64(),
                payload = new Payload<ResourceFileStartReqData>()
                {
                    cmd = "updateFileStart",
                    data = new ResourceFileStartReqData()
                    {
                        deviceId = dev.DeviceId,
                        deviceName = dev.DeviceName,
                        updateId = updateId,
                        fileName = fileName,
                        fileSize = fileSize,
                        fileMD5 = fileMD5,
                        fileType = sendTypeEnum,
                        protocol = protocolStart
                    },
                },
            };
            string reqJson = JsonConvert.SerializeObject(req);
            string res = await CommondCommon.SendJsonCommonWithReturnAsync(dev, 8500, reqJson, req.requestId, "指令" + req.payload.cmd); //发送json指令
            if (res == null)
            { return default(T); }
            return JsonConvert.DeserializeObject<T>(res);
        }

        /// <summary>
        /// 文件更新发送请求(上位机)
        /// </summary>
        public static async Task<T> UpdateRequestReqAsync<T>(DeviceInfo dev, string updateId, FileInfoItem fileInfoItem, ProtocolsItem protocolsItem)
        {
            // The file entry and the protocol entry are each wrapped in a one-element list, so the
            // message always carries exactly one of each. A null argument becomes a list holding
            // null, which Json.NET writes as [null].
            BaseReq<UpdateRequestReqData> req = new BaseReq<UpdateRequestReqData>()
            {
                head = string.IsNullOrEmpty(dev.OldPassword) ? "GVSGVS" : dev.OldPassword,
                timestamp = new TimeSpanHelper().GetTimeSpanReturnInt64(),
                payload = new Payload<UpdateRequestReqData>()
                {
                    cmd = "updateRequest",
                    data = new UpdateRequestReqData()
                    {
                        deviceId = dev.DeviceId,
                        deviceName = dev.DeviceName,
                        updateId = updateId,
                        fileInfo = new List<FileInfoItem> { fileInfoItem },
                        protocols = new List<ProtocolsItem> { protocolsItem },
                    },
                },
            };
            string reqJson = JsonConvert.SerializeObject(req);
            string res = await CommondCommon.SendJsonCommonWithReturnAsync(dev, 8500, reqJson, req.requestId, "指令" + req.payload.cmd); //发送json指令
            if (res == null)
            { return default(T); }
            return JsonConvert.DeserializeObject<T>(res);
        }

        /// <summary>
        /// 资源文件更新停止请求(上位机)
        /// </summary>
        public static async Task<T> ResourceStopReqAsync<T>(DeviceInfo dev, string updateId, EnumRequestResult updateResult)
        {
            // Same body as UpdateStopReqAsync, but with cmd resourceStop and 8600, so the same
            // updateResult values apply.
            BaseReq<ResourceStopReqData> req = new BaseReq<ResourceStopReqData>()
            {
                head = string.IsNullOrEmpty(dev.OldPassword) ? "GVSGVS" : dev.OldPassword,
                timestamp = new TimeSpanHelper().GetTimeSpanReturnInt64(),
                payload = new Payload<ResourceStopReqData>()
                {
                    cmd = "resourceStop",
                    data = new ResourceStopReqData()
                    {
                        deviceId = dev.DeviceId,
                        deviceName = dev.DeviceName,
                        updateResult = updateResult,
                        updateId = updateId,
                    }
                },
            };
            string reqJson = JsonConvert.SerializeObject(req);
            string res = await CommondCommon.SendJsonCommonWithReturnAsync(dev, 8600, reqJson, req.requestId, "指令" + req.payload.cmd); //发送json指令
            if (res == null)
            { return default(T); }
            return JsonConvert.DeserializeObject<T>(res);
        }


        /// <summary>
        /// 资源文件更新发送请求(上位机)
        /// </summary>
        public static async Task<T> ResourceRequestReqAsync<T>(DeviceInfo dev, string updateId, FileInfoItem fileInfoItem, ProtocolsItem protocolsItem)
        {
            // Mirrors UpdateRequestReqAsync, using ResourceRequestReqData, cmd resourceRequest and
            // 8600; its one-element lists behave the same way.
            BaseReq<ResourceRequestReqData> req = new BaseReq<ResourceRequestReqData>()
            {
                head = string.IsNullOrEmpty(dev.OldPassword) ? "GVSGVS" : dev.OldPassword,
                timestamp = new TimeSpanHelper().GetTimeSpanReturnInt64(),
                payload = new Payload<ResourceRequestReqData>()
                {
                    cmd = "resourceRequest",
                    data = new ResourceRequestReqData()
                    {
                        deviceId = dev.DeviceId,
                        deviceName = dev.DeviceName,
                        updateId = updateId,
                        fileInfo = new List<FileInfoItem> { fileInfoItem },
                        protocols = new List<ProtocolsItem> { protocolsItem },
                    },
                },
            };
            string reqJson = JsonConvert.SerializeObject(req);
            string res = await CommondCommon.SendJsonCommonWithReturnAsync(dev, 8600, reqJson, req.requestId, "指令" + req.payload.cmd); //发送json指令
            if (res == null)
            { return default(T); }
            return JsonConvert.DeserializeObject<T>(res);
        }


        /// <summary>
        /// 查询资源信息(上位机)
        /// </summary>
        public static async Task<T> ResourceQueryReqAsync<T>(DeviceInfo dev)
        {
            // The only method here that checks for a null device; it returns default(T) without
            // sending anything.
            if (dev == null) return default(T);
            // Unlike the other commands, it sends deviceModel and no updateId.
            BaseReq<ResourceQueryReqData> req = new BaseReq<ResourceQueryReqData>()
            {
                head = string.IsNullOrEmpty(dev.OldPassword) ? "GVSGVS" : dev.OldPassword,
                timestamp = new TimeSpanHelper().GetTimeSpanReturnInt64(),
                payload = new Payload<ResourceQueryReqData>()
                {
                    cmd = "resourceQuery",
                    data = new ResourceQueryReqData()
                    {
                        deviceId = dev.DeviceId,
                        deviceName = dev.DeviceName,
                        deviceModel = dev.DeviceModel,
                    }
                },
            };
            string reqJson = JsonConvert.SerializeObject(req);
            string res = await CommondCommon.SendJsonCommonWithReturnAsync(dev, 8600, reqJson, req.requestId, "指令" + req.payload.cmd); //发送json指令
            // As in the other methods, a null reply gives default(T), so a caller cannot tell a
            // null device from a failed send by the result alone.
            if (res == null)
            { return default(T); }
            return JsonConvert.DeserializeObject<T>(res);
        }

    }

}
