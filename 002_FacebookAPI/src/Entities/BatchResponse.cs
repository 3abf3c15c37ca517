/*
 * Holds one sub-response of a batch reply: its status code, its headers as name/value pairs, and
 * its body as unparsed text.
 */
using System.Collections.Generic;

namespace FacebookAPI.Entities
{
    public class BatchResponse
    {
        public int Code { get; set; }

        public List<Header> Headers { get; set; }

        public string Body { get; set; }
    }


    public class Header
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
