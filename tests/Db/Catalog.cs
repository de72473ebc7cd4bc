using System;
using System.IO;
using SqlServerStandIn;
using Xunit;

namespace Tests.Db
{
    /// <summary>Tests on the SQL Server stand-in share its data folder, so they run one at a time.</summary>
    [CollectionDefinition("Db", DisableParallelization = true)]
    public class DbCollection { }

    public static class Catalog
    {
        /// <summary>Points the stand-in at a new empty folder (catalogs are created there from db/*.sql) and returns the code's connection string.</summary>
        public static string Fresh()
        {
            SqlStandInFactory.DataFolder = Path.Combine(Path.GetTempPath(), "standin" + Guid.NewGuid().ToString("N"));
            return dbHelper.DB.DefaultConnectionString("127.0.0.1");
        }
    }
}
