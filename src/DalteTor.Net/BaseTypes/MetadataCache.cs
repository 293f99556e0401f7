using System.Collections.Generic;
using System.Threading;
using DalteTor.Net.Interop.Manager;
using DalteTor.Net.Interop.Types;
using DalteTor.Net.Patterns;

namespace DalteTor.Net.BaseTypes
{
    /// <summary>
    /// Reads the engine's metadata for a generator's client and keeps the newest in a pool.
    /// </summary>
    internal class MetadataCache : IMetadataCache
    {
        /// <summary>
        /// Room for one engine record: frame number, timestamp, gesture count, then the gestures, each an Int32.
        /// </summary>
        private const int METADATA_SIZE = 256;

        private readonly IGenerator _generator;
        private readonly DataPool<long, Tuple<long, Dictionary<tagDALTETOR_MD_GESTURE_e, long>>> _pool;
        private readonly byte[] _metadata = new byte[METADATA_SIZE];

        public MetadataCache(IGenerator generator, int poolDepth)
        {
            _generator = generator;
            _pool = new DataPool<long, Tuple<long, Dictionary<tagDALTETOR_MD_GESTURE_e, long>>>(poolDepth);
        }

        public DataPool<long, Tuple<long, Dictionary<tagDALTETOR_MD_GESTURE_e, long>>>.Entry Latest
        {
            get { return _pool.Latest; }
        }

        /// <summary>
        /// Reads all the metadata queued for the client and stores the newest record.
        /// </summary>
        /// <remarks>
        /// Runs on the engine's and the generator's threads, so an engine error gives false rather than an exception.
        /// </remarks>
        /// <param name="hKillThread">When set, nothing is read. May be null.</param>
        /// <returns>True when a new record was stored.</returns>
        public bool OnCallback(ManualResetEvent hKillThread)
        {
            bool isNew = false;
            int remaining;
            // The engine sets remaining: above 0 means a record was read, above 1 means more
            // follow. The loop drains the queue, so _metadata ends up holding the last record.
            do
            {
                // Checked on each pass, so a long queue cannot hold up a shutdown.
                if (hKillThread != null && hKillThread.WaitOne(0))
                {
                    return false;
                }
                // Reset before each call, so a call that sets nothing ends the loop.
                remaining = 0;
                if (Client.GetMetadata(_generator.ClientID, _metadata, ref remaining) != DALTETOR_ERROR_e.DALTETOR_ERROR_OK)
                {
                    return false;
                }
                // Once any pass has read a record, this stays true.
                isNew |= remaining > 0;
            } while (remaining > 1);

            if (!isNew)
            {
                return false;
            }
            var entry = _pool.CheckOutFreeEntryForUpdate();
            // Layout: bytes 0-3 are the frame number, 4-7 the timestamp, 8-11 the gesture count,
            // then 4 bytes per gesture from byte 12.
            entry.Key = System.BitConverter.ToInt32(_metadata, 0);
            var gestures = new Dictionary<tagDALTETOR_MD_GESTURE_e, long>();
            for (int i = 0; i < System.BitConverter.ToInt32(_metadata, 8); i++)
            {
                // Each present gesture maps to this frame's number. A gesture listed twice keeps
                // one key.
                gestures[(tagDALTETOR_MD_GESTURE_e)System.BitConverter.ToInt32(_metadata, 12 + 4 * i)] = entry.Key;
            }
            // The timestamp is read unsigned, so values above Int32.MaxValue stay positive in the
            // long.
            entry.Value = new Tuple<long, Dictionary<tagDALTETOR_MD_GESTURE_e, long>>(System.BitConverter.ToUInt32(_metadata, 4), gestures);
            // Checking in publishes the entry as Latest.
            _pool.CheckInEntryForUpdate(entry);
            return true;
        }
    }
}
