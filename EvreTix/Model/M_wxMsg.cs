using System;

namespace EvreTix.Model
{
    /// <summary>
    /// One auto-reply record (table wxMsg).
    /// </summary>
    public class M_wxMsg
    {
        public int ID { get; set; }
        /// <summary>0 preset reply, 1 site reply, 3 multi-picture news.</summary>
        public int Type { get; set; }
        /// <summary>The received message type: text, image, location or link.</summary>
        public new string GetType { get; set; }
        /// <summary>The reply's message type: text, news, music, image or video.</summary>
        public string MsgType { get; set; }
        public string Keys { get; set; }
        public string Content { get; set; }
        public string Title { get; set; }
        public string ObjUrl { get; set; }
        public string LinkUrl { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
