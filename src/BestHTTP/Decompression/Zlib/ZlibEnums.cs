/*
 * Enumerations for the zlib port: block state, compression mode and strategy, deflate flavor,
 * flush type and stream format.
 */
namespace BestHTTP.Decompression.Zlib
{
    internal enum BlockState
    {
        NeedMore,
        BlockDone,
        FinishStarted,
        FinishDone
    }

    public enum CompressionMode
    {
        Compress,
        Decompress
    }

    public enum CompressionStrategy
    {
        Default,
        Filtered,
        HuffmanOnly
    }

    internal enum DeflateFlavor
    {
        Store,
        Fast,
        Slow
    }

    public enum FlushType
    {
        None,
        Partial,
        Sync,
        Full,
        Finish
    }

    /// <summary>
    /// The explicit values 1950 to 1952 mean the default value 0 matches no member.
    /// </summary>
    internal enum ZlibStreamFlavor
    {
        ZLIB = 1950,
        DEFLATE = 1951,
        GZIP = 1952
    }
}
