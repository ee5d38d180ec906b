using System.Configuration;
using Npgsql;

namespace PasSionDvDsTorE.Models
{
    public class DBConnect
    {
        private NpgsqlConnection connection;
        public DBConnect()
        {
            connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["DBConnect"].ConnectionString);
        }
        public void Insert(User u)
        {
            string query = "INSERT INTO \"Users\" (\"Id\", \"Fname\", \"Email\", \"Password\") VALUES (@Id, @Fname, @Email, @Password)";
            using (connection)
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
