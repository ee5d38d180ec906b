/*
 * User account; model validation fails when the first name, email or password is missing, since
 * each is Required.
 */
using System.ComponentModel.DataAnnotations;

namespace PasSionDvDsTorE.Models
{
    public class User
    {
        public int Id { get; set; }
        [Required]
        public string Fname { get; set; }
        [Required]
        public string Email { get; set; }
        [Required]
        public string Password { get; set; }
    }
}
