/*
 * Exception type with the three usual constructors, each passing its message and inner exception
 * straight to Exception.
 */
using System;

namespace ValraLin.FrameWork.Exceptions
{
    public class AssertInconclusiveException : Exception
    {
        public AssertInconclusiveException(string msg, Exception ex) : base(msg, ex)
        { }
        public AssertInconclusiveException(string msg) : base(msg)
        { }
        public AssertInconclusiveException()
        { }
    }
}
