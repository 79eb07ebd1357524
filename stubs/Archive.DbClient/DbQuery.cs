// Stand-in for the product's DTQ client library (Archive.DbClient): queries on the archive
// database, here the SQLite file of the database server stand-in.
using System.Collections.Generic;
using CGPACS_DBSrv;
using Mono.Data.Sqlite;

namespace Archive.DbClient
{
  public class DbQuery
  {
    /// <summary>
    /// The rows of the query, each with the values of its columns in their declared types.
    /// </summary>
    public List<object[]> Select(string sql)
    {
      using (SqliteConnection db = Database.Open())
      {
        return Database.Rows(db, sql);
      }
    }
  }
}
