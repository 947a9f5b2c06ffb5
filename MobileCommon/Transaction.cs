/*
 * Records one wallet transaction, with isWinning derived from Total rather than from the value
 * assigned to it.
 */
using System;

namespace MobileCommon
{
    public class Transaction
    {
        public int ID { get; set; }
        public DateTime Date { get; set; }
        public int TransactionTypeID { get; set; }
        public string Game { get; set; }
        public decimal Total { get; set; }
        public string WalletTransactionTitle { get; set; }

        private bool _isWinning;
        public bool isWinning
        {
            get
            {
                return _isWinning;
            }
            // The assigned value is ignored: with Total at 5, setting false stores true. Total
            // must be set first, because changing it later leaves the flag as it was.
            set
            {
                if (Total > 0)
                {
                    _isWinning = true;
                }
                else
                {
                    _isWinning = false;
                }
            }
        }
    }
}
