/*
 * Holds a ticket payload whose rows are TiketParoviJSMin objects kept in an ObservableCollection,
 * so a bound list sees rows added or removed. Each row has up to three slots. Setting K1, K2 or K3
 * passes the text through FormatOddCommon.ConvertTo4Digit, raises change events for the value and
 * its style, and sets IsUploadVisible by comparing against the matching K?Initial. K1Style to
 * K3Style compare the current value with the initial one and return -1, 0, 1 or 2. Set the
 * K?Initial values before the K values, because the K setters read them and nothing recomputes
 * IsUploadVisible when an initial value changes later.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace MobileCommon
{
    public class TiketJSMin
    {
        public decimal Uplata { get; set; }
        public int BrPar { get; set; }
        public int Fiks { get; set; }
        public string Sis { get; set; }
        public string AuthorizationToken { get; set; }
        public ObservableCollection<TiketParoviJSMin> tiketParovi { get; set; }
        public int betType { get; set; }
        public string uuid { get; set; }
        public string lng { get; set; }
        public int vaucherID { get; set; }
        public bool IsFreeBet { get; set; }
    }

    public class TiketParoviJSMin : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The K setters call this twice, once for the value and once for its style, so a view also
        /// re-reads the computed K?Style.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// These plain auto-properties raise no change events.
        /// </summary>
        public bool IsDropped { get; set; }
        public List<TipoviTempOrderList> tipoviTemp { get; set; }
        public string LN { get; set; }
        public DateTime DI { get; set; }
        public string Pocetok { get; set; }
        public string Sifra { get; set; }
        public string PN { get; set; }
        public int PID { get; set; }
        public string T1 { get; set; }
        public decimal G1 { get; set; }
        public decimal G2 { get; set; }
        public decimal G3 { get; set; }
        /// <summary>
        /// Holds text that has already been through ConvertTo4Digit; the getter passes it through
        /// again on every read.
        /// </summary>
        private string _k1;
        public string K1
        {
            get { return MobileCommon.Helpers.FormatOddCommon.ConvertTo4Digit(_k1); }

            set
            {
                // IsUploadVisible is assigned only after both notifications and raises no event
                // itself, so K1 listeners run before it changes.
                _k1 = MobileCommon.Helpers.FormatOddCommon.ConvertTo4Digit(value);
                OnPropertyChanged("K1");
                OnPropertyChanged("K1Style");
                // Upload shows when the two values are numerically equal, or when the stored text
                // is exactly "0.00". Parsing is invariant, so "2.10" equals "2.1", and a null
                // K1Initial converts to 0. Text that is not numeric throws FormatException. Unlike
                // K1Style, which treats any zero value as 2, this check only matches the literal
                // text "0.00".
                if (Convert.ToDecimal(_k1, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToDecimal(K1Initial, System.Globalization.CultureInfo.InvariantCulture) || _k1 == "0.00")
                {
                    IsUploadVisible = true;
                }
                else
                {
                    IsUploadVisible = false;
                }
            }
        }
        /// <summary>
        /// Editing starts enabled.
        /// </summary>
        private bool isEditEnabled = true;
        public bool IsEditEnabled
        {
            get { return isEditEnabled; }
            set
            {
                isEditEnabled = value;
                OnPropertyChanged("IsEditEnabled");
            }
        }

        public string IN1 { get; set; }
        public string TP1 { get; set; }
        public string T2 { get; set; }

        private string _k2;
        public string K2
        {
            get { return MobileCommon.Helpers.FormatOddCommon.ConvertTo4Digit(_k2); }

            set
            {
                _k2 = MobileCommon.Helpers.FormatOddCommon.ConvertTo4Digit(value);
                OnPropertyChanged("K2");
                OnPropertyChanged("K2Style");
                // Same rule as K1, compared against K2Initial.
                if (Convert.ToDecimal(_k2, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToDecimal(K2Initial, System.Globalization.CultureInfo.InvariantCulture) || _k2 == "0.00")
                {
                    IsUploadVisible = true;
                }
                else
                {
                    IsUploadVisible = false;
                }
            }
        }

        public string IN2 { get; set; }
        public string TP2 { get; set; }
        public string T3 { get; set; }
                
        private string _k3;
        public string K3
        {
            get { return MobileCommon.Helpers.FormatOddCommon.ConvertTo4Digit(_k3); }

            set
            {
                _k3 = MobileCommon.Helpers.FormatOddCommon.ConvertTo4Digit(value);
                OnPropertyChanged("K3");
                OnPropertyChanged("K3Style");
                // Same rule as K1, compared against K3Initial.
                if (Convert.ToDecimal(_k3, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToDecimal(K3Initial, System.Globalization.CultureInfo.InvariantCulture) || _k3 == "0.00")
                {
                    IsUploadVisible = true;
                }
                else
                {
                    IsUploadVisible = false;
                }
            }
        }
        public Int32 T1ID { get; set; }
        public int TID1 { get; set; }
        public int TID2 { get; set; }
        public int TID3 { get; set; }
        public int T2ID { get; set; }
        public int T3ID { get; set; }
        public string IN3 { get; set; }
        public string TP3 { get; set; }

        /// <summary>
        /// The header field is public, so writing it directly skips the Header notification.
        /// </summary>
        public string header;
        public string Header
        {
            get { return header; }
            set
            {
                header = value;
                OnPropertyChanged("Header");
            }
        }

        private bool isButtonVisable;
        public bool IsButtonVisable
        {
            get { return isButtonVisable; }
            set
            {
                isButtonVisable = value;
                OnPropertyChanged("IsButtonVisable");
            }
        }

        private bool isDeleteButtonVisable;
        public bool IsDeleteButtonVisable
        {
            get { return isDeleteButtonVisable; }
            set
            {
                isDeleteButtonVisable = value;
                OnPropertyChanged("IsDeleteButtonVisable");
            }
        }

        /// <summary>
        /// The delete button starts enabled, while both visibility flags start false.
        /// </summary>
        private bool isDeleteButtonEnabled = true;
        public bool IsDeleteButtonEnabled
        {
            get { return isDeleteButtonEnabled; }
            set
            {
                isDeleteButtonEnabled = value;
                OnPropertyChanged("IsDeleteButtonEnabled");
            }
        }

		/// <summary>
		/// A private auto-property serves as the backing store for IsHeader.
		/// </summary>
		private bool isHeader { get; set; }
        public bool IsHeader
        {
            get { return isHeader; }
            set
            {
                isHeader = value;
                OnPropertyChanged("IsHeader");
            }
        }


        private bool inSystem;
        public bool InSystem
        {
            get { return inSystem; }
            set
            {
                inSystem = value;
                OnPropertyChanged("InSystem");
            }
        }

        private int systemNumber;
        public int SystemNumber
        {
            get { return systemNumber; }
            set
            {
                systemNumber = value;
                OnPropertyChanged("SystemNumber");
            }
        }

        private string systemStr;
        public string SystemStr
        {
            get { return systemStr; }
            set
            {
                systemStr = value;
                OnPropertyChanged("SystemStr");
            }
        }

        private bool isLive;
        public bool IsLive
        {
            get { return isLive; }
            set
            {
                isLive = value;
                OnPropertyChanged("IsLive");
            }
        }

        /// <summary>
        /// Setting an initial value notifies only its own name. K1Style and IsUploadVisible stay as
        /// they were until K1 is set again.
        /// </summary>
        private string k1Initial;
        public string K1Initial
        {
            get { return k1Initial; }
            set
            {
                k1Initial = value;
                OnPropertyChanged("K1Initial");
            }
        }
        private string k2Initial;
        public string K2Initial
        {
            get { return k2Initial; }
            set
            {
                k2Initial = value;
                OnPropertyChanged("K2Initial");
            }
        }
        private string k3Initial;
        public string K3Initial
        {
            get { return k3Initial; }
            set
            {
                k3Initial = value;
                OnPropertyChanged("K3Initial");
            }
        }

        /// <summary>
        /// Returns 0 if either text is empty or the two values are equal. It returns 2 if the
        /// current value is zero, 1 if it rose above the initial value and -1 if it fell below. For
        /// example, with initial 1.80, a current 2.00 gives 1, 1.50 gives -1 and 0.00 gives 2.
        /// </summary>
        public int K1Style
        {
            get
            {
                if (String.IsNullOrEmpty(K1) || String.IsNullOrEmpty(K1Initial))
                {
                    return 0;
                }
                decimal k1i = Convert.ToDecimal(K1Initial, System.Globalization.CultureInfo.InvariantCulture);
                decimal k1 = Convert.ToDecimal(K1, System.Globalization.CultureInfo.InvariantCulture);
                // The zero check runs before the comparison, so zero yields 2 even when the
                // initial value is also zero.
                if (k1 == 0.00m)
                {
                    return 2;
                }
                else if (k1i == k1)
                    return 0;
                else if (k1i < k1)
                    return 1;
                else
                    return -1;
            }

        }

        /// <summary>
        /// Same codes as K1Style, using K2 and K2Initial.
        /// </summary>
        public int K2Style
        {
            get
            {
                if (String.IsNullOrEmpty(K2) || String.IsNullOrEmpty(K2Initial))
                {
                    return 0;
                }
                decimal k2i = Convert.ToDecimal(K2Initial, System.Globalization.CultureInfo.InvariantCulture);
                decimal k2 = Convert.ToDecimal(K2, System.Globalization.CultureInfo.InvariantCulture);
                if (k2 == 0.00m)
                {
                    return 2;
                }
                else if (k2i == k2)
                    return 0;
                else if (k2i < k2)
                    return 1;
                else
                    return -1;
            }
        }

        /// <summary>
        /// Same codes as K1Style, using K3 and K3Initial.
        /// </summary>
        public int K3Style
        {
            get
            {
                if (String.IsNullOrEmpty(K3) || String.IsNullOrEmpty(K3Initial))
                {
                    return 0;
                }
                decimal k3i = Convert.ToDecimal(K3Initial, System.Globalization.CultureInfo.InvariantCulture);
                decimal k3 = Convert.ToDecimal(K3, System.Globalization.CultureInfo.InvariantCulture);
                if (k3 == 0.00m)
                {
                    return 2;
                }
                else if (k3i == k3)
                    return 0;
                else if (k3i < k3)
                    return 1;
                else
                    return -1;
            }
        }

        /// <summary>
        /// This auto-property raises no change event, so a bound view sees a new value only when it
        /// reads the property again.
        /// </summary>
        public bool IsUploadVisible { get; set; }


        /// <summary>
        /// A fixed height that does not depend on the row's contents.
        /// </summary>
        public int CellHeight
        {
            get
            {
                return 10;
            }
        }
        /// <summary>
        /// Chooses the row height from the values returned by the K2 and K3 getters. Both non-null
        /// gives 75 and K2 alone gives 60. Anything else gives 45, including K3 set without K2.
        /// </summary>
        public int HeightItem
        {
            get
            {
                if (K2 != null && K3 != null)
                {
                    return 75;
                }
                else if (K2 != null && K3 == null)
                {
                    return 60;
                }
                else
                    return 45;
            }
        }
    }

}
