// Stand-in for the app's REST server (the API behind IBrivetroService): the state it keeps in memory,
// seeded at start from data.json beside the program.
using System.Text.Json;
using System.Text.Json.Serialization;
using DorleDex.ModelsPCL.Models;
using ViewModels;

namespace BrivetroServer
{
    public class Commerce : CommerceViewModel
    {
        public string PostalCode { get; set; }
        public string Mail { get; set; }
    }

    public class Account : UserViewModel
    {
        public string Login { get; set; }
        public string Phone { get; set; }
        public string CommerceId { get; set; }
        public bool Disabled { get; set; }
    }

    public class Stage
    {
        public int Action { get; set; }
        public string ActionDescription => Store.ActionNames[Action];
        public DateTime StageDateTime { get; set; }
        public string StageDate => StageDateTime.ToString("s");
        public string StageDescription { get; set; }
    }

    public class Incidence
    {
        public string PID { get; set; }
        public string CommerceId { get; set; }
        public int UserId { get; set; }
        public string ModelID { get; set; }
        public int TypeId { get; set; }
        public string IncidenceTypeName { get; set; }
        public string Description { get; set; }
        public int StatusCode { get; set; }
        public string Status => Store.StatusNames[StatusCode];
        public bool IsCompleteSurvey { get; set; }
        public bool IsReadyToSurvey => StatusCode == 5 && !IsCompleteSurvey;
        public DateTime Date { get; set; }
        public string ReceptionDate => Date.ToString("yyyy-MM-dd HH:mm");
        public string StageDescription => Stages.LastOrDefault()?.StageDescription;
        public List<Stage> Stages { get; set; } = new List<Stage>();
        [JsonIgnore] public List<byte[]> Media { get; } = new List<byte[]>();
        [JsonIgnore] public NewSatisfactionSurveyViewModel Survey { get; set; }
    }

    public class TechnicalAttention
    {
        public int Id { get; set; }
        public int TicketId { get; set; }
        public string CommerceId { get; set; }
        public int UserId { get; set; }
        public string ModelId { get; set; }
        public int ReasonId { get; set; }
        public string Reason { get; set; }
        public int Typeticket { get; set; }
        public string DescriptionTypeTicket { get; set; }
        public string Description { get; set; }
        public int Status { get; set; }
        public string StatusName => Store.StatusNames[Status];
        public bool IsCompleteSurvey { get; set; }
        public bool IsReadyToSurvey => Status == 3 && !IsCompleteSurvey;
        public DateTime Date { get; set; }
        public List<Stage> Stages { get; set; } = new List<Stage>();
        [JsonIgnore] public List<byte[]> Media { get; } = new List<byte[]>();
        [JsonIgnore] public NewTechnicalAttentionSurveyViewModel Survey { get; set; }
    }

    public class Order : ConsumableOrderViewModel
    {
        public ConsumableOrderShipmentViewModel ShipmentInformation => ConsumableOrderShipment;
    }

    public class Ticket : TicketRequestViewModel
    {
        public List<byte[]> Photos { get; set; }
        public string Observations { get; set; }
    }

    public class Technician
    {
        public string Id { get; set; }
        public string FullName { get; set; }
        public string Identification { get; set; }
        public string Phone { get; set; }
        public string Photo { get; set; }
    }

    public class IncidenceType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ShortName => Name;
    }

    public class TicketType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string AutomaticResponse { get; set; }
    }

    public class AttentionForm
    {
        public List<Terminal> ListModelTpvVm { get; set; }
        public List<TechnicalAttentionReasonViewModel> ListReasonVm { get; set; }
        public List<TicketType> ListTicketVm { get; set; }
    }

    public class Store
    {
        // The app offers a survey on a technical attention with status 3 and on an incidence with status 5.
        public static readonly Dictionary<int, string> StatusNames = new Dictionary<int, string>
        {
            [0] = "Pending", [1] = "In progress", [3] = "Resolved", [5] = "Resolved", [6] = "Cancelled"
        };

        // Stage actions; 3 is the closing stage (the app's TicketNextState.Cerrar).
        public static readonly Dictionary<int, string> ActionNames = new Dictionary<int, string>
        {
            [1] = "Opened", [2] = "Information added", [3] = "Closed", [4] = "Survey answered", [5] = "Cancelled"
        };

        public List<Commerce> Commerces { get; set; }
        public List<Account> Users { get; set; }
        public Dictionary<string, string> Config { get; set; }
        public List<ModelTpvViewModel> TpvModels { get; set; }
        public List<IncidenceType> IncidenceTypes { get; set; }
        public List<FaqViewModel> Faqs { get; set; }
        public List<TutorialViewModel> Tutorials { get; set; }
        public List<BankOfficeViewModel> BankOffices { get; set; }
        public List<ProductViewModel> Products { get; set; }
        public double ShippingFare { get; set; }
        public List<FlexiPaymentViewModel> FlexiPayments { get; set; }
        public List<MessageViewModel> Messages { get; set; }
        public List<Ticket> Tickets { get; set; }
        public List<Technician> Technicians { get; set; }
        public AttentionForm TechnicalAttentionForm { get; set; }
        public List<Incidence> Incidences { get; set; }
        public List<TechnicalAttention> TechnicalAttentions { get; set; }
        public List<Order> Orders { get; set; }

        [JsonIgnore] public Dictionary<string, int> Tokens { get; } = new Dictionary<string, int>();

        public static Store Load(string path, JsonSerializerOptions options)
        {
            var store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options);
            foreach (var order in store.Orders)
            {
                store.Complete(order, order.BankOffice?.BankOfficeId ?? 0);
            }
            return store;
        }

        public Commerce CommerceOf(Account user) => Commerces.First(c => c.Id == user.CommerceId);

        public void Complete(Order order, int officeId)
        {
            order.ProductDetails = order.ProductsIds
                .Select(id => new ConsumableOrderDetailViewModel { ProductName = Products.First(p => p.ProductId == id).ProductDescription })
                .ToList();
            order.StatusName = order.Status == 1 ? "Pending" : "Sent";
            if (!order.IsShipped)
            {
                order.BankOffice = BankOffices.First(o => officeId == 0 ? o.Default : o.BankOfficeId == officeId);
            }
        }

        public void EndSessions(int userId)
        {
            foreach (var token in Tokens.Where(t => t.Value == userId).Select(t => t.Key).ToList())
            {
                Tokens.Remove(token);
            }
        }

        public static void NewPassword(Account user, string reason)
        {
            user.Password = Random.Shared.Next(10000000, 100000000).ToString();
            user.ProvisionalPassword = true;
            Console.WriteLine($"SMS to {user.Phone}: {reason}: user {user.Login}, password {user.Password}");
        }

        public static Stage NewStage(int action, string description) =>
            new Stage { Action = action, StageDateTime = DateTime.Now, StageDescription = description };
    }
}
