using System;
using System.Collections.Generic;
using System.Data;
using CoreLib;

namespace News
{
    /// <summary>
    /// A category a packet carries, and when its articles were last taken.
    /// </summary>
    public class Option
    {
        public int Id { get; set; }
        public string Category { get; set; }
        public DateTime LastUpdate { get; set; }
        public Articles Articles { get; set; }
        public bool HasArticles => Articles != null && Articles.Count > 0;

        // Moves last_update on to now when the option holds new articles, so the next slot takes
        // only later ones.
        public void Update(ref dbObject db, DateTime now)
        {
            if (!HasArticles)
                return;
            db.Execute("UPDATE options SET last_update = @p0 WHERE id = @p1", now, Id);
            LastUpdate = now;
        }
    }

    public class Options : List<Option>
    {
        // Adds the packet's options, by id.
        public void Load(ref dbObject db, Packet packet)
        {
            DataTable table = db.Select("SELECT id, category, last_update FROM options WHERE packet_id = @p0 ORDER BY id", packet.Id);
            foreach (DataRow row in table.Rows)
                Add(new Option { Id = (int)row["id"], Category = (string)row["category"], LastUpdate = (DateTime)row["last_update"] });
        }
    }
}
