/*
 * Holds the reply to a device search: the same envelope fields as SearchReq, from version through
 * type, plus a list of ProtocolsItem entries, each giving a type, port and service.
 */
using System.Collections.Generic;

namespace WpfAppUpdate.Search.Models
{
    /// <summary>
    /// GVS下发搜索响应
    /// </summary>
    public class SearchResp
    {
        public string version { get; set; }
        public string head { get; set; }
        public string randomNum { get; set; }
        public string securityKey { get; set; }
        public string requestId { get; set; }
        public long timestamp { get; set; }
        public string sourceAddr { get; set; }
        public string destAddr { get; set; }
        public string cmd { get; set; }
        public int type { get; set; }
        public List<ProtocolsItem> protocols { get; set; }
    }
}
