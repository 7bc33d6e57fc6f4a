/*
 * Refit interface that declares the HTTP calls to the remote service. Each method maps to one verb
 * and path, and Refit generates the implementation. Path placeholders such as {id} are filled from
 * the parameter of the same name. Parameters marked [Header("Authorization")] become the
 * Authorization header, and parameters marked [Body] are serialized as the request body. Login and
 * ForgotPassword take no Authorization argument, so those requests carry no such header. Every
 * method returns the raw HttpResponseMessage, so callers must check the status code and read the
 * content themselves.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Refit;
using ViewModels;
using SyvaNix.Models;

namespace SyvaNix.Services
{

    /// <summary>
    /// The interface-level header makes every generated request declare a JSON content type,
    /// including GETs with no body.
    /// </summary>
    [Headers("Content-Type: application/json")]
    public interface IBrivetroService
    {

        /// <summary>
        /// Login sends only the view model as the body, with no Authorization header.
        /// </summary>
        [Post("/v1/user/login")]
        Task<HttpResponseMessage> DoLoginAsync([Body] LoginViewModel vm);

        /// <summary>
        /// The authorization string is sent as is in the header, so any scheme prefix must already
        /// be part of it.
        /// </summary>
        [Post("/v1/user/changepassword")]
        Task<HttpResponseMessage> ChangePassword([Header("Authorization")] string authorization, [Body] UserViewModel user);

        [Get("/v1/user/logout")]
        Task<HttpResponseMessage> LogOut([Header("Authorization")] string authorization);

        /// <summary>
        /// PATCH with the user id in the path and no body.
        /// </summary>
        [Patch("/v1/user/acceptedterms/{userid}")]
        Task<HttpResponseMessage> AcceptTermsAndCondition([Header("Authorization")] string authorization, int userid);

        [Post("/v1/technicalattention/technicalattention/cancel")]
        Task<HttpResponseMessage> CancelOperativeAttention([Header("Authorization")]string authorization, [Body] CancelTechnicalAttentionViewModel data);

        [Post("/v1/incidence/cancelincidence")]
        Task<HttpResponseMessage> CancelIncidence([Header("Authorization")]string authorization, [Body] CancelIncidenceViewModel data);

        /// <summary>
        /// AliasAs binds key to the {key} placeholder; unlike most methods here, the authorization
        /// argument comes second.
        /// </summary>
        [Get("/v1/config/getconfig/{key}")]
        Task<HttpResponseMessage> GetConfig([AliasAs("key")] string key, [Header("Authorization")]string authorization);

        [Get("/v1/Tutorial/TutorialList")]
        Task<HttpResponseMessage> GetTutorialList([Header("Authorization")]string authorization);

        [Get("/v1/bankoffice/offices")]
        Task<HttpResponseMessage> GetBankOfficeList([Header("Authorization")]string authorization);

        [Get("/v1/ticket/list")]
        Task<HttpResponseMessage> GetTicketList([Header("Authorization")]string authorization);

        /// <summary>
        /// ticketReference fills the {ticketReference} segment of the path, for example
        /// "/v1/ticket/ABC".
        /// </summary>
        [Get("/v1/ticket/{ticketReference}")]
        Task<HttpResponseMessage> GetTicket([Header("Authorization")]string authorization, string ticketReference);

        [Post("/v1/ticket/updateticket")]
        Task<HttpResponseMessage> UpdateRequest([Header("Authorization")]string authorization, Ticket ticket);

        [Get("/v1/consumableorder/product")]
        Task<HttpResponseMessage> GetProductSupplies([Header("Authorization")]string authorization);

        [Get("/v1/consumableorder/order")]
        Task<HttpResponseMessage> GetSupplies([Header("Authorization")]string authorization);

        /// <summary>
        /// Same path as the order list and create calls, plus an int id segment that selects one
        /// order.
        /// </summary>
        [Get("/v1/consumableorder/order/{id}")]
        Task<HttpResponseMessage> GetSuppliesRequestDetail([Header("Authorization")]string authorization, int id);

        /// <summary>
        /// Shares its path with GetSupplies; the POST verb and the body make it a create instead of
        /// a list.
        /// </summary>
        [Post("/v1/consumableorder/order")]
        Task<HttpResponseMessage> CreateNewSupplieRequest([Header("Authorization")] string authorization, [Body] NewConsumableOfficeViewModel data);

        [Get("/v1/bsflexipayment/flexipaymentlist")]
        Task<HttpResponseMessage> GetFlexiPlaymentList([Header("Authorization")]string authorization);

        [Get("/v1/incidence/incidencelist")]
        Task<HttpResponseMessage> GetIncidentList([Header("Authorization")]string authorization);

        [Get("/v1/incidence/listmodeltpv")]
        Task<HttpResponseMessage> GetTpvModelList([Header("Authorization")]string authorization);

        [Get("/v1/technician/technician/{id}")]
        Task<HttpResponseMessage> GetTechnicianById([Header("Authorization")]string authorization, string id);

        [Get("/v1/commerce/GetCommerce/{commercePid}")]
        Task<HttpResponseMessage> GetCommerce([Header("Authorization")]string authorization, string commercePid);

        [Get("/v1/technicalattention/technicalattentionformlist")]
        Task<HttpResponseMessage> GetTechnicalAttentionFormlist([Header("Authorization")]string authorization);

        /// <summary>
        /// numticket is formatted into the path as an integer, for example 42 gives
        /// "/v1/technicalattention/detailticket/42".
        /// </summary>
        [Get("/v1/technicalattention/detailticket/{numticket}")]
        Task<HttpResponseMessage> GetOperativeAttentionDetail([Header("Authorization")]string authorization, int numticket);

        [Get("/v1/incidence/incidencetypelist")]
        Task<HttpResponseMessage> GetIncidenceListType([Header("Authorization")]string authorization);

        [Get("/v1/technicalattention/technicalattentionlist")]
        Task<HttpResponseMessage> GetOperativeAttentionList([Header("Authorization")]string authorization);

        [Get("/v1/faq/faqlist")]
        Task<HttpResponseMessage> GetFAQList([Header("Authorization")]string authorization);

        [Get("/v1/message/messagelist")]
        Task<HttpResponseMessage> GetMessageList([Header("Authorization")]string authorization);

        [Get("/v1/user/userlist")]
        Task<HttpResponseMessage> GetUserList([Header("Authorization")]string authorization);

        [Get("/v1/message/message/{id}")]
        Task<HttpResponseMessage> GetMessageByID([Header("Authorization")]string authorization, int id);

        /// <summary>
        /// The phone number becomes a path segment, so Refit URL-encodes any characters in it that
        /// are not allowed in a path.
        /// </summary>
        [Get("/v1/user/inviteuser/{phoneNumber}")]
        Task<HttpResponseMessage> SendUserInvitation([Header("Authorization")]string authorization, string phoneNumber);

        [Patch("/v1//user/changestatus")]
        Task<HttpResponseMessage> UpdateUserStatus([Header("Authorization")] string authorization, [Body]UserChangeStatusViewModel data);

        [Get("/v1/user/resendpassword/{id}")]
        Task<HttpResponseMessage> ResendPassoword([Header("Authorization")] string authorization, int id);

        [Get("/v1/incidence/incidencedetail/{pid}")]
        Task<HttpResponseMessage> GetIncidenceDetailAsync([Header("Authorization")]string authorization, string pid);

        /// <summary>
        /// The only call besides login with no Authorization header; the login name goes in the
        /// path.
        /// </summary>
        [Get("/v1/user/forgotpassword/{userLogin}")]
        Task<HttpResponseMessage> ForgotPassword(string userLogin);

        [Post("/v1/incidence/createincidence")]
        Task<HttpResponseMessage> CreateIncidence([Header("Authorization")]string authorization, [Body] Incidence data);

        /// <summary>
        /// Posts the same Incidence type as CreateIncidence, but to the update path.
        /// </summary>
        [Post("/v1/incidence/updateincidence")]
        Task<HttpResponseMessage> AddIncidenceMoreInfoAsync([Header("Authorization")]string authorization, [Body] Incidence data);

        [Post("/v1/satisfactionsurvey/createsatisfactionsurvey")]
        Task<HttpResponseMessage> SendPoll([Header("Authorization")]string authorization, [Body] Survey data);

        [Post("/v1/technicalattentionsurvey/createsurvey")]
        Task<HttpResponseMessage> SendTechnicalPoll([Header("Authorization")] string authorization, [Body] SurveyTechnical data);

        [Post("/v1/technicalattention/technicalattention/create")]
        Task<HttpResponseMessage> CreateOparativeAttention([Header("Authorization")]string authorization, [Body] SyvaNix.Model.TechnicalAttention data);

        [Post("/v1/technicalattention/technicalattention/update")]
        Task<HttpResponseMessage> UpdateAttention([Header("Authorization")] string authorization, [Body] UpdateTechnicalAttentionViewModel data);

        /// <summary>
        /// POST that carries only the user id in the path and no body.
        /// </summary>
        [Post("/v1/user/disableuser/{userId}")]
        Task<HttpResponseMessage> DisableUser([Header("Authorization")] string authorization, int userId);
    }
}
