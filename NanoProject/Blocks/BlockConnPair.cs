namespace NanoProject.Blocks
{
    /// <summary>
    /// A Block/Connection pair.  Used to keep track of a block we have created, and its corresponding
    /// Connection.
    /// </summary>
    public class BlockConnPair
    {
        public BlockBase Block;
        public Connection Connection;

        /// <summary>
        /// The pair keeps a newly created block with its matching connection so that the two can be
        /// handled together.
        /// </summary>
        public BlockConnPair(BlockBase block, Connection connection)
        {
            Block = block;
            Connection = connection;
        }

        public override string ToString()
        {
            return string.Format("{0} Block, {1} Connection", Block.Type, Connection.ToString());
        }

    }
}
