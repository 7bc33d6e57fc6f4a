namespace App.Models
{
    /// <summary>
    /// Clase donde se encuentran todas las paginas del APP y las constantes asociadas.
    /// </summary>
    public enum AppPage
    {
        /// <summary>
        /// Values are explicit so stored or compared page numbers stay fixed; append new pages at
        /// the end instead of renumbering.
        /// </summary>
        Home = 0,
        Incidences = 1,
        IncidencesDetail = 2,
        OperativeAttentionDetail = 3,
        FAQ = 4,
        OperativeConsults = 5,
        TechnisianValidation = 6,
        Users = 7,
        Messages = 8,
        SuppliesRequests = 9,
        SuppliesRequestsDetail = 10,
        FlexiPayment = 11,
        Manuals = 12,
        /// <summary>
        /// Logout is listed as a page although it acts as an action.
        /// </summary>
        Logout = 13,
        Introduction = 14,
        Login = 15,
        ChangePassword = 16,
        Tickets = 17,
        TicketForm = 18,

        /// <summary>
        /// Other names of the pages above, as the view models record them.
        /// </summary>
        Account = ChangePassword,
        INC = Incidences,
        MyIncidences = Incidences,
        IncidenceList = IncidencesDetail,
        CreateOperativeAttention = OperativeConsults,
        PollTechnicalAttention = OperativeConsults,
        FAQPage = FAQ,
        VerifyTechnicion = TechnisianValidation,
        SuppliesRequest = SuppliesRequests,
        Supplies = SuppliesRequests,
        ShippingInfo = SuppliesRequests,
        ShippymentInformation = SuppliesRequests,
        Office = SuppliesRequests,
        SuppliesRequestDetail = SuppliesRequestsDetail,
        FlexiPaymentSimulatorPage = FlexiPayment,
        FlexiPaymentsSimulatorResult = FlexiPayment,
        Training = Manuals,
        TicketFormPage = TicketForm
    }
}
