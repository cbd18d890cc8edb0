/*
 * Holds an integer State together with a Url and a Message.
 */
namespace Draveza.ClassLib
{
    public class StatusModel
    {
        public int State { get; set; }
        public string Url { get; set; }
        public string Message { get; set; }
    }
}
