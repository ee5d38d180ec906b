/*
 * Writes one User row into the Users table with plain Npgsql, outside the Entity Framework
 * context, using the connection string named DBConnect in configuration.
 */
using System.Configuration;
using Npgsql;

namespace PasSionDvDsTorE.Models
{
    public class DBConnect
    {
        public void Insert(User u)
        {
            // Values are sent as named parameters rather than spliced into the text, and Id is set
            // explicitly, so the caller must supply it.
            string query = "INSERT INTO \"Users\" (\"Id\", \"Fname\", \"Email\", \"Password\") VALUES (@Id, @Fname, @Email, @Password)";
            using (NpgsqlConnection connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["DBConnect"].ConnectionString))
            using (NpgsqlCommand cmd = new NpgsqlCommand(query, connection))
            {
                cmd.Parameters.AddWithValue("Id", u.Id);
                cmd.Parameters.AddWithValue("Fname", u.Fname);
                cmd.Parameters.AddWithValue("Email", u.Email);
                cmd.Parameters.AddWithValue("Password", u.Password);
                connection.Open();
                cmd.ExecuteNonQuery();
            }
        }
    }
}
