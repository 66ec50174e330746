using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using CoreLib;
using Utils;

namespace News
{
    /// <summary>
    /// A news packet: sent at its hour and five-minute slot with the new articles of its options.
    /// </summary>
    public class Packet
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Options Options { get; set; }
    }

    public class Packets : List<Packet>
    {
        // Adds the packets due at the time's hour and slot, by id.
        public void Load(ref dbObject db, Time time)
        {
            DataTable table = db.Select("SELECT id, name FROM packets WHERE send_hour = @p0 AND send_minute_id = @p1 ORDER BY id",
                time.Date.Hour, time.MinuteId);
            foreach (DataRow row in table.Rows)
                Add(new Packet { Id = (int)row["id"], Name = (string)row["name"] });
        }

        // Puts one outbox row for each packet that holds at least one new article.
        public void Send(ref dbObject db)
        {
            foreach (Packet packet in this)
            {
                StringBuilder body = new StringBuilder(packet.Name + "\n");
                bool hasArticles = false;
                foreach (Option option in packet.Options)
                {
                    if (!option.HasArticles)
                        continue;
                    hasArticles = true;
                    body.Append(option.Category + "\n");
                    foreach (Article article in option.Articles)
                        body.Append("- " + article.Title + "\n");
                }
                if (hasArticles)
                    db.Execute("INSERT INTO outbox (packet_id, sent, body) VALUES (@p0, @p1, @p2)",
                        packet.Id, DateTime.Now, body.ToString());
            }
        }
    }
}
