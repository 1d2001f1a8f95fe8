/*
 * Formats debug text by putting a level prefix in front of a message and returning the string;
 * nothing is written anywhere.
 */
using System;
using System.Text;

namespace ValraLin.FrameWork.DebugMessages
{
    public static class DebugWrite
    {
        public static string Information( string message )
        {
            return $"Information: {message}";
        }
        public static string Warning( string message )
        {
            return $"Warning: {message}";
        }
        public static string Error( string message )
        {
            return $"Error: {message}";
        }

        public static string Error( string message, Exception ex )
        {
            var sb = new StringBuilder();
            sb.AppendLine( $"Error: {message}" );
            AddException( sb, ex );
            return sb.ToString();
        }

        /// <summary>
        /// Recurses down the InnerException chain, adding message and stack trace for each level; a
        /// null exception adds nothing, leaving only the header line.
        /// </summary>
        private static void AddException(StringBuilder sb, Exception ex)
        {
            if ( ex == null ) return;

            sb.AppendLine( ex.Message );
            sb.AppendLine( ex.StackTrace );
            AddException( sb, ex.InnerException );
        }

    }
}
