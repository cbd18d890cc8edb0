/*
 * Plain data types for a distance-matrix response. A response holds rows, each row holds elements,
 * and each element carries a Distance and a Duration as Text/Value string pairs, plus a status.
 */
namespace Draveza.ClassLib
{
    public class MatrixRowProperty
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }

    public class MatrixRowElement
    {
        public MatrixRowProperty Distance { get; set; }
        public MatrixRowProperty Duration { get; set; }
        public string Status { get; set; }
    }

    public class MatrixRow
    {
        public MatrixRowElement[] Elements { get; set; }
    }

    public class DistanceMatrixResponse
    {
        public string[] Destination_addresses { get; set; }
        public string[] Origin_addresses { get; set; }
        public MatrixRow[] Rows { get; set; }
        public string Status { get; set; }
    }

    /// <summary>
    /// Pairs an arbitrary Target object with one matrix element.
    /// </summary>
    public class DistanceMatrixModel
    {
        public object Target { get; set; }
        public MatrixRowElement MapInfo { get; set; }
    }
}
