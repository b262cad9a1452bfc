/*
 * Three wrappers holding the same ErrorCodeTable row type, differing only in class and property
 * name.
 */
using ZenreNex.Data.BL;
using System.Collections.Generic;

namespace ZenreNex.Data
{
    public class MVErrorCodeLists
    {
        public List<ErrorCodeTable> MVErrorCodeList { get; set; }
    }

    public class HPErrorCodeLists
    {
        public List<ErrorCodeTable> HPErrorCodeList { get; set; }
    }

    public class IRErrorCodeLists
    {
        public List<ErrorCodeTable> IRErrorCodeList { get; set; }
    }
}
