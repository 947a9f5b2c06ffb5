/*
 * Answer to a ban check; a new instance means no ban.
 */
using System;

namespace Mobile.Models
{
    public class UserBansResult
    {
        public bool HasBettingBan { get; set; }
        public bool IsTemporaryBan { get; set; }
        public DateTime? ActiveTo { get; set; }
    }
}
