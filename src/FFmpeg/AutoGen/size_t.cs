/*
 * Wraps a single unsigned 32-bit value in its own struct type.
 */
namespace FFmpeg.AutoGen
{
    public struct size_t
    {
        public uint value;
    }
}
