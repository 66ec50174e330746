using System.Configuration;
using System.Data;
using Npgsql;

namespace CoreLib
{
    /// <summary>
    /// One connection to the database named by the connection string "Core" in the program's config.
    /// Values are always bound as the parameters @p0, @p1, ... in the order given.
    /// </summary>
    public class dbObject
    {
        NpgsqlConnection connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Core"].ConnectionString);

        public void Open()
        {
            connection.Open();
        }

        public void Close()
        {
            connection.Close();
        }

        public DataTable Select(string sql, params object[] values)
        {
            DataTable table = new DataTable();
            using (NpgsqlCommand command = Command(sql, values))
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                table.Load(reader);
            }
            return table;
        }

        public int Execute(string sql, params object[] values)
        {
            using (NpgsqlCommand command = Command(sql, values))
            {
                return command.ExecuteNonQuery();
            }
        }

        NpgsqlCommand Command(string sql, object[] values)
        {
            NpgsqlCommand command = new NpgsqlCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("p" + i, values[i]);
            return command;
        }
    }
}
