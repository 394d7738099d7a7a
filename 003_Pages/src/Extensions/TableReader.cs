/*
 * Keeps an in-memory map from a hash of the user id and an address to that page's path, source and
 * playback address. GetTable hashes a Uri into a Table handle, whose Add and Update write into the
 * rows of the shared Current instance. GetData reads a row back by its hash.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using rallaLio.Models;

namespace rallaLio.Extensions
{
    /// <summary>
    /// The pages kept by the hash of their user and address
    /// </summary>
    public class TableReader
    {
        public static TableReader Current { get; } = new TableReader();

        /// <summary>
        /// Combined with the address in every hash. It starts out empty.
        /// </summary>
        public static String UserID { get; set; } = "";

        private readonly Dictionary<String, ServiceDatumModel> rows = new Dictionary<String, ServiceDatumModel>();

        public Task<ServiceDatumModel> GetData(TSHashTableModel key)
        {
            // Returns null when no row has that hash.
            return Task.FromResult(rows.GetValueOrDefault(key.Hash));
        }

        public static Table GetTable(Uri uri)
        {
            // Hashes the Uri's OriginalString, the address as it was written, not a normalized
            // form.
            return new Table(TSHashTableModel.GetHash(UserID, uri.OriginalString));
        }

        public class Table
        {
            private readonly String hash;

            public Table(String hash)
            {
                this.hash = hash;
            }

            public Task Add(String path, String source, String playbackUri)
            {
                // Replaces any row already stored under this hash.
                Current.rows[hash] = new ServiceDatumModel { Path = path, Source = source, PlaybackUri = playbackUri };

                return Task.CompletedTask;
            }

            public Task Update(String playbackUri, String source)
            {
                // The indexer throws KeyNotFoundException unless Add has already stored a row for
                // this hash.
                ServiceDatumModel row = Current.rows[hash];
                row.Source = source;
                // A null playbackUri keeps the previous value, but a null source overwrites the
                // stored one.
                row.PlaybackUri = playbackUri ?? row.PlaybackUri;

                return Task.CompletedTask;
            }
        }
    }
}
