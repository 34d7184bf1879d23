/*
 * Decompresses a stream of blocks into plain bytes; each block is either stored raw or coded with
 * fixed or per-block Huffman trees. Decompress pulls output through Inflater.Read, which reads a
 * block header whenever no block is active and then fills the caller's buffer from that block.
 * BitReader hands out bits least-significant first and keeps a running bit position. SlidingWindow
 * keeps the most recent output so back-references can copy earlier bytes. A match that does not
 * fit the caller's free space is parked in copyRemaining and copyDistance and finished on the next
 * Read, so all reads must go through one Inflater in order.
 */
namespace App
{
    using System;
    using System.IO;

    internal sealed class Inflation
    {
        public static void Decompress(Stream input, Stream output)
        {
            // Output is copied in 4096-byte chunks, and the loop ends only when Read returns 0.
            var buffer = new byte[4096];
            var inflater = new Inflater(input);

            int read;
            while ((read = inflater.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, read);
            }
        }

        /// <summary>
        /// Maps eight specific inputs to 0–6 or 8, with no input giving 7, and maps every other
        /// input to -1.
        /// </summary>
        internal static int NextState(int state)
        {
            switch (state)
            {
                case 23:
                    return 0;
                case 20:
                    return 1;
                case 21:
                    return 2;
                case 22:
                    return 5;
                case 16:
                    return 3;
                case 14:
                    return 4;
                case 19:
                    return 6;
                case 15:
                    return 8;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Pull-based decoder: the state of the current block and of any half-finished match lives
        /// in fields, so Read can stop at any byte and resume on the next call.
        /// </summary>
        public sealed class Inflater
        {
            private BitReader reader;
            private DecoderTables tables;
            /// <summary>
            /// Set from the first header bit; once it is true, the next header request returns
            /// false and decoding ends.
            /// </summary>
            private bool lastBlock;
            /// <summary>
            /// Bytes still to be copied from the current raw (type 4) block.
            /// </summary>
            private int storedRemaining;
            /// <summary>
            /// Together with lastPosition, records reader.position in bits: here at the start of
            /// the current header, there after the latest header or block read.
            /// </summary>
            private long blockStartPosition;
            private long lastPosition;
            private bool finished;
            /// <summary>
            /// Bytes of the current back-reference not yet written because the caller's buffer
            /// filled; copyDistance keeps its distance for the resume.
            /// </summary>
            private int copyRemaining;
            /// <summary>
            /// Set once symbol 256 is decoded; a coded block then yields 0 bytes, which makes Read
            /// move on to the next header.
            /// </summary>
            private bool endOfBlock;
            /// <summary>
            /// Every byte produced, raw or decoded, is also written here so later matches can refer
            /// back to it.
            /// </summary>
            private SlidingWindow window = new SlidingWindow(32769);
            /// <summary>
            /// A value of -1 means no block is active and a header must be read next.
            /// </summary>
            private int blockType = -1;
            private int copyDistance = -1;

            public Inflater(Stream input)
            {
                reader = new BitReader(input);
            }

            public int Read(byte[] buffer, int offset, int count)
            {
                // Once finished is set it stays set, so later calls return 0 without touching the
                // input.
                if (count == 0 || finished)
                {
                    return 0;
                }

                int total = 0;
                while (total < count)
                {
                    // A header always leaves blockType at 0–7, so this runs once per block unless
                    // the last block has already ended.
                    while (blockType < 0 && !finished)
                    {
                        finished = !ReadBlockHeader();
                    }

                    if (finished)
                    {
                        break;
                    }

                    // Fills the rest of the request from the current block; a result of 0 means
                    // the block is exhausted, so blockType is reset to force a new header on the
                    // next pass.
                    int read = ReadBlock(buffer, offset + total, count - total);
                    if (read > 0)
                    {
                        total += read;
                    }
                    else
                    {
                        blockType = -1;
                    }
                }

                // An empty block is skipped instead of returned as 0, so a result below count
                // comes only from decoding having finished.
                return total;
            }

            private bool ReadBlockHeader()
            {
                if (lastBlock)
                {
                    return false;
                }

                // The header is one last-block bit, then a 3-bit type: 4 is raw, 2 uses the fixed
                // trees and 3 reads its trees from the stream.
                blockStartPosition = reader.position;
                lastBlock = reader.ReadBits(1) > 0;
                blockType = reader.ReadBits(3);

                if (blockType == 4)
                {
                    // Raw data starts on a byte boundary, so the leftover bits of the current byte
                    // are dropped; the 16-bit read that follows also empties the bit buffer, which
                    // lets ReadRaw read the stream directly.
                    reader.AlignToByte();
                    storedRemaining = reader.ReadBits(16) ^ 45874;
                    tables = null;
                    // With endOfBlock set, the coded-symbol branch of ReadBlock never runs for a
                    // raw block.
                    endOfBlock = true;
                }
                else if (blockType == 2)
                {
                    storedRemaining = 0;
                    tables = HuffmanTables.FixedTables;
                    endOfBlock = false;
                }
                else if (blockType == 3)
                {
                    GridPosition[] literalCodes;
                    GridPosition[] distanceCodes;
                    ReadDynamicTables(reader, out literalCodes, out distanceCodes);
                    storedRemaining = 0;
                    // Trees are rebuilt for each dynamic block and replace those of the previous
                    // block.
                    tables = HuffmanTables.CreateTables(literalCodes, distanceCodes);
                    endOfBlock = false;
                }

                lastPosition = reader.position;
                return true;
            }

            private int ReadBlock(byte[] buffer, int offset, int count)
            {
                int start = offset;

                // A raw block is copied straight from the stream into both the caller's buffer and
                // the window; a short stream read just returns fewer bytes, and Read calls again.
                if (blockType == 4)
                {
                    if (storedRemaining > 0)
                    {
                        int chunk = Math.Min(count, storedRemaining);
                        chunk = reader.ReadRaw(buffer, offset, chunk);
                        window.Write(buffer, offset, chunk);
                        storedRemaining -= chunk;
                        count -= chunk;
                        offset += chunk;
                    }
                }
                else if (!endOfBlock)
                {
                    // A match cut off by the previous call is finished before any new symbol is
                    // decoded.
                    if (copyRemaining > 0)
                    {
                        CopyMatch(buffer, ref offset, ref count);
                    }

                    // Symbols 0–255 are literal bytes, 256 ends the block and 257–285 start a
                    // length/distance match.
                    while (count > 0)
                    {
                        int symbol = DecodeSymbol(reader, tables.Literals);
                        endOfBlock = symbol == 256;
                        if (endOfBlock)
                        {
                            break;
                        }

                        if (symbol < 256)
                        {
                            buffer[offset++] = (byte)symbol;
                            window.WriteByte((byte)symbol);
                            count--;
                        }
                        else if (symbol <= 285)
                        {
                            int length = ReadLength(reader, symbol);
                            int distance = ReadDistance(reader, tables.Distances);
                            // A distance may reach only bytes already produced and still held in
                            // the window; for example, after 10 output bytes a distance of 11 is
                            // rejected.
                            if (distance <= 0 || distance > window.windowSize || distance > window.totalWritten)
                            {
                                throw new InvalidDataException("Invalid distance in compressed data.");
                            }

                            // The match is kept in fields so that CopyMatch can stop when the
                            // buffer fills and resume on the next call.
                            copyDistance = distance;
                            copyRemaining = length;
                            CopyMatch(buffer, ref offset, ref count);
                        }
                    }
                }

                lastPosition = reader.position;
                // Each branch advanced offset, so this is the number of bytes written in this
                // call.
                return offset - start;
            }

            /// <summary>
            /// Writes up to count bytes of the pending match. It fetches min(length, distance)
            /// bytes of history once and repeats them, which gives the run effect of a distance
            /// shorter than the length: distance 2 over "ab" with length 5 yields "ababa". Each
            /// piece also goes into the window, so a resumed copy reads the bytes just produced.
            /// </summary>
            private void CopyMatch(byte[] buffer, ref int offset, ref int count)
            {
                int length = Math.Min(copyRemaining, count);
                byte[] history = window.CopyHistory(copyDistance, Math.Min(length, copyDistance));
                // Both counters drop up front by the whole portion written now; any remainder
                // stays in copyRemaining for the next call.
                count -= length;
                copyRemaining -= length;

                while (length > history.Length)
                {
                    Array.Copy(history, 0, buffer, offset, history.Length);
                    offset += history.Length;
                    length -= history.Length;
                    window.Write(history, 0, history.Length);
                }

                Array.Copy(history, 0, buffer, offset, length);
                offset += length;
                window.Write(history, 0, length);
            }

            /// <summary>
            /// Decodes and discards count bytes in steps of at most 1024, and returns false if
            /// decoding ended before all of them were skipped.
            /// </summary>
            public bool Skip(int count)
            {
                var buffer = new byte[1024];
                int read;

                while (count > 0)
                {
                    if ((read = Read(buffer, 0, Math.Min(1024, count))) <= 0)
                    {
                        break;
                    }

                    count -= read;
                }

                return count <= 0;
            }

            /// <summary>
            /// Decodes and discards all remaining output until Read returns 0.
            /// </summary>
            public void Drain()
            {
                byte[] buffer = new byte[1024];

                do
                {
                }
                while (Read(buffer, 0, 1024) > 0);
            }

            /// <summary>
            /// Walks the tree one bit at a time, taking One on a 1 bit and Zero on a 0 bit, until a
            /// leaf holds the symbol.
            /// </summary>
            private static int DecodeSymbol(BitReader source, HuffmanNode node)
            {
                while (node != null && !node.IsLeaf)
                {
                    node = source.ReadBits(1) > 0 ? node.One : node.Zero;
                }

                return node.Value;
            }

            /// <summary>
            /// HuffmanTables supplies the base length and the extra-bit count for each symbol; the
            /// extra bits, read as a non-negative number, are added to the base.
            /// </summary>
            private static int ReadLength(BitReader source, int symbol)
            {
                int length;
                int extraBits;
                HuffmanTables.GetLengthBase(symbol, out length, out extraBits);

                if (extraBits > 0)
                {
                    return length + source.ReadBits(extraBits);
                }

                return length;
            }

            /// <summary>
            /// A decoded distance symbol selects a base distance and an extra-bit count, and those
            /// extra bits are added to the base.
            /// </summary>
            private static int ReadDistance(BitReader source, HuffmanNode tree)
            {
                int symbol = DecodeSymbol(source, tree);
                int distance = HuffmanTables.DistanceBase[symbol];
                int extraBits = HuffmanTables.DistanceExtraBits[symbol];

                if (extraBits > 0)
                {
                    return distance + source.ReadBits(extraBits);
                }

                return distance;
            }

            /// <summary>
            /// Reads a dynamic block's tree description: the counts of literal/length codes
            /// (257–288), distance codes (1–32) and code-length codes (4–19), then the code-length
            /// tree, then all code lengths as one run that is split into the two tables.
            /// </summary>
            private void ReadDynamicTables(BitReader source, out GridPosition[] literalCodes, out GridPosition[] distanceCodes)
            {
                int literalCount = source.ReadBits(5) + 257;
                int distanceCount = source.ReadBits(5) + 1;
                int codeLengthCount = source.ReadBits(4) + 4;
                int[] order = HuffmanTables.CodeLengthOrder;
                // The 19 slots are filled in CodeLengthOrder order, and slots beyond
                // codeLengthCount stay 0.
                int[] codeLengthLengths = new int[19];

                for (int index = 0; index < codeLengthCount; index++)
                {
                    codeLengthLengths[order[index]] = source.ReadBits(3);
                }

                HuffmanNode codeLengthTree = HuffmanTables.BuildTree(HuffmanTables.CreateCodes(codeLengthLengths));
                // Literal and distance lengths are decoded as one sequence, so a repeat code may
                // run from the last literal lengths into the distance lengths.
                int[] lengths = ReadCodeLengths(source, codeLengthTree, literalCount + distanceCount);

                literalCodes = new GridPosition[literalCount];
                for (int index = 0; index < literalCount; index++)
                {
                    // Column carries each symbol's code length into AssignCodes.
                    literalCodes[index].Column = lengths[index];
                }

                HuffmanTables.AssignCodes(literalCodes);

                distanceCodes = new GridPosition[distanceCount];
                for (int index = 0; index < distanceCount; index++)
                {
                    // Distance lengths start right after the literalCount literal lengths.
                    distanceCodes[index].Column = lengths[index + literalCount];
                }

                HuffmanTables.AssignCodes(distanceCodes);
            }

            /// <summary>
            /// Decodes count code lengths that use run codes: 0–15 are lengths as they stand, 16
            /// repeats the previous length 3–6 times, 17 gives 3–10 zeros and 18 gives 11–138
            /// zeros. The zero runs write nothing because a new array already holds zeros.
            /// </summary>
            private static int[] ReadCodeLengths(BitReader source, HuffmanNode tree, int count)
            {
                int[] lengths = new int[count];

                for (int index = 0; index < count; index++)
                {
                    int symbol = DecodeSymbol(source, tree);

                    if (symbol < 16)
                    {
                        lengths[index] = symbol;
                    }
                    else if (symbol == 16)
                    {
                        int repeat = source.ReadBits(2) + 3;
                        // A repeat needs a previous length and must not run past count; for
                        // example, at index 30 of 32 a repeat of 3 would reach index 32, so it
                        // throws.
                        if (index == 0 || index + repeat > count)
                        {
                            throw new InvalidDataException("Invalid code length repeat in compressed data.");
                        }

                        for (int step = 0; step < repeat; step++)
                        {
                            lengths[index + step] = lengths[index - 1];
                        }

                        // Moves index to the last filled slot, and the loop increment then steps
                        // past it: at index 10 with a repeat of 4, slots 10–13 are filled and the
                        // next symbol goes to slot 14.
                        index += repeat - 1;
                    }
                    else if (symbol == 17)
                    {
                        int repeat = source.ReadBits(3) + 3;
                        if (index + repeat > count)
                        {
                            throw new InvalidDataException("Invalid code length repeat in compressed data.");
                        }

                        index += repeat - 1;
                    }
                    else if (symbol == 18)
                    {
                        int repeat = source.ReadBits(7) + 11;
                        if (index + repeat > count)
                        {
                            throw new InvalidDataException("Invalid code length repeat in compressed data.");
                        }

                        index += repeat - 1;
                    }
                }

                return lengths;
            }
        }

        /// <summary>
        /// Reads bits least-significant first from whole stream bytes. Unread bits sit in bitBuffer
        /// between bitOffset and bitCount, and position counts the bits consumed.
        /// </summary>
        private sealed class BitReader
        {
            private uint bitBuffer;
            private int bitOffset;
            private int bitCount;
            private Stream stream;
            internal long position;

            internal BitReader(Stream input)
            {
                stream = input;
            }

            internal int ReadBits(int count)
            {
                position += count;
                // needed is how many more bits must be loaded; each new byte is placed above the
                // bits already held.
                int needed = count - (bitCount - bitOffset);

                while (needed > 0)
                {
                    // At end of stream ReadByte returns -1, and the checked cast to uint throws
                    // OverflowException.
                    bitBuffer |= checked((uint)stream.ReadByte()) << bitCount;
                    bitCount += 8;
                    needed -= 8;
                }

                // For example, after one byte is loaded, ReadBits(3) returns its low 3 bits and
                // leaves bitOffset at 3; a following ReadBits(5) loads nothing and returns the top
                // 5 bits.
                int value = (int)(bitBuffer >> bitOffset) & ((1 << count) - 1);

                bitOffset += count;

                // Once every buffered bit is used, the state resets so the next read starts on a
                // fresh byte.
                if (bitCount == bitOffset)
                {
                    bitCount = bitOffset = 0;
                    bitBuffer = 0u;
                    return value;
                }

                // Whole consumed bytes are shifted out so the 32-bit buffer keeps room for new
                // bytes.
                if (bitOffset >= 8)
                {
                    bitBuffer >>= bitOffset;
                    bitCount -= bitOffset;
                    bitOffset = 0;
                }

                return value;
            }

            /// <summary>
            /// Discards the rest of a partly read byte, and position still advances by the skipped
            /// bits.
            /// </summary>
            internal void AlignToByte()
            {
                if (bitCount != bitOffset)
                {
                    position += bitCount - bitOffset;
                }

                bitCount = bitOffset = 0;
                bitBuffer = 0u;
            }

            /// <summary>
            /// Reads straight from the stream and bypasses bitBuffer, so it is only in step when no
            /// bits are buffered, as after AlignToByte followed by a 16-bit read.
            /// </summary>
            internal int ReadRaw(byte[] buffer, int offset, int count)
            {
                int read = stream.Read(buffer, offset, count);
                // A short read is not retried. position advances only by the bytes actually read,
                // multiplied by 8 to count bits, and the caller counts only those bytes.
                position += read << 3;
                return read;
            }
        }

        /// <summary>
        /// Circular buffer of the last windowSize output bytes: index is where the next byte goes,
        /// which is also the oldest byte once the buffer has wrapped. totalWritten counts every
        /// byte ever written, so distances that reach before the start of output can be rejected.
        /// </summary>
        private sealed class SlidingWindow
        {
            private byte[] buffer;
            private int index;
            internal int windowSize;
            internal long totalWritten;

            internal SlidingWindow(int size)
            {
                windowSize = size;
                buffer = new byte[size];
            }

            internal void WriteByte(byte value)
            {
                buffer[index++] = value;

                if (index >= windowSize)
                {
                    index = 0;
                }

                totalWritten++;
            }

            internal void Write(byte[] source, int offset, int count)
            {
                totalWritten += count;

                // A write at least as long as the window keeps only its last windowSize bytes,
                // stored from slot 0, so index 0 is again the oldest byte.
                if (count >= windowSize)
                {
                    Array.Copy(source, offset + count - windowSize, buffer, 0, windowSize);
                    index = 0;
                    return;
                }

                // In a wrapping write with windowSize 8, index 6 and count 4, two bytes go to
                // slots 6–7 and two to slots 0–1, and index becomes 2.
                if (index + count > windowSize)
                {
                    int first = windowSize - index;
                    int rest = index + count - windowSize;
                    Array.Copy(source, offset, buffer, index, first);
                    Array.Copy(source, offset + first, buffer, 0, rest);
                    index = rest;
                    return;
                }

                Array.Copy(source, offset, buffer, index, count);
                index += count;

                if (index == windowSize)
                {
                    index = 0;
                }
            }

            /// <summary>
            /// Returns length bytes that start distance bytes back from index; CopyMatch keeps
            /// length at most distance, so the copy never reaches past the newest byte.
            /// </summary>
            internal byte[] CopyHistory(int distance, int length)
            {
                byte[] result = new byte[length];

                // Here the start lies before slot 0, so it wraps to the end of the buffer: with
                // windowSize 8, index 2, distance 5 and length 4, it takes slots 5–7 and then slot
                // 0.
                if (index < distance)
                {
                    int tail = distance - index;

                    if (tail < length)
                    {
                        Array.Copy(buffer, windowSize - tail, result, 0, tail);
                        Array.Copy(buffer, 0, result, tail, length - tail);
                    }
                    else
                    {
                        Array.Copy(buffer, windowSize - tail, result, 0, length);
                    }
                }
                else
                {
                    Array.Copy(buffer, index - distance, result, 0, length);
                }

                return result;
            }
        }
    }
}
