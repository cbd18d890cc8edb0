/*
 * Holds an attachment's Url and Name as two plain strings.
 */
namespace Draveza.ClassLib
{
    public class AttachmentModel
    {
        public string Url { get; set; }
        public string Name { get; set; }
    }
}
