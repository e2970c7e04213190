/*
 * Decodes fixed-width symbols bit by bit with a binary tree of adaptive bit models, either
 * most-significant bit first or least-significant bit first. The tree needs Init before decoding.
 */
using System;

namespace SevenZip.Compression.RangeCoder
{
    struct BitTreeDecoder
    {
        BitDecoder[] Models;
        int NumBitLevels;

        public BitTreeDecoder(int numBitLevels)
        {
            NumBitLevels = numBitLevels;
            // Nodes sit at indices 1 through 2^n − 1, with node m's children at 2m and 2m+1; index
            // 0 is unused, which is why Init starts at 1.
            Models = new BitDecoder[1 << numBitLevels];
        }

        public void Init()
        {
            for (uint i = 1; i < (1 << NumBitLevels); i++)
                Models[i].Init();
        }

        public uint Decode(Decoder rangeDecoder)
        {
            uint m = 1;
            for (int bitIndex = NumBitLevels; bitIndex > 0; bitIndex--)
                m = (m << 1) + Models[m].Decode(rangeDecoder);
            // m ends in the range [2^n, 2^(n+1)), and dropping the leading 1 gives the symbol. For
            // n = 3 and bits 1,0,1, m goes 1 → 3 → 6 → 13, and 13 − 8 = 5.
            return m - ((uint)1 << NumBitLevels);
        }

        public uint ReverseDecode(Decoder rangeDecoder)
        {
            uint m = 1;
            uint symbol = 0;
            for (int bitIndex = 0; bitIndex < NumBitLevels; bitIndex++)
            {
                uint bit = Models[m].Decode(rangeDecoder);
                m <<= 1;
                m += bit;
                // The first decoded bit is bit 0, so bits 1,0,1 give 1 | 0 | 4 = 5.
                symbol |= (bit << bitIndex);
            }
            return symbol;
        }

        /// <summary>
        /// Same walk over a tree stored inside a shared model array, offset by startIndex.
        /// </summary>
        public static uint ReverseDecode(BitDecoder[] Models, UInt32 startIndex,
            Decoder rangeDecoder, int NumBitLevels)
        {
            uint m = 1;
            uint symbol = 0;
            for (int bitIndex = 0; bitIndex < NumBitLevels; bitIndex++)
            {
                uint bit = Models[startIndex + m].Decode(rangeDecoder);
                m <<= 1;
                m += bit;
                symbol |= (bit << bitIndex);
            }
            return symbol;
        }
    }
}
