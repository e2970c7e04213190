/*
 * Exception types with fixed messages, one for bad input data and one for an invalid parameter.
 */
using System;
using SevenZip;
using SevenZip.Compression;
using SevenZip.Compression.RangeCoder;

namespace SevenZip
{
    class DataErrorException : ApplicationException
    {
        public DataErrorException() : base("Data Error") { }
    }
}

namespace SevenZip
{
    class InvalidParamException : ApplicationException
    {
        public InvalidParamException() : base("Invalid Parameter") { }
    }
}
