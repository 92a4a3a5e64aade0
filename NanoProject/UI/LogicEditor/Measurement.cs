namespace NanoProject.UI.LogicEditor
{
    /// <summary>
    /// The straight distance between two connector points, in segments, and the direction to walk
    /// it. NullRoute (-1 segments, no direction) means the points are not on one straight line.
    /// </summary>
    public struct Measurement
    {
        public int Segments;
        public Directions Direction;

        public static Measurement NullRoute
        {
            get
            {
                Measurement measurement;
                measurement.Segments = -1;
                measurement.Direction = Directions.None;
                return measurement;
            }
        }
    }
}
