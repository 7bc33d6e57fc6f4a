/*
 * Turns each app call into one call on the Refit interface, adding a bearer header built from the
 * stored token at the moment of the call. Every method returns the raw HttpResponseMessage without
 * checking it, so callers read the status themselves, as the list view models do with success, 401
 * and other codes. No method here catches exceptions; RunSafe in the view models does that.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Fusillade;
using SyvaNix.Helpers;
using SyvaNix.Model;
using SyvaNix.Models;
using ViewModels;

namespace SyvaNix.Services
{
    /// <summary>
    /// Sends each call to its server route with the signed-in user's token.
    /// </summary>
    public class ApiManager : IApiManager
    {
        readonly IApiService<IBrivetroService> _apiService;

        public ApiManager(IApiService<IBrivetroService> apiService)
        {
            _apiService = apiService;
        }

        /// <summary>
        /// Asked for again on every call, though ApiService hands back the same client whatever
        /// priority is given.
        /// </summary>
        IBrivetroService Api => _apiService.GetApi(Priority.UserInitiated);

        /// <summary>
        /// Read on every call, so a token stored at sign-in or cleared at session end takes effect
        /// on the next request without rebuilding anything.
        /// </summary>
        static string Authorization => "Bearer " + Settings.Token;

        /// <summary>
        /// Sign-in sends no Authorization header; ForgotPassword below is the only other call
        /// without one.
        /// </summary>
        public Task<HttpResponseMessage> LoginAsync(LoginViewModel data) => Api.DoLoginAsync(data);
        public Task<HttpResponseMessage> DoLogOut() => Api.LogOut(Authorization);
        /// <summary>
        /// Only the Password member of the UserViewModel is set; the rest keep their defaults.
        /// </summary>
        public Task<HttpResponseMessage> ChangePassword(string password) => Api.ChangePassword(Authorization, new UserViewModel { Password = password });
        public Task<HttpResponseMessage> GetCommerce(string commercePid) => Api.GetCommerce(Authorization, commercePid);
        public Task<HttpResponseMessage> GetTutorialList() => Api.GetTutorialList(Authorization);
        public Task<HttpResponseMessage> GetIncidentList() => Api.GetIncidentList(Authorization);
        public Task<HttpResponseMessage> GetFAQList() => Api.GetFAQList(Authorization);
        public Task<HttpResponseMessage> GetTPVList() => Api.GetTpvModelList(Authorization);
        public Task<HttpResponseMessage> GetTicketList() => Api.GetTicketList(Authorization);
        /// <summary>
        /// The reference is text; TicketPageViewModel passes the ticket's numeric TicketId
        /// converted with ToString.
        /// </summary>
        public Task<HttpResponseMessage> GetTicket(string ticketReference) => Api.GetTicket(Authorization, ticketReference);
        public Task<HttpResponseMessage> UpdateRequest(Ticket ticket) => Api.UpdateRequest(Authorization, ticket);
        public Task<HttpResponseMessage> GetIncidentListType() => Api.GetIncidenceListType(Authorization);
        /// <summary>
        /// Unlike the other calls, the key goes before the header in the argument list, following
        /// the interface's own order.
        /// </summary>
        public Task<HttpResponseMessage> GetConfig(string key) => Api.GetConfig(key, Authorization);
        public Task<HttpResponseMessage> GetIncidentDetail(string pid) => Api.GetIncidenceDetailAsync(Authorization, pid);
        public Task<HttpResponseMessage> GetTechnicalAttentionFormlist() => Api.GetTechnicalAttentionFormlist(Authorization);
        public Task<HttpResponseMessage> CreateIncidence(Incidence data) => Api.CreateIncidence(Authorization, data);
        public Task<HttpResponseMessage> GetOperativeAttentionList() => Api.GetOperativeAttentionList(Authorization);
        public Task<HttpResponseMessage> GetOperativeAttentionDetail(int numticket) => Api.GetOperativeAttentionDetail(Authorization, numticket);
        public Task<HttpResponseMessage> CreateOparativeAttention(TechnicalAttention data) => Api.CreateOparativeAttention(Authorization, data);
        public Task<HttpResponseMessage> GetMessageList() => Api.GetMessageList(Authorization);
        public Task<HttpResponseMessage> GetMessageByID(int id) => Api.GetMessageByID(Authorization, id);
        public Task<HttpResponseMessage> GetUserList() => Api.GetUserList(Authorization);
        public Task<HttpResponseMessage> SendUserInvitation(string phoneNumber) => Api.SendUserInvitation(Authorization, phoneNumber);
        public Task<HttpResponseMessage> UpdateUserStatus(UserChangeStatusViewModel data) => Api.UpdateUserStatus(Authorization, data);
        public Task<HttpResponseMessage> ResendPassoword(int id) => Api.ResendPassoword(Authorization, id);
        public Task<HttpResponseMessage> ForgotPassword(string userLogin) => Api.ForgotPassword(userLogin);
        public Task<HttpResponseMessage> GetFlexiPlaymentList() => Api.GetFlexiPlaymentList(Authorization);
        /// <summary>
        /// Sends the same Incidence model as CreateIncidence; its PID names the incidence that the
        /// extra photo, audio or description is added to.
        /// </summary>
        public Task<HttpResponseMessage> AddIncidenceMoreInfoAsync(Incidence data) => Api.AddIncidenceMoreInfoAsync(Authorization, data);
        public Task<HttpResponseMessage> SendPoll(Survey data) => Api.SendPoll(Authorization, data);
        public Task<HttpResponseMessage> AcceptTermsAndCondition(int userid) => Api.AcceptTermsAndCondition(Authorization, userid);
        public Task<HttpResponseMessage> CancelIncidence(CancelIncidenceViewModel data) => Api.CancelIncidence(Authorization, data);
        public Task<HttpResponseMessage> GetSupplies() => Api.GetSupplies(Authorization);
        public Task<HttpResponseMessage> GetSuppliesRequestDetail(int id) => Api.GetSuppliesRequestDetail(Authorization, id);
        public Task<HttpResponseMessage> GetProductSupplies() => Api.GetProductSupplies(Authorization);
        public Task<HttpResponseMessage> GetBankOfficeList() => Api.GetBankOfficeList(Authorization);
        public Task<HttpResponseMessage> CreateNewSupplieRequest(NewConsumableOfficeViewModel data) => Api.CreateNewSupplieRequest(Authorization, data);
        public Task<HttpResponseMessage> GetTechnicianById(string id) => Api.GetTechnicianById(Authorization, id);
        public Task<HttpResponseMessage> CancelOperativeAttention(CancelTechnicalAttentionViewModel data) => Api.CancelOperativeAttention(Authorization, data);
        /// <summary>
        /// Goes to the interface's UpdateAttention, not to a method of the same name.
        /// </summary>
        public Task<HttpResponseMessage> UpdateOperativeAttention(UpdateTechnicalAttentionViewModel data) => Api.UpdateAttention(Authorization, data);
        public Task<HttpResponseMessage> SendTechnicalPoll(SurveyTechnical data) => Api.SendTechnicalPoll(Authorization, data);
        public Task<HttpResponseMessage> DisableUser(int userId) => Api.DisableUser(Authorization, userId);
    }
}
