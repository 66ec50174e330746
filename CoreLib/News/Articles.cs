using System;
using System.Collections.Generic;
using System.Data;
using CoreLib;

namespace News
{
    /// <summary>
    /// A news article of a category.
    /// </summary>
    public class Article
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public DateTime Published { get; set; }
    }

    public class Articles : List<Article>
    {
        // Adds the articles of the option's category published after its last update, oldest first.
        public void Load(ref dbObject db, Option option)
        {
            DataTable table = db.Select("SELECT id, title, published FROM articles WHERE category = @p0 AND published > @p1 ORDER BY published, id",
                option.Category, option.LastUpdate);
            foreach (DataRow row in table.Rows)
                Add(new Article { Id = (int)row["id"], Title = (string)row["title"], Published = (DateTime)row["published"] });
        }
    }
}
