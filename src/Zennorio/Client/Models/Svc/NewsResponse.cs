/*
 * Delivers news items, where each item decides its own visibility from its UTC start and end
 * times.
 */
using System;
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class NewsResponse : ResponseBase
    {
        public List<NewsItem> News;
    }

    public class NewsItem
    {
        public string Message { get; set; }
        public string LinkUrl { get; set; }

        public string Title { get; set; }
        public string ImageUrl { get; set; }
        

        public DateTime StartDateUtc { get; set; }
        public DateTime EndDateUtc { get; set; }

        /// <summary>
        /// An item is shown only strictly between its start and end, so it is hidden at exactly its
        /// start or end instant.
        /// </summary>
        public bool ShowItem
        {
            get
            {
                return StartDateUtc < DateTime.UtcNow && EndDateUtc > DateTime.UtcNow;
            }
        }
    }
}
