/*
 * One protocol entry: type, port and service, all held as strings.
 */
namespace WpfAppUpdate.Search.Models
{
    public class ProtocolsItem
    {
        public string type { get; set; }
        public string port { get; set; }
        public string service { get; set; }
    }
}
