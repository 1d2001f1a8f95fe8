/*
 * Exception type with the three usual constructors, each handing message and inner exception to
 * Exception.
 */
using System;

namespace ValraLin.FrameWork.Exceptions
{
    public class AssertFailedException: Exception
    {
        public AssertFailedException(string msg, Exception ex) : base(msg, ex)
        {        }
        public AssertFailedException(string msg) : base(msg)
        { }
        public AssertFailedException()
        { }
    }
}
