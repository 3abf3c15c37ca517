/*
 * Generic JSON envelope that pairs a typed data array with paging links; with opt-in
 * serialization, only the two attributed properties are bound.
 */
using Newtonsoft.Json;

namespace FacebookAPI.Entities
{
    [JsonObject(MemberSerialization.OptIn)]
    public class DataContainer<T>
    {
        public DataContainer()
            : this(false)
        {
        }

        public DataContainer(bool initEmpty)
        {
            // With initEmpty true, Data starts as a zero-length array instead of null.
            if (initEmpty)
            {
                Data = new T[0];
            }
        }

        [JsonProperty("data")]
        public T[] Data { get; set; }

        [JsonProperty("paging")]
        public Paging Paging { get; set; }
    }
}
