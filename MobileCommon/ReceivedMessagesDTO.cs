/*
 * Holds a list of MessageDTO items, a NotReadMessages count and four string fields, with no logic
 * linking them.
 */
using System;
using System.Collections.Generic;

namespace MobileCommon
{
    public class ReceivedMessagesDTO
    {
        public String ListMessagesToString { get; set; }
        public String HiddenMessagesContent { get; set; }
        public String FirstMessageTitle { get; set; }
        public String FirstMessageOpen { get; set; }
        public int NotReadMessages { get; set; }
        public List<MessageDTO> Messages { get; set; }
    }
}
