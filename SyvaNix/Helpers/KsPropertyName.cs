/*
 * Holds string constants whose values are their own names, produced by nameof, for raising and
 * matching change notifications without typing the text by hand.
 */
namespace SyvaNix.Helpers
{
    /// <summary>
    /// Property names the view models raise their change notifications with.
    /// </summary>
    public static class KsPropertyName
    {
        /// <summary>
        /// Each value equals its identifier; for example, BankOfficeList is "BankOfficeList".
        /// Renaming a constant changes its string too, so any notification or binding that spells
        /// the name out must change with it.
        /// </summary>
        public const string BankOfficeList = nameof(BankOfficeList);
        public const string BankOfficeListPaging = nameof(BankOfficeListPaging);
        public const string DefaultBankOffice = nameof(DefaultBankOffice);
        public const string IsListEmpty = nameof(IsListEmpty);
        public const string IsListVisible = nameof(IsListVisible);
        public const string IsNotVisibleDefault = nameof(IsNotVisibleDefault);
        public const string IsPullRefreshEnabled = nameof(IsPullRefreshEnabled);
        public const string IsVisibleDefault = nameof(IsVisibleDefault);
        public const string ListHeight = nameof(ListHeight);
        public const string OnElementSelected = nameof(OnElementSelected);
        public const string OnGetDataCommand = nameof(OnGetDataCommand);
        public const string PageSize = nameof(PageSize);
        public const string SearchCommand = nameof(SearchCommand);
        public const string SearchText = nameof(SearchText);
        public const string SendCommand = nameof(SendCommand);
        public const string SendCommandDefault = nameof(SendCommandDefault);
    }
}
