using System;

namespace Mobile.Models
{
    /// <summary>
    /// The logged-in user: the token's claims and the balance the server last sent.
    /// </summary>
    public class Bo2User
    {
        public Guid id { get; set; }
        public int IdUsuario { get; set; }
        public string name { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string title { get; set; }
        public dynamic balance { get; set; }
    }
}
