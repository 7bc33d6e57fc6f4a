/*
 * Holds three user shapes. The first is a full user with credentials, token, status flags and a
 * nested commerce. The second is a login request, and the third is a list row that carries no
 * password or token.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ViewModels
{
    public class UserViewModel
    {
        public int Id { get; set; }

        [StringLength(250)]
        public string Email { get; set; }

        [StringLength(250)]
        public string Password { get; set; }

        public string Token { get; set; }

        public bool Active { get; set; }

        public CommerceViewModel Commerce { get; set; }

        /// <summary>
        /// ProvisionalPassword, IsActivated and IsAcceptedTerms are flags kept separately from
        /// Active.
        /// </summary>
        public bool ProvisionalPassword { get; set; }

        public bool IsAdmin { get; set; }

        public bool IsActivated { get; set; }

        public bool IsAcceptedTerms { get; set; }

        public DateTime CreatedDate { get; set; }

    }

    /// <summary>
    /// Login request: User, Password and NotificationId are required, so validation rejects null,
    /// empty or whitespace values in them; Email and Lang are optional.
    /// </summary>
    public class LoginViewModel
    {
        [Required]
        public string User { get; set; }

        public string Email { get; set; }

        public string Lang { get; set; }

        [Required]
        public string Password { get; set; }
        [Required]
        public string NotificationId { get; set; }
    }

    /// <summary>
    /// Row for user listings; it adds UserLogin and Phone but carries no password, token or
    /// commerce.
    /// </summary>
    public class UserListViewModel
    {
        public int Id { get; set; }

        [StringLength(250)]
        public string Email { get; set; }

        [StringLength(250)]
        public string UserLogin { get; set; }

        /// <summary>
        /// Phone is capped at 50 characters here, unlike the 20 used for commerce phones.
        /// </summary>
        [StringLength(50)]
        public string Phone { get; set; }

        public bool IsActivated { get; set; }

        public DateTime CreatedDate { get; set; }
        
        public bool IsAdmin { get; set; }
    }
}
