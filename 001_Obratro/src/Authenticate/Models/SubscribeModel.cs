/*
 * Holds one page of subscription results: paging values, the channel list and an HTTP status code
 * with its description.
 */
using Authenticate.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Authenticate.Models
{
    public class SubscribeModel
    {
        public String Cursor { get; set; }
        public UInt64 NextPage { get; set; }
        public Int64 Total { get; set; }
        public Int32 Current_Index { get; set; }

        /// <summary>
        /// Starts as an empty collection, so items can be added without a null check.
        /// </summary>
        public ObservableCollection<SubscribeDatumModel> List { get; set; } = new();

        public HttpStatusCode fullHttpStatusCode { get; set; }

        public class HttpStatusCode
        {
            public Int32 Code { get; set; }
            public String Description { get; set; }
        }
    }
}
