/*
 * Holds incremental-source state for items of type T as plain settable properties: a cursor
 * string, an unsigned next-page number, a signed total, an index, and an ObservableCollection
 * list, which raises change notifications as items are added or removed.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace rallaLio.Models
{
    public class IncrementalSourceModel<T>
    {
        /// <value>The cursor.</value>
        public global::System.String Cursor { get; set; }
		/// <value>The next page.</value>
		public global::System.UInt64 NextPage
		{
			get;
			set;
		}

        /// <value>The total.</value>
        public global::System.Int64 Total
        {
            get;
            set;
        }

        /// <value>The current_ index.</value>
        public global::System.Int32 Current_Index
        {
            get;
            set;
        }

        /// <value>The list.</value>
        public global::System.Collections.ObjectModel.ObservableCollection<T> List
        {
            get;
            set;
        }
    }
}
