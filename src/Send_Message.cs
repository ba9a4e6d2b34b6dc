/*
 * Runs a UDP messaging layer that carries UTF-8 JSON frames over two sockets bound to
 * Header.localIp, one on port and one on portResource. Two receive threads append every datagram
 * to RevInfoQueue and wake DealMesInfo. DealMesInfo parses each frame in Revtask_deal and hands it
 * to a thread-pool handler. Replies are matched by requestId against the static udpBuff send
 * queue; terminal requests get an immediate Reply and raise a public event. Outgoing frames enter
 * udpBuff through CreatUdpBuff, the 50 ms timer ages each entry, and the UdpSend thread sends
 * entries whose wait has run out until SendNumMax or a matching reply removes them. udpBuff is
 * shared by all instances and is walked or changed under udp_buff_lock.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using WpfAppUpdate.Data;
using WpfAppUpdate.Transfer;
using WpfAppUpdate.Transfer.Models;
using WpfAppUpdate.Util;
using WpfAppUpdate.ViewModel;
using Timer = System.Timers.Timer;

namespace WpfAppUpdate
{
    /// <summary>
    /// Constructing an instance binds both sockets and starts four threads and a timer at once;
    /// Dispose closes the sockets and aborts those threads.
    /// </summary>
    public class Send_Message : IDisposable
    {
        /// <summary>
        /// Assigned by both CreateInstance and the constructor, so it refers to the newest
        /// instance.
        /// </summary>
        public static Send_Message sendmessage = null;
        Thread DealRevMesInfo;
        /// <summary>
        /// Static like udpBuff, so one lock covers queue traffic from every instance and from the
        /// static helpers.
        /// </summary>
        public static object udp_buff_lock = new object();

        private int port;
        private int portResource;
        private Timer timer;

        #region Events
        /// <summary>
        /// Called asynchronously after each transmission of a queued entry, with the number of
        /// times it has been sent so far.
        /// </summary>
        public delegate void Udp_Pack_Delegate(int sendtime);
        /// <summary>
        /// Called asynchronously when a reply whose requestId equals the entry's magic arrives,
        /// with the entry, the sender IP, the parsed frame and its raw JSON text.
        /// </summary>
        public delegate void Udp_Pack_ReceiveSuccess(UdpBuffer pack, string destip, BaseReq<object> obj, string data);
        #endregion
        #region 数据包

        public class UdpBuffer
        {
            public int isValid;
            public int sendNum;
            public byte[] buf;
            public string bufStr;
            public BaseReq<object> bufObj;

            public int nLength;
            public int Port;
            public string remoteHost;

            /// <summary>
            /// Removal happens when sendNum equals this value, so zero or less never matches and
            /// such an entry stays until a reply or Remove_udp_buf removes it.
            /// </summary>
            public int SendNumMax;
            /// <summary>
            /// Milliseconds to wait between sends; timemapcount counts elapsed time since the last
            /// send, raised by UdpTimer_Tick in 50 ms steps and reset to 0 by UdpSend.
            /// </summary>
            public int timemap;
            public int timemapcount;

            /// <summary>
            /// The handlers in this class set it to the request's requestId, and reply matching
            /// compares it with ==.
            /// </summary>
            public string magic;//魔数，用来确认是同一条数据

            public Udp_Pack_Delegate udp_pack_delegate { get; internal set; }

            public Udp_Pack_ReceiveSuccess success_delegate
            {
                get; internal set;
            }
        }
        #endregion
        /// <summary>
        /// Entries keep insertion order and UdpSend walks them front to back.
        /// </summary>
        public static List<UdpBuffer> udpBuff = new List<UdpBuffer>();

        Thread threadUdpReceive;
        Thread threadUdpSend;
        Thread threadUdpReceiveResource;
        private UdpClient vsUdp;
        private UdpClient vsUdpResource;

        //处理从底层收到的数据消息.并产生消息事件.
        public void Revtask_deal(MesInfo revmsg)
        {
            // The whole datagram is treated as one JSON frame; malformed JSON throws from
            // DeserializeObject and is logged by the catch in DealMesInfo.
            string mybuff = Encoding.UTF8.GetString(revmsg.data);

            LogWrite.Add_log_common("收到IP为" + revmsg.remoteIP.PadLeft(15) + " " + revmsg.port.ToString().PadLeft(3) + "的数据:" + mybuff);

            var pack = JsonConvert.DeserializeObject<BaseResp<object>>(mybuff);
            // Frames without a payload are dropped with no reply, since both branches below read
            // payload.cmd.
            if (pack?.payload == null)
            {
                return;
            }

            // Reply frames are matched against waiting udpBuff entries by requestId; Request
            // frames are commands from the terminal that get acknowledged below.
            if (pack.type == EnumFrameType.Reply)
            {
                // 为了区分终端主动发送的请求还是终端听到PC的上传请求后对PC的响应(因为里面是cmd命令在区分功能)
                if (pack.payload.cmd == "searchDevices")
                {
                    // 网络搜索设备响应
                    ThreadPool.QueueUserWorkItem(new WaitCallback(dealSearchDevicesReply), new myobject()
                    {
                        mybuff = mybuff,
                        myIP = revmsg.remoteIP,
                        port = revmsg.port,
                        data = pack
                    });
                }
                else
                {
                    // searchDevices replies above only notify and keep the entry, so later replies
                    // with the same requestId still match it; every other reply goes through
                    // Remove_udp_buf_Success, which also stops further resends.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(dealCommonReply), new myobject()
                    {
                        mybuff = mybuff,
                        myIP = revmsg.remoteIP,
                        port = revmsg.port,
                        data = pack
                    });
                }
            }
            else if (pack.type == EnumFrameType.Request)
            {
                // Each known command runs on a thread-pool thread, so the handler and the event it
                // raises run off the UI thread and in no fixed order; unknown commands are
                // ignored.
                switch (pack.payload.cmd)
                {
                    case "updateStop": // 终止升级指令
                                                  // 处理升级要求结束的命令
                        ThreadPool.QueueUserWorkItem(new WaitCallback(dealUpdateStopRequest), new myobject()
                        {
                            mybuff = mybuff,
                            myIP = revmsg.remoteIP,
                            port = revmsg.port,
                            data = pack
                        });
                        break;
                    case "reportUpdateState": // 终端向pc报告设备升级状态指令
                                                         // 处理终端向pc报告的升级状态命令
                        ThreadPool.QueueUserWorkItem(new WaitCallback(dealReportUpdateStateRequest), new myobject()
                        {
                            mybuff = mybuff,
                            myIP = revmsg.remoteIP,
                            port = revmsg.port,
                            data = pack
                        });
                        break;
                    case "updateFileStop": // 终端通知pc升级包传输已中断指令
                                                      // 处理终端通知pc升级包传输已中断的命令
                        ThreadPool.QueueUserWorkItem(new WaitCallback(dealUpdateFileStopRequest), new myobject()
                        {
                            mybuff = mybuff,
                            myIP = revmsg.remoteIP,
                            port = revmsg.port,
                            data = pack
                        });
                        break;
                    case "resourceFileStop":
                        ThreadPool.QueueUserWorkItem(new WaitCallback(dealResourceFileStopRequest), new myobject()
                        {
                            mybuff = mybuff,
                            myIP = revmsg.remoteIP,
                            port = revmsg.port,
                            data = pack
                        });
                        break;
                    default:
                        break;
                }
            }
        }
        #region 各个命令
        
        /// <summary>
        /// Work item for the thread-pool handlers: sender IP, the local port the frame arrived on,
        /// the raw JSON and the frame already parsed with an object payload.
        /// </summary>
        public class myobject
        {
            public string myIP;
            public int port;
            public string mybuff;
            public BaseReq<object> data;
        }
        /// <summary>
        /// Filled by both receive threads under a lock on itself and drained only by DealMesInfo.
        /// </summary>
        public List<MesInfo> RevInfoQueue = new List<MesInfo>();
        /// <summary>
        /// Holds at most one resourceFileStop frame per remote IP and port pair; DealMesInfo adds
        /// to it without a lock.
        /// </summary>
        public List<MesInfo> file_RevInfoQueue = new List<MesInfo>();
        /// <summary>
        /// Set after each enqueue; because it auto-resets, a Set that arrives while the queue is
        /// being drained lets the next WaitOne return at once.
        /// </summary>
        AutoResetEvent autoreset = new AutoResetEvent(false);

        #region pc向终端升级命令处理
        #endregion

        #region 终端向pc汇报升级命令处理

        // 终端通知pc升级包传输已中断
        public event Func<string, BaseReq<UpdateFileStopReqData>, bool> UpdateFileStopRequestEvent;

        /// <summary>
        /// Acknowledges an updateFileStop request, then raises UpdateFileStopRequestEvent with the
        /// sender IP and the typed request.
        /// </summary>
        private void dealUpdateFileStopRequest(object mybuff)
        {
            var mybuffPack = mybuff as myobject;
            // The raw text is parsed again into the typed request; a request lacking payload.data
            // gets neither acknowledgement nor event.
            BaseReq<UpdateFileStopReqData> pack = JsonConvert.DeserializeObject<BaseReq<UpdateFileStopReqData>>(mybuffPack.mybuff);
            if (pack?.payload?.data == null)
            {
                return;
            }

            // The acknowledgement reuses the request's requestId and head and echoes its device
            // and update ids.
            string strJsonRes = JsonConvert.SerializeObject(new BaseReq<UpdateFileStopRespData>
            {
                requestId = mybuffPack.data.requestId,
                head = pack.head,
                timestamp = new TimeSpanHelper().GetTimeSpanReturnInt64(),
                type = EnumFrameType.Reply,
                payload = new Payload<UpdateFileStopRespData>
                {
                    resultCode = EnumResultCode.Success,
                    message = "Success",
                    cmd = "updateFileStop",
                    data = new UpdateFileStopRespData
                    {
                        deviceId = pack.payload.data.deviceId,
                        deviceName = pack.payload.data.deviceName,
                        updateId = pack.payload.data.updateId
                    }
                }
            });

            string magic = mybuffPack.data.requestId;
            string remoteIP = mybuffPack.myIP;

            byte[] buff = Encoding.UTF8.GetBytes(strJsonRes);
            // Queued for exactly one send with no callbacks. The destination port is the local
            // port the request came in on, because the receive threads record port or portResource
            // rather than the sender's source port; UdpSend then picks the socket by that number.
            CreatUdpBuff(buff, buff.Length, remoteIP, mybuffPack.port, 1, Header.UdpFrameTimeout, 0, magic, null, null);

            // The handler's bool result is ignored; the acknowledgement is already queued whatever
            // the handler does.
            if (this.UpdateFileStopRequestEvent != null)
            {
                this.UpdateFileStopRequestEvent(mybuffPack.myIP, pack);
            }
        }

        // 终端向pc报告设备升级状态
        public event Func<string, BaseReq<ReportUpdateStateReqData>, bool> ReportUpdateStateRequestEvent;

        /// <summary>
        /// Same acknowledgement pattern for reportUpdateState, whose reply carries only the
        /// updateId.
        /// </summary>
        private void dealReportUpdateStateRequest(object mybuff)
        {
            var mybuffPack = mybuff as myobject;

            BaseReq<ReportUpdateStateReqData> pack = JsonConvert.DeserializeObject<BaseReq<ReportUpdateStateReqData>>(mybuffPack.mybuff);
            if (pack?.payload?.data == null)
            {
                return;
            }

            // Written from a thread-pool thread into a static view-model field before the reply is
            // queued.
            MainWindowViewModel.deviceUpgradeSpendTime = pack.payload.data.spendTime;
            string strJsonRes = JsonConvert.SerializeObject(new BaseReq<ReportUpdateStateRespData>
            {
                requestId = mybuffPack.data.requestId,
                head = pack.head,
                timestamp = new TimeSpanHelper().GetTimeSpanReturnInt64(),
                type = EnumFrameType.Reply,
                payload = new Payload<ReportUpdateStateRespData>
                {
                    resultCode = EnumResultCode.Success,
                    message = "Success",
                    cmd = "reportUpdateState",
                    data = new ReportUpdateStateRespData
                    {
                        updateId = pack.payload.data.updateId
                    }
                }
            });

            string magic = mybuffPack.data.requestId;
            string remoteIP = mybuffPack.myIP;

            byte[] buff = Encoding.UTF8.GetBytes(strJsonRes);
            CreatUdpBuff(buff, buff.Length, remoteIP, mybuffPack.port, 1, Header.UdpFrameTimeout, 0, magic, null, null);

            if (this.ReportUpdateStateRequestEvent != null)
            {
                this.ReportUpdateStateRequestEvent(mybuffPack.myIP, pack);
            }
        }

        // 终端通知pc升级已终止
        public event Func<string, BaseReq<UpdateStopReqData>, bool> UpdateStopRequestEvent;

        /// <summary>
        /// Same acknowledgement pattern for updateStop, echoing deviceId, deviceName and updateId,
        /// then raising UpdateStopRequestEvent.
        /// </summary>
        private void dealUpdateStopRequest(object mybuff)
        {
            var mybuffPack = mybuff as myobject;

            BaseReq<UpdateStopReqData> pack = JsonConvert.DeserializeObject<BaseReq<UpdateStopReqData>>(mybuffPack.mybuff);
            if (pack?.payload?.data == null)
            {
                return;
            }

            string strJsonRes = JsonConvert.SerializeObject(new BaseReq<UpdateStopRespData>
            {
                requestId = mybuffPack.data.requestId,
                head = pack.head,
                timestamp = new TimeSpanHelper().GetTimeSpanReturnInt64(),
                type = EnumFrameType.Reply,
                payload = new Payload<UpdateStopRespData>
                {
                    resultCode = EnumResultCode.Success,
                    message = "Success",
                    cmd = "updateStop",
                    data = new UpdateStopRespData
                    {
                        deviceId = pack.payload.data.deviceId,
                        deviceName = pack.payload.data.deviceName,
                        updateId = pack.payload.data.updateId
                    }
                }
            });

            string magic = mybuffPack.data.requestId;
            string remoteIP = mybuffPack.myIP;

            byte[] buff = Encoding.UTF8.GetBytes(strJsonRes);
            CreatUdpBuff(buff, buff.Length, remoteIP, mybuffPack.port, 1, Header.UdpFrameTimeout, 0, magic, null, null);

            if (this.UpdateStopRequestEvent != null)
            {
                this.UpdateStopRequestEvent(mybuffPack.myIP, pack);
            }
        }

        // 终端通知pc资源包传输已中断
        public event Func<string, BaseReq<ResourceFileStopReqData>, bool> ResourceFileStopRequestEvent;
        /// <summary>
        /// Same pattern for resourceFileStop; DealMesInfo also records these frames in
        /// file_RevInfoQueue.
        /// </summary>
        private void dealResourceFileStopRequest(object mybuff)
        {
            var mybuffPack = mybuff as myobject;

            BaseReq<ResourceFileStopReqData> pack = JsonConvert.DeserializeObject<BaseReq<ResourceFileStopReqData>>(mybuffPack.mybuff);
            if (pack?.payload?.data == null)
            {
                return;
            }

            string strJsonRes = JsonConvert.SerializeObject(new BaseReq<ResourceFileStopRespData>
            {
                requestId = mybuffPack.data.requestId,
                head = pack.head,
                timestamp = new TimeSpanHelper().GetTimeSpanReturnInt64(),
                type = EnumFrameType.Reply,
                payload = new Payload<ResourceFileStopRespData>
                {
                    resultCode = EnumResultCode.Success,
                    message = "Success",
                    cmd = "resourceFileStop",
                    data = new ResourceFileStopRespData
                    {
                        deviceId = pack.payload.data.deviceId,
                        deviceName = pack.payload.data.deviceName,
                        updateId = pack.payload.data.updateId
                    }
                }
            });

            string magic = mybuffPack.data.requestId;
            string remoteIP = mybuffPack.myIP;

            byte[] buff = Encoding.UTF8.GetBytes(strJsonRes);
            CreatUdpBuff(buff, buff.Length, remoteIP, mybuffPack.port, 1, Header.UdpFrameTimeout, 0, magic, null, null);

            if (this.ResourceFileStopRequestEvent != null)
            {
                this.ResourceFileStopRequestEvent(mybuffPack.myIP, pack);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Replaces sendmessage with a new instance; an earlier instance is not disposed here and
        /// keeps its sockets and threads.
        /// </summary>
        public static Send_Message CreateInstance(int port, int portResource)
        {
            sendmessage = new Send_Message(port, portResource);
            return sendmessage;
        }

        /// <summary>
        /// Both sockets are bound before any thread starts, so the loops find them assigned from
        /// their first pass.
        /// </summary>
        private Send_Message(int port, int portResource)
        {
            this.port = port;
            this.portResource = portResource;

            IPEndPoint ipAnyPoint = new IPEndPoint(IPAddress.Parse(Header.localIp), this.port);
            vsUdp = new UdpClient(ipAnyPoint);
            IPEndPoint ipAnyPoint2 = new IPEndPoint(IPAddress.Parse(Header.localIp), this.portResource);
            vsUdpResource = new UdpClient(ipAnyPoint2);

            DealRevMesInfo = new Thread(DealMesInfo);
            DealRevMesInfo.IsBackground = true;
            DealRevMesInfo.Priority = ThreadPriority.AboveNormal;
            DealRevMesInfo.Start();

            threadUdpReceive = new Thread(UdpReceive);
            threadUdpReceive.IsBackground = true;
            threadUdpReceive.Priority = ThreadPriority.AboveNormal;
            threadUdpReceive.Start();

            threadUdpSend = new Thread(UdpSend);
            threadUdpSend.IsBackground = true;
            threadUdpSend.Start();

            sendmessage = this;

            threadUdpReceiveResource = new Thread(UdpReceiveResource);//资源包传输管道
            threadUdpReceiveResource.IsBackground = true;
            threadUdpReceiveResource.Priority = ThreadPriority.AboveNormal;
            threadUdpReceiveResource.Start();
            // Ticks every 50 ms on a thread-pool thread to age queued entries; the step of 50 in
            // UdpTimer_Tick matches this interval.
            timer = new Timer();
            timer.AutoReset = true;   //这是false代表只执行一次
            timer.Interval = 50;      //50ms一次
            timer.Elapsed += new ElapsedEventHandler(UdpTimer_Tick); //在指定计时器间隔过后发生
            timer.Enabled = true;     //允许计时器  
        }

        /// <summary>
        /// Starts new receive threads on the current sockets and overwrites the thread fields.
        /// Existing receive threads are not stopped. A receive loop ends on its own only when a
        /// non-socket exception breaks it.
        /// </summary>
        public void InitThreadUdpReceive()
        {
            threadUdpReceive = new Thread(UdpReceive);
            threadUdpReceive.IsBackground = true;
            threadUdpReceive.Priority = ThreadPriority.AboveNormal;
            threadUdpReceive.Start();

            threadUdpReceiveResource = new Thread(UdpReceiveResource);//资源包传输管道
            threadUdpReceiveResource.IsBackground = true;
            threadUdpReceiveResource.Priority = ThreadPriority.AboveNormal;
            threadUdpReceiveResource.Start();
        }
        /// <summary>
        /// UdpReceive and UdpSend read the field on every pass, so a replacement socket is picked
        /// up on their next use.
        /// </summary>
        public UdpClient VsUdp
        {
            get => vsUdp;
            set => vsUdp = value;
        }

        public UdpClient VsUdpResource
        {
            get => vsUdpResource;
            set => vsUdpResource = value;
        }
        #region 数据发送接收

        // 【底层】UDP数据接收
        private void UdpReceive()
        {
            string remoteHost = "";
            byte[] receiveBytes;
            // Receive overwrites this endpoint with the sender's address on each call.
            IPEndPoint iep1 = new IPEndPoint(IPAddress.Any, this.port);

            while (true)
            {
                try
                {
                    // A null socket is logged and checked again at once with no pause, so this
                    // loop spins until one is assigned.
                    if (vsUdp == null)
                    {
                        LogWrite.Add_log_common("vsUdp 为 null ");
                        continue;
                    }

                    if (vsUdp?.Client == null)
                    {
                        LogWrite.Add_log_common("vsUdp.Client 为 null ");
                        continue;
                    }

                    //当收到广播数据时,触发此句,并在里面填写数据内容(接收搜索后反馈的信息)
                    receiveBytes = vsUdp.Receive(ref iep1);//从另一方接收数据
                    // Only the sender's address is kept; the recorded port is this socket's local
                    // port.
                    remoteHost = iep1.Address.ToString();//另一方的ip地址

                    MesInfo mesInfo = new MesInfo()
                    {
                        data = receiveBytes,
                        remoteIP = remoteHost,
                        port = this.port
                    };
                    // Locked because DealMesInfo removes from the same list at the same time.
                    lock (RevInfoQueue) RevInfoQueue.Add(mesInfo);//收到的消息写入接收队列
                    autoreset.Set();
                }
                catch (SocketException sex)
                {
                    // Socket errors are logged and receiving continues.
                    LogWrite.Add_log_unusual(string.Format("udp的{0}端口接收线程发生SocketException异常,Message={1},异常信息={2}", this.port, sex.Message, sex));
                }
                catch (Exception ex)
                {
                    // Any other exception, such as the socket being disposed, ends this thread.
                    LogWrite.Add_log_unusual(string.Format("udp的{0}端口接收线程发生Exception异常,Message={1},异常信息={2}", this.port, ex.Message, ex));
                    break;
                }
            }
        }

        // 【底层】UDP数据接收2
        private void UdpReceiveResource()
        {
            string remoteHost = "";
            byte[] receiveBytes;
            // Same loop for the resource socket; its frames land in the same RevInfoQueue and are
            // told apart only by the recorded port.
            IPEndPoint iep2 = new IPEndPoint(IPAddress.Any, this.portResource);

            while (true)
            {
                try
                {
                    if (vsUdpResource == null)
                    {
                        LogWrite.Add_log_common("vsUdpResource 为 null  ");
                        continue;
                    }

                    if (vsUdpResource?.Client == null)
                    {
                        LogWrite.Add_log_common("vsUdpResource.Client 为 null  ");
                        continue;
                    }

                    //当收到广播数据时,触发此句,并在里面填写数据内容(接收搜索后反馈的信息)
                    receiveBytes = vsUdpResource.Receive(ref iep2);//从另一方接收数据
                    remoteHost = iep2.Address.ToString();//另一方的ip地址

                    MesInfo mesInfo = new MesInfo()
                    {
                        data = receiveBytes,
                        remoteIP = remoteHost,
                        port = this.portResource

                    };
                    lock (RevInfoQueue) RevInfoQueue.Add(mesInfo);//收到的消息写入接收队列
                    autoreset.Set();
                }
                catch (SocketException sex)
                {
                    LogWrite.Add_log_unusual(string.Format("udp的{0}端口接收线程发生SocketException异常,Message={1},异常信息={2}", this.portResource, sex.Message, sex));
                }
                catch (Exception ex)
                {

                    LogWrite.Add_log_unusual(string.Format("udp的{0}端口接收线程发生Exception异常,Message={1},异常信息={2}", this.portResource, ex.Message, ex));
                    break;
                }
            }
        }

        // 【底层】UDP数据发送
        private void UdpSend()
        {
            // Sends due entries in list order, counts each send and drops an entry once it has
            // been sent SendNumMax times; an exception escaping the loop ends the thread without
            // logging.
            try
            {
                while (true)
                {
                    // Count is read outside the lock; while the queue is non-empty the loop
                    // rescans without sleeping, and it sleeps 10 ms only when the queue is empty.
                    if (udpBuff.Count > 0)//这里假设会先发送的命令在主要都有数据的前提下，靠前的要尽量往前排
                    {
                        lock (udp_buff_lock)
                        {
                            // i is the count at the start of the pass and is decremented with n on
                            // each removal, so n lands on the next entry. Example: with three
                            // entries and the one at n = 1 removed, n becomes 0 then 1 and i
                            // becomes 2, so the former third entry is visited next.
                            for (int i = udpBuff.Count, n = 0; n < i; n++)
                            {
                                // A new entry starts with timemapcount equal to timemap, so it is
                                // sent on the first pass after it is queued.
                                if (udpBuff[n].timemapcount < udpBuff[n].timemap)//多长时间没有收到reply
                                    continue;
                                try
                                {
                                    if (udpBuff[n].remoteHost == "0.0.0.0")//离线的无效IP信息
                                    {
                                        udpBuff.RemoveAt(n);

                                        n--;
                                        i--;
                                        continue;
                                    }

                                    // With no resource socket, the entry stays queued, unsent and
                                    // uncounted, and is tried again on the next pass.
                                    if (vsUdpResource == null)
                                    {
                                        LogWrite.Add_log_common("vsUdpResource 为 null  ");
                                        continue;
                                    }

                                    if (vsUdpResource?.Client == null)
                                    {
                                        LogWrite.Add_log_common("vsUdpResource.Client 为 null  ");
                                        continue;
                                    }

                                    // A malformed host makes IPAddress.Parse throw; the general
                                    // catch below keeps the entry, so it is tried again on each
                                    // pass.
                                    IPEndPoint destination = new IPEndPoint(IPAddress.Parse(udpBuff[n].remoteHost), udpBuff[n].Port);

                                    if (vsUdp == null)//Socket is closed
                                    {
                                        IPEndPoint ipAnyPoint = new IPEndPoint(IPAddress.Parse(Header.localIp), port);
                                        vsUdp = new UdpClient(ipAnyPoint);
                                    }

                                    if (vsUdpResource == null)//Socket is closed
                                    {
                                        IPEndPoint ipAnyPoint = new IPEndPoint(IPAddress.Parse(Header.localIp), portResource);
                                        vsUdpResource = new UdpClient(ipAnyPoint);
                                    }

                                    //发送时的端口绑定
                                    if (udpBuff[n].Port == 8500 && vsUdp != null)
                                    { // 发包(udp请求包)
                                        // The socket is chosen by the destination port number,
                                        // 8500 for vsUdp and 8600 for vsUdpResource, whatever port
                                        // and portResource hold.
                                        vsUdp.Send(udpBuff[n].buf, udpBuff[n].nLength, destination);
                                    }
                                    else if (udpBuff[n].Port == 8600 && vsUdpResource != null)
                                    {
                                        vsUdpResource.Send(udpBuff[n].buf, udpBuff[n].nLength, destination);
                                    }
                                    else
                                    {
                                        // For any other port, only a log line is written; the
                                        // entry still counts as sent below and is retried or
                                        // dropped by the same rules.
                                        LogWrite.Add_log_unusual("无效的数据发送");
                                    }
                                    //发送时的端口绑定完成

                                    udpBuff[n].sendNum++;

                                    LogWrite.Add_log_common($"给IP为{udpBuff[n].remoteHost}第{udpBuff[n].sendNum}次发送{udpBuff[n].bufObj.payload.cmd}数据:{udpBuff[n].bufStr}");

                                    // The next send of this entry comes timemap milliseconds
                                    // later. Example: SendNumMax 3 and timemap 500 give a send at
                                    // once, a second after about 500 ms and a third after about
                                    // 1000 ms, then removal, unless a matching reply removes it
                                    // first.
                                    udpBuff[n].timemapcount = 0;

                                    UdpBuffer buffer = udpBuff[n];
                                    int resend_time = buffer.sendNum;
                                    // A reply queued with sendnum 1 is removed here right after
                                    // its only send.
                                    if (udpBuff[n].sendNum == udpBuff[n].SendNumMax)
                                    {
                                        udpBuff.RemoveAt(n);
                                        n--;
                                        i--;
                                    }
                                    // Reset after every send that did not throw, so the counter
                                    // holds consecutive failures.
                                    Header.SystemSendErrorCount = 0;
                                    // buffer still holds the entry after a removal, so the
                                    // callback also fires for the last send; BeginInvoke queues it
                                    // so it does not run under the udp_buff_lock held here.
                                    buffer.udp_pack_delegate?.BeginInvoke(resend_time, null, null);
                                }
                                catch (SocketException sex)
                                {
                                    // A socket error drops the entry, so it is not retried.
                                    LogWrite.Add_log_unusual($"【UdpSend-Socket】{sex}");
                                    udpBuff.RemoveAt(n);

                                    n--;
                                    i--;
                                    Header.SystemSendErrorCount++;
                                }
                                catch (Exception ex)
                                {
                                    // Other errors, including a bufObj with no payload failing at
                                    // the log line, leave the entry queued with its wait still
                                    // expired, so it is sent again on the next pass.
                                    LogWrite.Add_log_unusual($"【UdpSend-Exception】{ex}");
                                    Header.SystemSendErrorCount++;
                                }
                            }
                        }
                    }
                    else
                    {
                        Thread.Sleep(10);
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion
        #region 通信缓冲队列维护函数
        /// <summary>
        /// Queues a frame for UdpSend: sendnum becomes SendNumMax, delaytime the resend interval in
        /// milliseconds, and magic the key replies are matched on; fun runs after each send and
        /// fun_success when a matching reply arrives.
        /// </summary>
        public static void CreatUdpBuff(byte[] sendBuff, int datalength, string remoteIP, int Port, int sendnum, int delaytime, int sequence, string magic, Udp_Pack_Delegate fun, Udp_Pack_ReceiveSuccess fun_success)
        {
            try
            {
                lock (udp_buff_lock)
                {
                    UdpBuffer tmp = new UdpBuffer();
                    tmp.sendNum = 0;
                    tmp.remoteHost = remoteIP;
                    tmp.Port = Port;
                    // A datalength above 1520 makes Array.Copy throw; the catch below then shows a
                    // message box and nothing is queued.
                    tmp.buf = new Byte[1520];
                    Array.Copy(sendBuff, 0, tmp.buf, 0, datalength);
                    // bufStr and bufObj are built from the whole sendBuff rather than the first
                    // datalength bytes; UdpSend uses them for logging.
                    tmp.bufStr = Encoding.UTF8.GetString(sendBuff);
                    tmp.bufObj = JsonConvert.DeserializeObject<BaseReq<object>>(tmp.bufStr);
                    tmp.nLength = datalength;
                    tmp.SendNumMax = sendnum;
                    tmp.timemap = delaytime;
                    // Starting the counter at the full wait makes the first send immediate.
                    tmp.timemapcount = delaytime;
                    tmp.udp_pack_delegate = fun;
                    tmp.success_delegate = fun_success;
                    tmp.magic = magic;
                    udpBuff.Add(tmp);
                }
            }
            catch (Exception exea)
            {
                // Failures, including text that is not JSON, appear only as a message box; the
                // caller gets no signal.
                MessageBox.Show(exea.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Writes each byte as two uppercase hex digits in order; null or an empty array gives an
        /// empty string.
        /// </summary>
        public static string ToHexString(byte[] bytes) // 0xae00cf => "AE00CF" [bytes]to[hex字符串]
        {
            string hexString = string.Empty;
            if (bytes != null)
            {
                StringBuilder strB = new StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    strB.Append(bytes[i].ToString("X2"));
                }
                hexString = strB.ToString();
            }
            return hexString;
        }

        #region 上报事件分发
        /// <summary>
        /// Sole consumer of RevInfoQueue. Count and index 0 are read without the lock: the
        /// receivers only append and only this thread removes, so the front item stays in place,
        /// and only the removal itself is locked.
        /// </summary>
        private void DealMesInfo()
        {
            while (true)
            {
                // Blocks only when the queue is empty; items that arrive during a pass are handled
                // in the next pass.
                if (RevInfoQueue.Count == 0)
                {
                    autoreset.WaitOne();//进入等待直到有值为止
                }
                {
                    // Each pass handles only the items present when it began, always taking the
                    // front one.
                    int count = RevInfoQueue.Count;
                    for (int i = 0; i < count; i++)
                    {
                        // A failure in one frame is logged and the loop moves on, so one bad
                        // datagram does not stop the consumer.
                        if (RevInfoQueue[0] != null)
                        {
                            try
                            {
                                Revtask_deal(RevInfoQueue[0]);
                            }
                            catch (Exception ex)
                            {
                                string tmpData = RevInfoQueue[0].ToString();
                                LogWrite.Add_log_unusual(string.Format("处理接收线程的数据出错!数据为={0},Message={1},信息信息为={2}", tmpData, ex.Message, ex.ToString()));
                            }
                        }
                        // Revtask_deal 方法中没有提供文件，添加到文件缓冲队列中
                        if (IsResourceFileStop(RevInfoQueue[0]))
                        {
                            var tmp = RevInfoQueue[0];
                            // Only the first resourceFileStop frame per remote IP and port is
                            // kept; later ones from the same pair are skipped, and this class
                            // never removes entries.
                            var existedFileInfo = file_RevInfoQueue.Where(w => w != null && w.remoteIP == tmp.remoteIP && w.port == tmp.port).FirstOrDefault();
                            if (existedFileInfo == null)
                            {
                                file_RevInfoQueue.Add(tmp);
                            }
                        }
                        // The front item is removed only after both checks, under the lock the
                        // receivers take when appending.
                        lock (RevInfoQueue) RevInfoQueue.RemoveAt(0);
                    }
                }
            }
        }

        /// <summary>
        /// Parses the frame a second time; a parse failure or a missing payload counts as not
        /// resourceFileStop.
        /// </summary>
        private static bool IsResourceFileStop(MesInfo info)
        {
            if (info?.data == null)
            {
                return false;
            }
            try
            {
                var pack = JsonConvert.DeserializeObject<BaseResp<object>>(Encoding.UTF8.GetString(info.data));
                return pack?.payload?.cmd == "resourceFileStop";
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
        #region 各种事件的反馈
        /// <summary>
        /// Notifies the waiting entry without removing it, so later replies with the same requestId
        /// also reach its success callback until the entry has been sent SendNumMax times.
        /// </summary>
        private void dealSearchDevicesReply(object mybuff)
        {
            var mybuffPack = mybuff as myobject;
            //终端的匹配函数(每收到反馈后会检索缓冲区的魔数)
            Notify_udp_buf_Success(mybuffPack.data.requestId, mybuffPack.myIP, mybuffPack.data, mybuffPack.mybuff);
        }
        /// <summary>
        /// Fires the entry's success callback and removes the entry, which stops its resends.
        /// </summary>
        private void dealCommonReply(object mybuff)
        {
            //终端的匹配函数(每收到反馈后会检索缓冲区的魔数)
            var mybuffPack = mybuff as myobject;
            Remove_udp_buf_Success(mybuffPack.data.requestId, mybuffPack.myIP, mybuffPack.data, mybuffPack.mybuff);
        }

        // 【缓冲区数据管理 】所有通信信息收发管理,用来保证所有通信信息的可靠和稳定
        public static void Remove_udp_buf(string magic)
        {
            // Removes the first entry with this magic without calling its callbacks; if no entry
            // matches, nothing happens.
            lock (udp_buff_lock)//锁住后其他线程无法访问
            {
                for (int i = 0; i < udpBuff.Count; i++)
                {
                    if (udpBuff[i].magic == magic)
                    {
                        udpBuff.RemoveAt(i);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Only the first match is handled; its callback gets the entry object even though the
        /// entry leaves udpBuff immediately after.
        /// </summary>
        public static void Remove_udp_buf_Success(string magic, string destip, BaseReq<object> buff, string data)
        {
            lock (udp_buff_lock)
            {
                for (int i = 0; i < udpBuff.Count; i++)
                {
                    if (udpBuff[i].magic == magic)
                    {
                        udpBuff[i].success_delegate?.BeginInvoke(udpBuff[i], destip, buff, data, null, null);
                        udpBuff.RemoveAt(i);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Leaves the entry queued, so resends continue and later matching replies trigger the
        /// callback again.
        /// </summary>
        public static void Notify_udp_buf_Success(string magic, string destip, BaseReq<object> buff, string data)
        {
            lock (udp_buff_lock)
            {
                for (int i = 0; i < udpBuff.Count; i++)
                {
                    if (udpBuff[i].magic == magic)
                    {
                        udpBuff[i].success_delegate?.BeginInvoke(udpBuff[i], destip, buff, data, null, null);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the index of the first entry with this magic, or -1; UdpSend and the reply
        /// handlers can remove entries once the lock is released, so the index may no longer point
        /// to that entry.
        /// </summary>
        public int Search_udp_buf_index(string search_string)
        {
            lock (udp_buff_lock)
            {
                for (int i = 0; i < udpBuff.Count; i++)
                {
                    if (udpBuff[i].magic == search_string)
                        return i;
                }
            }
            return -1;
        }

        #endregion

        /// <summary>
        /// Entries already due are left alone. Example: with timemap 120, timemapcount goes 50, 100
        /// and then 150 after three ticks, so that entry is sent again about 150 ms after its last
        /// send.
        /// </summary>
        private void UdpTimer_Tick(object sender, EventArgs e)
        {
            lock (udp_buff_lock)
            {
                for (int i = 0; i < udpBuff.Count; i++)
                {
                    if (udpBuff[i].timemapcount < udpBuff[i].timemap)
                    {
                        udpBuff[i].timemapcount += 50;//对是否到达缓存时长阈值进行管理
                    }
                }
            }
        }

        #region IDisposable 成员
        /// <summary>
        /// Each socket is closed before its receive thread is aborted. The timer is stopped but not
        /// disposed, and entries in the static udpBuff stay queued.
        /// </summary>
        public void Dispose()
        {
            LogWrite.Add_log_common($"【Dispose】UDP已经被释放");
            vsUdp.Close();
            vsUdp.Dispose();
            threadUdpReceive.Abort();

            vsUdpResource.Close();
            vsUdpResource.Dispose();
            threadUdpReceiveResource.Abort();

            timer.Stop();
            threadUdpSend.Abort();
            DealRevMesInfo.Abort();
        }
        #endregion
    }
}
