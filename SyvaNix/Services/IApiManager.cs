/*
 * Lists every remote call the app can make, each returning the raw HttpResponseMessage so callers
 * read the status and body themselves. No member takes an authorization value; callers pass only
 * request data such as ids, view models or model objects. This differs from IBrivetroService,
 * whose members mostly take an Authorization header argument. Reads, creates, updates and cancels
 * are all declared as tasks, so callers await each call.
 */
using System.Net.Http;
using System.Threading.Tasks;
using ViewModels;
using SyvaNix.Models;

namespace SyvaNix.Services
{
    public interface IApiManager
    {
        /// <summary>
        /// Takes the login view model alone and is the one call that starts a session.
        /// </summary>
        Task<HttpResponseMessage> LoginAsync(LoginViewModel data);
        /// <summary>
        /// Has no parameters, so the session to end is not passed in by the caller.
        /// </summary>
        Task<HttpResponseMessage> DoLogOut();
        /// <summary>
        /// Takes only the new password as a plain string, while IBrivetroService.ChangePassword
        /// takes a UserViewModel body.
        /// </summary>
        Task<HttpResponseMessage> ChangePassword(string password);
        Task<HttpResponseMessage> GetCommerce(string commercePid);
        Task<HttpResponseMessage> GetTutorialList();
        Task<HttpResponseMessage> GetIncidentList();
        Task<HttpResponseMessage> GetFAQList();
        Task<HttpResponseMessage> GetTPVList();
        Task<HttpResponseMessage> GetTicketList();
        Task<HttpResponseMessage> GetTicket(string ticketReference);
        Task<HttpResponseMessage> UpdateRequest(Ticket ticket);
        Task<HttpResponseMessage> GetIncidentListType();
        Task<HttpResponseMessage> GetConfig(string key);
        Task<HttpResponseMessage> GetIncidentDetail(string pid);
        Task<HttpResponseMessage> GetTechnicalAttentionFormlist();
        Task<HttpResponseMessage> CreateIncidence(Incidence data);
        Task<HttpResponseMessage> GetOperativeAttentionList();
        /// <summary>
        /// The ticket number is an int here, unlike GetTicket, which takes a string reference.
        /// </summary>
        Task<HttpResponseMessage> GetOperativeAttentionDetail(int numticket);
        /// <summary>
        /// Takes TechnicalAttention from the SyvaNix.Model namespace, not from SyvaNix.Models like
        /// the other model types.
        /// </summary>
        Task<HttpResponseMessage> CreateOparativeAttention(SyvaNix.Model.TechnicalAttention data);
        Task<HttpResponseMessage> GetMessageList();
        Task<HttpResponseMessage> GetMessageByID(int id);
        Task<HttpResponseMessage> GetUserList();
        Task<HttpResponseMessage> SendUserInvitation(string phoneNumber);
        Task<HttpResponseMessage> UpdateUserStatus(UserChangeStatusViewModel data);
        Task<HttpResponseMessage> ResendPassoword(int id);
        Task<HttpResponseMessage> ForgotPassword(string userLogin);
        Task<HttpResponseMessage> GetFlexiPlaymentList();
        Task<HttpResponseMessage> AddIncidenceMoreInfoAsync(Incidence data);
        Task<HttpResponseMessage> SendPoll(Survey data);
        Task<HttpResponseMessage> AcceptTermsAndCondition(int userid);
        Task<HttpResponseMessage> CancelIncidence(CancelIncidenceViewModel data);
        Task<HttpResponseMessage> GetSupplies();
        Task<HttpResponseMessage> GetSuppliesRequestDetail(int id);
        Task<HttpResponseMessage> GetProductSupplies();
        Task<HttpResponseMessage> GetBankOfficeList();
        Task<HttpResponseMessage> CreateNewSupplieRequest(NewConsumableOfficeViewModel data);
        /// <summary>
        /// The technician id is a string, while the user, message and supplies ids are ints.
        /// </summary>
        Task<HttpResponseMessage> GetTechnicianById(string id);
        Task<HttpResponseMessage> CancelOperativeAttention(CancelTechnicalAttentionViewModel data);
        Task<HttpResponseMessage> UpdateOperativeAttention(UpdateTechnicalAttentionViewModel data);
        Task<HttpResponseMessage> SendTechnicalPoll(SurveyTechnical data);
        Task<HttpResponseMessage> DisableUser(int userId);
    }
}
