/*
 * Maps file-kind names to indices 0 to 8. The keys match SendTypeEnum member names but not their
 * numbers; for example, Logo is 11 there and 1 here.
 */
using System.Collections.Generic;

namespace WpfAppUpdate.ComEnum
{
    public class ResourceType
    {
        public static Dictionary<string, int> resourceTypeKeyValues = new Dictionary<string, int>
             {
                 { "AddressBook",0},
                 { "Logo",1},
                 { "BootLogo",2},
                 { "Screensaver",3},
                 { "Wallpaper",4},
                 { "Ringtone",5},
                 { "DevConfig",6},
                 { "SmarthomeConfig",7},
                 { "NameList",8}

             };
    }
}
