using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// One open SQLite database file for SqliteManager and Lua. Values always go in as parameters
/// ($1, $2, ... in the SQL text, in the order given), never into the SQL text itself.
/// </summary>
[LuaWhiteList]
public class SqliteAccess
{
    private SqliteConnection m_kConnection;

    public string DbName { get; private set; }

    /// <summary>
    /// Opens the database; connStr is "URI=file:path" (the file is made if it is not there).
    /// </summary>
    public SqliteAccess(string connStr, string dbName)
    {
        DbName = dbName;
        string path = connStr.StartsWith("URI=file:") ? connStr.Substring("URI=file:".Length) : connStr;
        m_kConnection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path }.ToString());
        m_kConnection.Open();
    }

    /// <summary>
    /// Runs a statement that returns no rows; gives the number of rows changed.
    /// </summary>
    [LuaExportWhiteList]
    public int ExecuteNonQuery(string sql, params object[] values)
    {
        using (SqliteCommand command = CreateCommand(sql, values))
        {
            return command.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Runs a query; each row comes back as its column values in order.
    /// </summary>
    [LuaExportWhiteList]
    public List<object[]> ExecuteQuery(string sql, params object[] values)
    {
        var rows = new List<object[]>();
        using (SqliteCommand command = CreateCommand(sql, values))
        using (SqliteDataReader reader = command.ExecuteReader())
        {
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }
        }
        return rows;
    }

    private SqliteCommand CreateCommand(string sql, object[] values)
    {
        SqliteCommand command = m_kConnection.CreateCommand();
        command.CommandText = sql;
        for (int i = 0; values != null && i < values.Length; i++)
        {
            command.Parameters.AddWithValue("$" + (i + 1), values[i] ?? System.DBNull.Value);
        }
        return command;
    }

    public void CloseSqlConnection()
    {
        if (m_kConnection == null)
        {
            return;
        }
        m_kConnection.Close();
        m_kConnection.Dispose();
        m_kConnection = null;
        Debug.Log("Database [" + DbName + "] closed.");
    }
}
