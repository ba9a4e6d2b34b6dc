/*
 * Direction of a search frame: 0 is Request, 1 is Reply.
 */
using Newtonsoft.Json;

namespace WpfAppUpdate.Search.Models
{
    public enum SearchTypeEnum
    {
        Request = 0,
        Reply = 1
    }
}
