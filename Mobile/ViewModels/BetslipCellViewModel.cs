/*
 * Holds the bindable state of one bet-slip row, and every property setter goes through SetProperty
 * so that bound views are notified of changes. The constructor takes the header text and the
 * header and cell visibility from its arguments, and fills the match names, tip, odds and market
 * with fixed values that callers can overwrite afterwards.
 */
using MvvmHelpers;
using System;

namespace Mobile.ViewModels
{
   public class BetslipCellViewModel : BaseViewModel
    {
        #region Defining fields and properties need for functionality
        /// <summary>
        /// SetProperty raises PropertyChanged only when the new value differs from the stored one.
        /// </summary>
        private string name1;
        public string Name1
        {
            get => name1;
            set => SetProperty(ref name1, value);
        }

        private string name2;
        public string Name2
        {
            get => name2;
            set => SetProperty(ref name2, value);
        }

        private string type;
        public string Type
        {
            get => type;
            set => SetProperty(ref type, value);
        }

        private string tip;
        public string Tip
        {
            get => tip;
            set => SetProperty(ref tip, value);
        }

        private double amount;
        public double Amount
        {
            get => amount;
            set => SetProperty(ref amount, value);
        }

        private bool isButtonVisable;
        public bool IsButtonVisable
        {
            get => isButtonVisable;
            set => SetProperty(ref isButtonVisable, value);
        }

        private bool isHeader;
        public bool IsHeader
        {
            get => isHeader;
            set => SetProperty(ref isHeader, value);
        }

        private bool isCell;
        public bool IsCell
        {
            get => isCell;
            set => SetProperty(ref isCell, value);
        }

        private string header;
        public string Header
        {
            get => header;
            set => SetProperty(ref header, value);
        }


        private bool inSystem;
        public bool InSystem
        {
            get => inSystem;
            set => SetProperty(ref inSystem, value);
        }

        private int systemNumber;
        public int SystemNumber
        {
            get => systemNumber;
            set => SetProperty(ref systemNumber, value);
        }

        /// <summary>
        /// IsHeader and IsCell are set independently, so one instance can show as a header row, a
        /// cell row, both or neither. SystemNumber is not set and stays at 0.
        /// </summary>
        public BetslipCellViewModel(bool headerVisability, bool cellVisability, string headerName)
        {
            Header = headerName;
            // These values do not depend on the arguments, so every new instance shows the same
            // match until a caller replaces them.
            Name1 = "Sevilla (W)";
            Name2 = "Valencia (W)";
            Tip = "1X";
            Amount = 1.82;
            Type = "Double Chance";
            IsButtonVisable = false;
            IsHeader = headerVisability;
            IsCell = cellVisability;
            InSystem = false;
        }


        #endregion
    }
}
