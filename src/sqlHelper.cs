using System;
using System.Collections.Generic;
using System.Data.SQLite;
using CallaRen;

namespace Ralritec.DbHelper
{
    /// <summary>
    /// The history database: a SQLite file holding one row per sampling time, with the channels'
    /// values, units, states (and sensor types) joined by commas.
    /// </summary>
    public class sqlHelper
    {
        private readonly string connStr;

        public sqlHelper() : this(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "history.db"))
        {
        }

        public sqlHelper(string dbPath)
        {
            connStr = "Data Source=" + dbPath;
            NewTable("CREATE TABLE IF NOT EXISTS BH4HistoryData(id INTEGER PRIMARY KEY AUTOINCREMENT, value TEXT, unit TEXT, state TEXT, sensor TEXT, datetime TEXT);");
            NewTable("CREATE TABLE IF NOT EXISTS BH50HistoryData(id INTEGER PRIMARY KEY AUTOINCREMENT, hostId INTEGER, value TEXT, unit TEXT, state TEXT, datetime TEXT);");
        }

        public int NewTable(string sql)
        {
            using (SQLiteConnection conn = new SQLiteConnection(connStr))
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
            {
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        public void ClearHistoryData(int productType)
        {
            NewTable(productType == 1 ? "DELETE FROM BH4HistoryData;" : "DELETE FROM BH50HistoryData;");
        }

        public int GetBH4HistoryData(string start, string end)
        {
            return Query("SELECT value, unit, state, sensor, datetime FROM BH4HistoryData WHERE datetime BETWEEN @s AND @e ORDER BY datetime, id;", start, end, -1);
        }

        public int GetBH50HistoryData(string start, string end, int hostId)
        {
            return Query("SELECT value, unit, state, '', datetime FROM BH50HistoryData WHERE hostId = @h AND datetime BETWEEN @s AND @e ORDER BY datetime, id;", start, end, hostId);
        }

        // Adds each row's time to lstHisDateTime and one SPraHisData per channel to dLstHisData;
        // returns the largest channel count of the rows.
        private int Query(string sql, string start, string end, int hostId)
        {
            Form1 f = Form1.frmMain;
            int count = 0;
            using (SQLiteConnection conn = new SQLiteConnection(connStr))
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
            {
                cmd.Parameters.AddWithValue("@s", start);
                cmd.Parameters.AddWithValue("@e", end);
                cmd.Parameters.AddWithValue("@h", hostId);
                conn.Open();
                using (SQLiteDataReader r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        string[] vals = Cell(r, 0).Split(',');
                        string[] units = Cell(r, 1).Split(',');
                        string[] states = Cell(r, 2).Split(',');
                        string[] sensors = Cell(r, 3).Split(',');
                        f.lstHisDateTime.Add(Cell(r, 4));
                        count = Math.Max(count, vals.Length);
                        while (f.dLstHisData.Count < vals.Length)
                        {
                            f.dLstHisData.Add(new List<SPraHisData>());
                        }
                        for (int i = 0; i < vals.Length; i++)
                        {
                            SPraHisData h = new SPraHisData();
                            h.strShow = vals[i];
                            h.unins = i < units.Length ? units[i] : "";
                            h.states = i < states.Length ? states[i] : "";
                            h.sensorType = i < sensors.Length ? sensors[i] : "";
                            f.dLstHisData[i].Add(h);
                        }
                    }
                }
            }
            return count;
        }

        private static string Cell(SQLiteDataReader r, int i)
        {
            return r.IsDBNull(i) ? "" : r.GetValue(i).ToString();
        }
    }
}
