/*
 * Page paths kept as string constants in three forms. A bare form is one page name. A relative
 * form puts the page after a NavigationPage segment. An absolute form starts with a scheme and
 * host, then lists the page segments. Most names starting with Absolute pair with a relative
 * constant whose value forms the tail of theirs, and the pairs are spread through the class.
 */
namespace SyvaNix.Helpers
{
    public class NavigationConstants
    {

        public const string Login = "LoginPage";
        /// <summary>
        /// This value is absolute but has no RootMasterDetailPage segment: IntroductionPage comes
        /// after NavigationPage, right after the host.
        /// </summary>
        public const string Introduction = "Renlevex://ZonaComercios/NavigationPage/IntroductionPage";
        /// <summary>
        /// A bare name like this is a single segment with no NavigationPage before it.
        /// </summary>
        public const string CreateIncidence = "CreateIncidencePage";
        public const string Manuals = "NavigationPage/ManualsPage";
        /// <summary>
        /// An absolute value is the scheme and host, then "RootMasterDetailPage/", then the
        /// relative value. For example, Manuals "NavigationPage/ManualsPage" becomes
        /// "…/RootMasterDetailPage/NavigationPage/ManualsPage".
        /// </summary>
        public const string AbsoluteManuals = "Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/ManualsPage";
        public const string AbsoluteHome = "Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/HomePage";
        /// <summary>
        /// This is the AbsoluteOperativeAttention value with "/" and the bare
        /// OperativeAttentionDetail name appended, so it holds two page segments after
        /// NavigationPage.
        /// </summary>
        public const string AbsoluteOperativeAttentionDetail = "Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/OperativeAttentionPage/OperativeAttentionDetailPage";

        //Menu
        public const string Home = "NavigationPage/HomePage";
        /// <summary>
        /// Named AbsolutIncidences as it stands; it is the absolute form of Incidences below.
        /// </summary>
        public const string AbsolutIncidences = "Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/IncidentPage";
        public const string Incidences = "NavigationPage/IncidentPage";
        public const string IncidenceDetail = "IncidenceDetailPage";
        /// <summary>
        /// Absolute, like Introduction, with no RootMasterDetailPage segment.
        /// </summary>
        public const string ChangePassword = "Renlevex://ZonaComercios/NavigationPage/ChangePasswordPage";
        public const string FAQ = "NavigationPage/FAQPage";
        public const string AbsoluteFAQ = "Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/FAQPage";
        public const string FAQDetailPage = "FAQDetailPage";

        public const string AbsoluteOperativeAttention = "Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/OperativeAttentionPage";
        public const string OperativeAttention = "NavigationPage/OperativeAttentionPage";
        public const string OperativeAttentionDetail = "OperativeAttentionDetailPage";
        public const string CreateOperativeAttention = "CreateOperativeAttentionPage";
        /// <summary>
        /// The absolute form of Messages, which is declared further down.
        /// </summary>
        public const string AbsoluteMessages = "Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/MessagePage";

        public const string AbsoluteTickets = "Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/TicketPage";
        public const string Tickets = "NavigationPage/TicketPage";

        public const string Messages = "NavigationPage/MessagePage";
        public const string MessageDetail = "MessageDetailPage";
        public const string Users = "NavigationPage/UsersPage";
        public const string AbsoluteUsers = "Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/UsersPage";

        public const string Poll = "PollPage";
        public const string TicketForm = "TicketFormPage";


        public const string PollTechnicalAttention = "PollTechnicalAttentionPage";
        public const string ValidateTechnician = "NavigationPage/ValidateTechnicianPage";
        public const string AbsoluteValidateTechnician = "Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/ValidateTechnicianPage";
        public const string TechnicianPofile = "TechnicianPofilePage";

        public const string SuppliesRequest = "NavigationPage/SuppliesRequestPage";
        public const string SuppliesRequestDetail = "SuppliesRequestDetailPage";
        public const string AbsoluteSuppliesRequest = "Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/SuppliesRequestPage";

        public const string FlexiPaymentSimulator = "NavigationPage/FlexiPaymentSimulatorPage";
        public const string AbsoluteFlexiPaymentSimulator = "Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/FlexiPaymentSimulatorPage";
        public const string CreateNewSupplieRequest = "CreateNewSupplieRequestPage";

        public const string FlexiPaymentSimulatorResult = "FlexiPaymentSimulatorResultPage";
        public const string SuppliesRequestType = "SuppliesRequestTypePage";
        public const string ShippingInformation = "ShippingInformationPage";
        /// <summary>
        /// These three constants keep the Page suffix in their names, and their values equal their
        /// names.
        /// </summary>
        public const string OfficePage = "OfficePage";
        public const string ConfirmationShippingPage = "ConfirmationShippingPage";
        public const string ConfirmationProductPage = "ConfirmationProductPage";

    }
}
