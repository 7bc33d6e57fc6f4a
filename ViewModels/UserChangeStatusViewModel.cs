/*
 * Pairs a user id with the activation state to set for that user.
 */
namespace ViewModels
{
    public class UserChangeStatusViewModel
    {
        public int UserId { get; set; }
        public bool IsActivated { get; set; }
    }
}
