namespace DorleDex.ModelsPCL.Models
{
    /// <summary>
    /// Represents the current user session,it holds the needed data about the logged in user.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// The merchant number of the signed-in user.
        /// </summary>
        public int CommerceNumber { get; set; }
             
        public string Email { get; set; }
    }
}
