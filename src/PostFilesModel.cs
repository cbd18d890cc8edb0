/*
 * Carries a text Parameter and a list of files, each held as raw bytes with its name.
 */
using System.Collections.Generic;

namespace Draveza.ClassLib
{
    public class PostFilesModel
    {
        public string Parameter { get; set; }
        public List<BytesFile> Files { get; set; }
    }

    public class BytesFile
    {
        public byte[] Bytes { get; set; }
        public string FileName { get; set; }
    }
}
