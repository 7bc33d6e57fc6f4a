using System.Collections.Generic;

namespace SyvaNix.Models
{
    /// <summary>
    /// A group of side menu rows under its header.
    /// </summary>
    public class HomeItemGroup : List<HomeMenuItem>
    {
        public HomeItemGroup(string longName, string shortName)
        {
            LongName = longName;
            ShortName = shortName;
        }

        public string LongName { get; }
        public string ShortName { get; }
    }
}
