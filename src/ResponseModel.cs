/*
 * Response envelope with an integer Success, error strings, a message, and untyped Data and Files
 * payloads.
 */
using System.Collections.Generic;

namespace Draveza.ClassLib
{
    public class ResponseModel
    {
        public int Success { get; set; }
        public List<string> Errors { get; set; }
        public string Message { get; set; }

        public object Data { get; set; }
        public object Files { get; set; }
    }
}
