/*
 * Argument guards that throw AssertFailedException with a FrameworkMessages text when their check
 * fails and return silently otherwise.
 */
using ValraLin.FrameWork.Exceptions;

namespace ValraLin.FrameWork.Testing
{
    /// <summary>
    /// Argument checks; a failed check throws AssertFailedException.
    /// </summary>
    public static class Assert
    {
        public static void IsNotNull(object value)
        {
            if (value == null)
                throw new AssertFailedException(FrameworkMessages.NullParameterToAssert);
        }

        public static void IsNotEmpty(string value)
        {
            // Null and empty strings both fail, but a whitespace-only string passes.
            if (string.IsNullOrEmpty(value))
                throw new AssertFailedException(FrameworkMessages.AssertionFailed);
        }

        public static void IsTrue(bool condition, string message)
        {
            // The caller's message follows the standard failure text.
            if (!condition)
                throw new AssertFailedException(string.Format("{0} {1}", FrameworkMessages.AssertionFailed, message));
        }
    }
}
