/*
 * Model for a comment carrying data annotations: Email and Comments are required, Email is marked
 * as an email-address type, and UserId optionally links to a User.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace PasSionDvDsTorE.Models
{
    public class CommentMetaData
    {
        public int Id { get; set; }
        [DataType(DataType.EmailAddress)]
        [Required]
        public string Email { get; set; }
        [Required(ErrorMessage = "Required")]
        public string Comments { get; set; }
        public Nullable<int> UserId { get; set; }
        public virtual User User { get; set; }
    }
}
