/*
 * Finds the repository root by walking up from the test output folder until db/ixlelin.sql exists.
 * It then rebuilds a SQLite file by running stubs/framework.sql and then db/ixlelin.sql, each as
 * one batch.
 */
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace Ixlelin.Tests
{
    /// <summary>Builds a fresh database from the project's SQL files.</summary>
    public static class TestDb
    {
        public static string Root()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "db", "ixlelin.sql"))) dir = dir.Parent;
            return dir.FullName;
        }

        public static void Create(string file)
        {
            // Deleting first means the scripts start from an empty file. File.Delete does not
            // throw when the file is missing.
            File.Delete(file);
            using (var c = new SqliteConnection("Data Source=" + file))
            {
                c.Open();
                foreach (var sql in new[] { "stubs/framework.sql", "db/ixlelin.sql" })
                    using (var cmd = c.CreateCommand())
                    {
                        cmd.CommandText = File.ReadAllText(Path.Combine(Root(), sql));
                        cmd.ExecuteNonQuery();
                    }
            }
        }
    }
}
