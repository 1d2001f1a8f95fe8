/*
 * Supplies fixed message strings through static read-only properties of an internal class. Each
 * getter returns a literal equal to its own property name, so any text built from these values
 * shows that name and no wording. Nothing is stored or changed, so the properties can be read in
 * any order.
 */
namespace ValraLin.FrameWork.Testing
{
    /// <summary>
    /// Has no fields or instance members, so no instance is ever needed; every value comes from a
    /// static getter.
    /// </summary>
    internal class FrameworkMessages
    {
        internal static string AreSameGivenValues
        {
            get { return "AreSameGivenValues"; }
        }

        internal static string AreEqualDifferentTypesFailMsg
        {
            get { return "AreEqualDifferentTypesFailMsg"; }
        }

        internal static string AreEqualFailMsg
        {
            get { return "AreEqualFailMsg"; }
        }

        internal static string AreNotEqualFailMsg
        {
            get { return "AreNotEqualFailMsg"; }
        }

        internal static string AreEqualDeltaFailMsg
        {
            get { return "AreEqualDeltaFailMsg"; }
        }

        internal static string AreNotEqualDeltaFailMsg
        {
            get { return "AreNotEqualDeltaFailMsg"; }
        }

        internal static string AreEqualCaseFailMsg
        {
            get { return "AreEqualCaseFailMsg"; }
        }

        internal static string IsInstanceOfFailMsg
        {
            get { return "IsInstanceOfFailMsg"; }
        }

        internal static string IsNotInstanceOfFailMsg
        {
            get { return "IsNotInstanceOfFailMsg"; }
        }

        /// <summary>
        /// Each read returns the same interned literal, so repeated reads compare equal by content
        /// and by reference.
        /// </summary>
        internal static string AssertionFailed
        {
            get { return "AssertionFailed"; }
        }

        internal static string WrongExceptionThrown
        {
            get { return "WrongExceptionThrown"; }
        }

        internal static string NoExceptionThrown
        {
            get { return "NoExceptionThrown"; }
        }

        /// <summary>
        /// Like every other property here, this string holds no format placeholders such as {0}, so
        /// arguments passed to string.Format with it would not appear in the text.
        /// </summary>
        internal static string NullParameterToAssert {
            get { return "NullParameterToAssert"; }
        }

        internal static string CommonNullInMessages {
            get { return "CommonNullInMessages"; }
        }
    }
}
