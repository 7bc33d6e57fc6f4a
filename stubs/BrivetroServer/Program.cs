// Stand-in for the app's REST server (the API behind IBrivetroService): start-up, sessions and the routes.
using System.Net;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using DorleDex.ModelsPCL.Models;
using ViewModels;

namespace BrivetroServer
{
    public class IncidenceBody
    {
        public string PID { get; set; }
        public string Description { get; set; }
        public int IncidenceType { get; set; }
        public string ModelTpv { get; set; }
        public byte[] Image { get; set; }
        public byte[] Audio { get; set; }
    }

    public class AttentionBody
    {
        public string ModelId { get; set; }
        public int ReasonId { get; set; }
        public int TicketId { get; set; }
        public string Description { get; set; }
        public byte[] ImageFile { get; set; }
        public byte[] AudioFile { get; set; }
    }

    public class TicketBody
    {
        public int TicketId { get; set; }
        public string MicrofilmReference { get; set; }
        public List<byte[]> Photos { get; set; }
        public byte[] Photo { get; set; }
        public string Observations { get; set; }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            var app = Build(args);
            if (app == null)
            {
                return 1;
            }
            app.Run();
            return 0;
        }

        // Starts the server in this process on the given loopback address (the tests); StopAsync ends it.
        public static WebApplication Start(string url)
        {
            var app = Build(new[] { "--urls", url });
            app.Start();
            return app;
        }

        static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var urls = builder.Configuration["urls"];
            if (string.IsNullOrEmpty(urls))
            {
                urls = (Environment.GetEnvironmentVariable("SYVANIX_API_URL") ?? "http://localhost:5080/").TrimEnd('/');
            }
            foreach (var url in urls.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                if (!Uri.TryCreate(url.Trim(), UriKind.Absolute, out var uri)
                    || !(uri.IsLoopback || (IPAddress.TryParse(uri.Host.Trim('[', ']'), out var ip) && IPAddress.IsLoopback(ip))))
                {
                    Console.Error.WriteLine($"{url}: this server listens on loopback addresses only");
                    return null;
                }
            }
            builder.WebHost.UseUrls(urls);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            builder.Services.ConfigureHttpJsonOptions(o => Configure(o.SerializerOptions));
            var json = new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip };
            Configure(json);
            var s = Store.Load(Path.Combine(AppContext.BaseDirectory, "data.json"), json);

            var app = builder.Build();
            var gate = new SemaphoreSlim(1);
            app.Use(async (c, next) =>
            {
                var path = Regex.Replace(c.Request.Path.Value ?? "", "/{2,}", "/");
                c.Request.Path = path;
                await gate.WaitAsync();
                try
                {
                    if (path.StartsWith("/v1/", StringComparison.OrdinalIgnoreCase)
                        && !Regex.IsMatch(path, "^/v1/user/(login$|forgotpassword/)", RegexOptions.IgnoreCase))
                    {
                        var token = Regex.Replace(c.Request.Headers.Authorization.ToString(), "^Bearer ", "", RegexOptions.IgnoreCase).Trim();
                        if (!s.Tokens.TryGetValue(token, out var id))
                        {
                            await Fail(401, "The session has ended").ExecuteAsync(c);
                            return;
                        }
                        c.Items["token"] = token;
                        c.Items["me"] = s.Users.First(u => u.Id == id);
                    }
                    await next();
                }
                finally
                {
                    gate.Release();
                }
            });
            app.UseRouting();

            Account Me(HttpContext c) => (Account)c.Items["me"];
            Account FindUser(HttpContext c, int id) => s.Users.FirstOrDefault(u => u.Id == id && !u.Disabled && u.CommerceId == Me(c).CommerceId);
            Incidence FindIncidence(HttpContext c, string pid) =>
                s.Incidences.FirstOrDefault(i => i.CommerceId == Me(c).CommerceId && string.Equals(i.PID, pid, StringComparison.OrdinalIgnoreCase));
            TechnicalAttention FindAttention(HttpContext c, int ticket) =>
                s.TechnicalAttentions.FirstOrDefault(t => t.CommerceId == Me(c).CommerceId && t.TicketId == ticket);
            Ticket FindTicket(HttpContext c, int id, string reference) =>
                s.Tickets.FirstOrDefault(t => t.CommerceId.ToString() == Me(c).CommerceId && (t.TicketId == id || (reference != null && t.MicrofilmReference == reference)));
            IResult AdminOnly(HttpContext c) => Me(c).IsAdmin ? null : Fail(403, "Only an administrator of the shop can manage its users");

            var v1 = app.MapGroup("/v1");
            v1.AddEndpointFilter(async (f, next) => f.Arguments.Any(a => a == null) ? Fail(400, "The request has no body") : await next(f));

            v1.MapPost("/user/login", (LoginViewModel vm) =>
            {
                var user = s.Users.FirstOrDefault(u => !u.Disabled && (u.Login == vm.User || (u.Email != null && string.Equals(u.Email, vm.User, StringComparison.OrdinalIgnoreCase))));
                if (user == null || user.Password != vm.Password || !user.IsActivated)
                {
                    return Fail(401, "Wrong user or password");
                }
                var token = Guid.NewGuid().ToString("N");
                s.Tokens[token] = user.Id;
                return Ok(new UserViewModel
                {
                    Id = user.Id, Email = user.Email, Token = token, Active = user.IsActivated, Commerce = s.CommerceOf(user),
                    ProvisionalPassword = user.ProvisionalPassword, IsAdmin = user.IsAdmin, IsActivated = user.IsActivated,
                    IsAcceptedTerms = user.IsAcceptedTerms, CreatedDate = user.CreatedDate
                });
            });

            v1.MapGet("/user/forgotpassword/{userLogin}", (string userLogin) =>
            {
                var user = s.Users.FirstOrDefault(u => !u.Disabled && u.Login == userLogin);
                if (user == null)
                {
                    return Fail(404, "Unknown user");
                }
                Store.NewPassword(user, "Your new Zona Comercios password");
                return Ok(new { user.Login });
            });

            v1.MapPost("/user/changepassword", (HttpContext c, UserViewModel vm) =>
            {
                Me(c).Password = vm.Password;
                Me(c).ProvisionalPassword = false;
                return Ok(new { Me(c).Id, Me(c).ProvisionalPassword });
            });

            v1.MapGet("/user/logout", (HttpContext c) =>
            {
                s.Tokens.Remove((string)c.Items["token"]);
                return Ok(new { Me(c).Id });
            });

            v1.MapPatch("/user/acceptedterms/{userid:int}", (HttpContext c, int userid) =>
            {
                var user = FindUser(c, userid);
                if (user == null)
                {
                    return Fail(404, "Unknown user");
                }
                user.IsAcceptedTerms = true;
                return Ok(new { user.Id, user.IsAcceptedTerms });
            });

            v1.MapGet("/user/userlist", (HttpContext c) => Ok(s.Users.Where(u => !u.Disabled && u.CommerceId == Me(c).CommerceId)
                .Select(u => new UserListViewModel
                {
                    Id = u.Id, Email = u.Email, UserLogin = u.Login, Phone = u.Phone, IsActivated = u.IsActivated, CreatedDate = u.CreatedDate, IsAdmin = u.IsAdmin
                }).ToList()));

            v1.MapGet("/user/inviteuser/{phoneNumber?}", (HttpContext c, string phoneNumber = "") =>
            {
                if (AdminOnly(c) is IResult denied)
                {
                    return denied;
                }
                if (!Regex.IsMatch(phoneNumber, "^[0-9]{9}$"))
                {
                    return Fail(400, "The phone number must have 9 digits");
                }
                if (s.Users.Any(u => u.Phone == phoneNumber || u.Login == phoneNumber))
                {
                    return Fail(400, "That phone number already belongs to a user");
                }
                var user = new Account
                {
                    Id = s.Users.Max(u => u.Id) + 1, Login = phoneNumber, Phone = phoneNumber, CommerceId = Me(c).CommerceId,
                    IsActivated = true, Active = true, CreatedDate = DateTime.Now
                };
                s.Users.Add(user);
                Store.NewPassword(user, $"You are invited to Zona Comercios of {s.CommerceOf(user).Name}");
                return Ok(new { user.Id, UserLogin = user.Login });
            });

            v1.MapPatch("/user/changestatus", (HttpContext c, UserChangeStatusViewModel vm) =>
            {
                if (AdminOnly(c) is IResult denied)
                {
                    return denied;
                }
                var user = FindUser(c, vm.UserId);
                if (user == null)
                {
                    return Fail(404, "Unknown user");
                }
                user.IsActivated = vm.IsActivated;
                user.Active = vm.IsActivated;
                if (!user.IsActivated)
                {
                    s.EndSessions(user.Id);
                }
                return Ok(new { user.Id, user.IsActivated });
            });

            v1.MapGet("/user/resendpassword/{id:int}", (HttpContext c, int id) =>
            {
                if (AdminOnly(c) is IResult denied)
                {
                    return denied;
                }
                var user = FindUser(c, id);
                if (user == null)
                {
                    return Fail(404, "Unknown user");
                }
                Store.NewPassword(user, "Your new Zona Comercios password");
                return Ok(new { user.Id });
            });

            v1.MapPost("/user/disableuser/{userId:int}", (HttpContext c, int userId) =>
            {
                if (AdminOnly(c) is IResult denied)
                {
                    return denied;
                }
                var user = FindUser(c, userId);
                if (user == null)
                {
                    return Fail(404, "Unknown user");
                }
                if (user == Me(c))
                {
                    return Fail(400, "You cannot delete your own user");
                }
                user.Disabled = true;
                user.IsActivated = false;
                s.EndSessions(user.Id);
                return Ok(new { user.Id });
            });

            v1.MapGet("/config/getconfig/{key}", (string key) =>
                s.Config.TryGetValue(key, out var value) ? Ok(new ConfigViewModel { Key = key, Value = value }) : Fail(404, "Unknown setting"));

            v1.MapGet("/commerce/GetCommerce/{commercePid}", (HttpContext c, string commercePid) =>
            {
                var shop = s.CommerceOf(Me(c));
                if (shop.Id != commercePid && shop.CommercePid != commercePid)
                {
                    return Fail(404, "Unknown commerce");
                }
                return Results.Ok(new ConsumableOrderShipmentViewModel
                {
                    Address = shop.Address, City = shop.City, Phone = shop.Phone, PostalCode = shop.PostalCode, Province = shop.Province, Mail = shop.Mail
                });
            });

            v1.MapGet("/Tutorial/TutorialList", () => Ok(s.Tutorials));
            v1.MapGet("/bankoffice/offices", () => Ok(s.BankOffices));
            v1.MapGet("/faq/faqlist", () => Ok(s.Faqs));
            v1.MapGet("/bsflexipayment/flexipaymentlist", () => Ok(s.FlexiPayments));
            v1.MapGet("/incidence/listmodeltpv", () => Ok(s.TpvModels));
            v1.MapGet("/incidence/incidencetypelist", () => Ok(s.IncidenceTypes));

            v1.MapGet("/technician/technician/{id}", (string id) =>
            {
                var technician = s.Technicians.FirstOrDefault(t => string.Equals(t.Id, id.Trim(), StringComparison.OrdinalIgnoreCase));
                return technician == null ? Fail(404, "Unknown technician") : Ok(technician);
            });

            v1.MapGet("/message/messagelist", (HttpContext c) => Ok(s.Messages
                .Where(m => m.CommercesPids == null || m.CommercesPids.Count == 0 || m.CommercesPids.Contains(Me(c).CommerceId))
                .OrderByDescending(m => m.Date).ToList()));

            v1.MapGet("/message/message/{id:int}", (HttpContext c, int id) =>
            {
                var message = s.Messages.FirstOrDefault(m => m.Id == id
                    && (m.CommercesPids == null || m.CommercesPids.Count == 0 || m.CommercesPids.Contains(Me(c).CommerceId)));
                if (message == null)
                {
                    return Fail(404, "Unknown message");
                }
                message.IsRead = true;
                return Ok(message);
            });

            v1.MapGet("/ticket/list", (HttpContext c) => Ok(s.Tickets.Where(t => t.CommerceId.ToString() == Me(c).CommerceId)
                .OrderByDescending(t => t.RequestDate).ToList()));

            v1.MapGet("/ticket/{ticketReference}", (HttpContext c, string ticketReference) =>
            {
                var ticket = FindTicket(c, int.TryParse(ticketReference, out var id) ? id : -1, ticketReference);
                return ticket == null ? Fail(404, "Unknown ticket") : Ok(ticket);
            });

            v1.MapPost("/ticket/updateticket", (HttpContext c, TicketBody body) =>
            {
                var ticket = FindTicket(c, body.TicketId, body.MicrofilmReference);
                if (ticket == null)
                {
                    return Fail(404, "Unknown ticket");
                }
                var photos = (body.Photos ?? new List<byte[]>()).Append(body.Photo).Where(p => p != null && p.Length > 0).ToList();
                if (photos.Count == 0)
                {
                    return Fail(400, "A photo of the voucher is needed");
                }
                ticket.Photos = photos;
                ticket.Observations = body.Observations;
                ticket.Status = 1;
                return Ok(new { ticket.TicketId, ticket.Status });
            });

            v1.MapGet("/incidence/incidencelist", (HttpContext c) => Ok(s.Incidences.Where(i => i.CommerceId == Me(c).CommerceId)
                .OrderByDescending(i => i.Date).ToList()));

            v1.MapGet("/incidence/incidencedetail/{pid}", (HttpContext c, string pid) =>
                FindIncidence(c, pid) is Incidence incidence ? Ok(incidence) : Fail(404, "Unknown incidence"));

            v1.MapPost("/incidence/createincidence", (HttpContext c, IncidenceBody body) =>
            {
                var type = s.IncidenceTypes.FirstOrDefault(t => t.Id == body.IncidenceType);
                if (type == null || string.IsNullOrWhiteSpace(body.Description) || !s.TpvModels.Any(m => m.Id == body.ModelTpv))
                {
                    return Fail(400, "The terminal model, the problem type and the description are needed");
                }
                var number = s.Incidences.Select(i => int.TryParse(i.PID.Substring(3), out var n) ? n : 0).DefaultIfEmpty().Max() + 1;
                var incidence = new Incidence
                {
                    PID = $"INC{number:D4}", CommerceId = Me(c).CommerceId, UserId = Me(c).Id, ModelID = body.ModelTpv, TypeId = type.Id,
                    IncidenceTypeName = type.Name, Description = body.Description, Date = DateTime.Now
                };
                incidence.Media.AddRange(new[] { body.Image, body.Audio }.Where(m => m != null));
                incidence.Stages.Add(Store.NewStage(1, body.Description));
                s.Incidences.Add(incidence);
                return Ok(new { Incidence = incidence });
            });

            v1.MapPost("/incidence/updateincidence", (HttpContext c, IncidenceBody body) =>
            {
                var incidence = FindIncidence(c, body.PID);
                if (incidence == null)
                {
                    return Fail(404, "Unknown incidence");
                }
                if (incidence.StatusCode >= 5)
                {
                    return Fail(400, "The incidence is already resolved or cancelled");
                }
                if (string.IsNullOrWhiteSpace(body.Description) && body.Image == null && body.Audio == null)
                {
                    return Fail(400, "Nothing to add");
                }
                incidence.Media.AddRange(new[] { body.Image, body.Audio }.Where(m => m != null));
                incidence.Stages.Add(Store.NewStage(2, string.IsNullOrWhiteSpace(body.Description) ? "Attachment added" : body.Description));
                return Ok(incidence);
            });

            v1.MapPost("/incidence/cancelincidence", (HttpContext c, CancelIncidenceViewModel vm) =>
            {
                var incidence = FindIncidence(c, vm.Pid);
                if (incidence == null)
                {
                    return Fail(404, "Unknown incidence");
                }
                if (incidence.StatusCode >= 5)
                {
                    return Fail(400, "The incidence is already resolved or cancelled");
                }
                incidence.StatusCode = 6;
                incidence.Stages.Add(Store.NewStage(5, CancelText(vm.ReasonCancelation)));
                return Ok(incidence);
            });

            v1.MapPost("/satisfactionsurvey/createsatisfactionsurvey", (HttpContext c, NewSatisfactionSurveyViewModel vm) =>
            {
                var incidence = FindIncidence(c, vm.IncidencePid);
                if (incidence == null)
                {
                    return Fail(404, "Unknown incidence");
                }
                if (!incidence.IsReadyToSurvey || !InRange(vm.TechnicalAttentionPoints) || !InRange(vm.AgentAttentionPoints))
                {
                    return Fail(400, "No survey is pending for this incidence, or a rating is not between 1 and 3");
                }
                incidence.Survey = vm;
                incidence.IsCompleteSurvey = true;
                incidence.Stages.Add(Store.NewStage(4, SurveyText(vm.IsResolved, vm.TechnicalAttentionPoints, vm.AgentAttentionPoints)));
                return Ok(incidence);
            });

            v1.MapGet("/technicalattention/technicalattentionlist", (HttpContext c) => Ok(s.TechnicalAttentions
                .Where(t => t.CommerceId == Me(c).CommerceId).OrderByDescending(t => t.Date).ToList()));

            v1.MapGet("/technicalattention/technicalattentionformlist", () =>
            {
                var types = s.TechnicalAttentionForm.ListTicketVm.Select(t => new TipoTicket { Id = t.Id, Name = t.Name }).ToList();
                return Ok(new { s.TechnicalAttentionForm.ListModelTpvVm, s.TechnicalAttentionForm.ListReasonVm, ListTypeTicket = types });
            });

            v1.MapGet("/technicalattention/detailticket/{numticket:int}", (HttpContext c, int numticket) =>
                FindAttention(c, numticket) is TechnicalAttention attention ? Ok(attention) : Fail(404, "Unknown technical attention"));

            v1.MapPost("/technicalattention/technicalattention/create", (HttpContext c, AttentionBody body) =>
            {
                var form = s.TechnicalAttentionForm;
                var type = form.ListTicketVm.FirstOrDefault(t => t.Id == body.TicketId);
                var reason = form.ListReasonVm.FirstOrDefault(r => r.Id == body.ReasonId);
                if ((body.TicketId != 0 && type == null) || (body.ReasonId != 0 && reason == null)
                    || (!string.IsNullOrEmpty(body.ModelId) && !form.ListModelTpvVm.Any(m => m.Id == body.ModelId)))
                {
                    return Fail(400, "Unknown ticket type, reason or terminal");
                }
                if (type == null && reason == null && string.IsNullOrEmpty(body.ModelId) && string.IsNullOrWhiteSpace(body.Description))
                {
                    return Fail(400, "The request is empty");
                }
                var attention = new TechnicalAttention
                {
                    Id = s.TechnicalAttentions.Select(t => t.Id).DefaultIfEmpty().Max() + 1,
                    TicketId = s.TechnicalAttentions.Select(t => t.TicketId).DefaultIfEmpty(1000).Max() + 1,
                    CommerceId = Me(c).CommerceId, UserId = Me(c).Id, ModelId = body.ModelId, ReasonId = body.ReasonId, Reason = reason?.Name ?? "",
                    Typeticket = body.TicketId, DescriptionTypeTicket = type?.Name ?? "", Description = body.Description ?? "", Date = DateTime.Now
                };
                attention.Media.AddRange(new[] { body.ImageFile, body.AudioFile }.Where(m => m != null));
                attention.Stages.Add(Store.NewStage(1, attention.Description));
                if (!string.IsNullOrEmpty(type?.AutomaticResponse))
                {
                    attention.Status = 3;
                    attention.Stages.Add(Store.NewStage(3, type.AutomaticResponse));
                }
                s.TechnicalAttentions.Add(attention);
                return Ok(new CreateTechnicalAttentionResponse { TicketId = attention.TicketId, IsAutomaticResponse = attention.Status == 3 });
            });

            v1.MapPost("/technicalattention/technicalattention/update", (HttpContext c, UpdateTechnicalAttentionViewModel vm) =>
            {
                var attention = FindAttention(c, vm.TicketId);
                if (attention == null)
                {
                    return Fail(404, "Unknown technical attention");
                }
                if (attention.Status >= 5 || string.IsNullOrWhiteSpace(vm.Description))
                {
                    return Fail(400, "The technical attention is closed, or the text is empty");
                }
                attention.Stages.Add(Store.NewStage(2, vm.Description));
                return Ok(new CreateTechnicalAttentionResponse { TicketId = attention.TicketId, IsAutomaticResponse = false });
            });

            v1.MapPost("/technicalattention/technicalattention/cancel", (HttpContext c, CancelTechnicalAttentionViewModel vm) =>
            {
                var attention = FindAttention(c, vm.AttentionTicket);
                if (attention == null)
                {
                    return Fail(404, "Unknown technical attention");
                }
                if (attention.Status >= 5)
                {
                    return Fail(400, "The technical attention is already closed");
                }
                attention.Status = 6;
                attention.Stages.Add(Store.NewStage(5, CancelText(vm.ReasonCancellation)));
                return Ok(attention);
            });

            v1.MapPost("/technicalattentionsurvey/createsurvey", (HttpContext c, NewTechnicalAttentionSurveyViewModel vm) =>
            {
                var attention = FindAttention(c, int.TryParse(vm.TicketId, out var id) ? id : -1);
                if (attention == null)
                {
                    return Fail(404, "Unknown technical attention");
                }
                if (!attention.IsReadyToSurvey || !InRange(vm.AgentAttentionPoints))
                {
                    return Fail(400, "No survey is pending for this technical attention, or the rating is not between 1 and 3");
                }
                attention.Survey = vm;
                attention.IsCompleteSurvey = true;
                attention.Stages.Add(Store.NewStage(4, SurveyText(vm.IsResolved, null, vm.AgentAttentionPoints)));
                return Ok(attention);
            });

            v1.MapGet("/consumableorder/product", () => Ok(new { ProductSupplieList = s.Products, s.ShippingFare }));

            v1.MapGet("/consumableorder/order", (HttpContext c) => Ok(s.Orders.Where(o => o.CommercePid == Me(c).CommerceId)
                .OrderByDescending(o => o.Date).ToList()));

            v1.MapGet("/consumableorder/order/{id:int}", (HttpContext c, int id) =>
            {
                var order = s.Orders.FirstOrDefault(o => o.ConsumableOrderId == id && o.CommercePid == Me(c).CommerceId);
                return order == null ? Fail(404, "Unknown order") : Ok(new[] { order });
            });

            v1.MapPost("/consumableorder/order", (HttpContext c, NewConsumableOfficeViewModel vm) =>
            {
                if (vm.ProductIds == null || vm.ProductIds.Count == 0)
                {
                    return Fail(400, "No product chosen");
                }
                if (vm.ProductIds.Any(id => !s.Products.Any(p => p.ProductId == id)) || (vm.OfficeId != 0 && !s.BankOffices.Any(o => o.BankOfficeId == vm.OfficeId)))
                {
                    return Fail(404, "Unknown product or office");
                }
                var order = new Order
                {
                    ConsumableOrderId = s.Orders.Select(o => o.ConsumableOrderId).DefaultIfEmpty().Max() + 1, Status = 1, Date = DateTime.Now,
                    Total = vm.ProductIds.Sum(id => s.Products.First(p => p.ProductId == id).Cost), CommercePid = Me(c).CommerceId,
                    UserId = Me(c).Id, ProductsIds = vm.ProductIds
                };
                s.Complete(order, vm.OfficeId);
                s.Orders.Add(order);
                return Ok(order);
            });

            app.MapGet("/payment/index", (HttpRequest r) =>
            {
                var products = r.Query["ProductsIds"].Select(id => s.Products.FirstOrDefault(p => p.ProductId.ToString() == id)).Where(p => p != null).ToList();
                var total = products.Sum(p => p.Cost) + s.ShippingFare;
                var html = $"<html><body><h1>Payment</h1><p>{WebUtility.HtmlEncode(string.Join(", ", products.Select(p => p.ProductDescription)))}"
                    + $" to {WebUtility.HtmlEncode(r.Query["Address"])}, {WebUtility.HtmlEncode(r.Query["City"])}: {total:0.00} EUR.</p>"
                    + "<p>Not paid: this stand-in takes no payments and records no order.</p></body></html>";
                return Results.Content(html, "text/html");
            });

            return app;
        }

        static void Configure(JsonSerializerOptions o)
        {
            o.PropertyNamingPolicy = null;
            o.PropertyNameCaseInsensitive = true;
            o.NumberHandling = JsonNumberHandling.AllowReadingFromString;
            o.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull;
        }

        static IResult Ok(object data) => Results.Ok(new { Data = data });

        static IResult Fail(int status, string message) => Results.Json(new { Error = new { Message = message } }, statusCode: status);

        static bool InRange(int points) => points >= 1 && points <= 3;

        static string CancelText(string reason) => string.IsNullOrWhiteSpace(reason) ? "Cancelled by the shop" : "Cancelled by the shop: " + reason;

        static string SurveyText(bool resolved, int? technical, int agent) =>
            $"Survey answered: resolved {(resolved ? "yes" : "no")}, " + (technical.HasValue ? $"technician {technical}/3, " : "") + $"agent {agent}/3";
    }
}
