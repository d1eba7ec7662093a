/*
 * Wraps one MySqlConnector connection and one shared parameter array for parameterized commands.
 * Callers Open, call CreateParameters, then AddParameters once per slot, then run ExecuteNonQuery
 * or ExecuteDataSet, and finally Dispose. Every command built takes the whole array, so each slot
 * must be filled before the statement runs. The array stays in place for later commands until
 * CreateParameters replaces it.
 */
using System;
using System.Data;
using MySqlConnector;

/// <summary>
/// Runs commands with a set of parameters on one MariaDB connection. Open may be called on an open
/// manager and again after Dispose; Parameters holds the OUT values after each call.
/// </summary>
public class DBManager : IDisposable {

    private readonly string connectionString;

    private MySqlConnection connection;

    public MySqlParameter[] Parameters;

    public DBManager(string connectionString) {
        this.connectionString = connectionString;
    }

    public void Open() {
        if (connection == null) {
            connection = new MySqlConnection(connectionString);
        }
        if (connection.State != ConnectionState.Open) {
            connection.Open();
        }
    }

    public void CreateParameters(int count) {
        Parameters = new MySqlParameter[count];
    }

    public void AddParameters(int index, string name, object value, string direction, int size) {
        Parameters[index] = new MySqlParameter(name, value);
        // The direction string is parsed by enum member name, so "Input" gives
        // ParameterDirection.Input; a name not in ParameterDirection makes Enum.Parse throw.
        Parameters[index].Direction = (ParameterDirection)Enum.Parse(typeof(ParameterDirection), direction);
        Parameters[index].Size = size;
    }

    public DataSet ExecuteDataSet(CommandType commandType, string commandText) {
        DataSet dataSet = new DataSet();
        using (MySqlCommand command = CreateCommand(commandType, commandText)) {
            new MySqlDataAdapter(command).Fill(dataSet);
        }
        return dataSet;
    }

    public int ExecuteNonQuery(CommandType commandType, string commandText) {
        using (MySqlCommand command = CreateCommand(commandType, commandText)) {
            return command.ExecuteNonQuery();
        }
    }

    private MySqlCommand CreateCommand(CommandType commandType, string commandText) {
        MySqlCommand command = new MySqlCommand(commandText, connection);
        command.CommandType = commandType;
        command.Parameters.AddRange(Parameters);
        return command;
    }

    public void Dispose() {
        if (connection != null) {
            connection.Dispose();
            // Clearing the field lets a later Open build a fresh connection after Dispose.
            connection = null;
        }
    }
}
