/*
 * Describes a payment plan period with its annual interest, date and terminal code.
 */
using System;

namespace ViewModels
{
    public class FlexiPaymentViewModel
    {
        public int Period { get; set; }
        /// <summary>
        /// Read-only and computed on each read, for example Period 12 gives "12 Meses".
        /// </summary>
        public string PeriodText { get { return Period + " Meses"; } }
        public double AnnualInterest { get; set; }
        public DateTime Date { get; set; }
        public int TpvCode { get; set; }
    }
}
