namespace NanoProject
{
    using NanoProject.Resources;

    public static class ProjectSchema
    {
        /// <summary>
        /// Current schema used by Presenter to vet XML project files
        /// </summary>
        public static readonly ushort LatestProjectSchema;

        /// <summary>
        /// Latest version of Binary project file schema
        /// when presenter generates a new binary project, it writes this number into the file
        /// </summary>
        public static readonly ushort LatestBinarySchema;

        /// <summary>
        /// Minimum legal version of binary schema
        /// </summary>
        public static readonly byte MinBinarySchema;

        /// <summary>
        /// Maximum legal version of binary schema
        /// </summary>
        public static readonly byte MaxBinarySchema;

        /// <summary>
        /// Every version is 4, so 4 is the only binary schema IsBinarySchemaValid accepts.
        /// </summary>
        static ProjectSchema()
        {
            LatestProjectSchema = (ushort)4;

            LatestBinarySchema = (ushort)4;

            MinBinarySchema = (byte)4;

            // Tying the maximum to the latest binary schema means raising LatestBinarySchema also
            // widens the accepted range. The cast to byte keeps only the low 8 bits, so a value
            // above 255 would wrap.
            MaxBinarySchema = (byte)LatestBinarySchema;
        }

        /// <summary>
        /// Both bounds are inclusive, so with Min and Max both 4, only 4 is accepted.
        /// </summary>
        public static bool IsBinarySchemaValid(int schema)
        {
            return (schema >= MinBinarySchema && schema <= MaxBinarySchema);
        }
    }
}
