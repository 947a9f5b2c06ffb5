/*
 * Request body carrying a list of integer tempIdMods and a jazik string.
 */
using System;
using System.Collections.Generic;

namespace MobileCommon
{
    public class TempTicketsRequest
    {
        public List<Int32> tempIdMods { get; set; }
        public string jazik { get; set; }
    }
}
