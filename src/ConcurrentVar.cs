using System;
using System.Threading;

namespace ValraLin.FrameWork
{
	/// <summary>
	/// Generic class for thread-safe access to reference or value type variables
	/// </summary>
	/// <typeparam name="T">The type of the variable to be stored</typeparam>
	/// <remarks>
	/// Example: HttpMessageCount = new ConcurrentVar<int>(0);
	/// </remarks>
	public class ConcurrentVar<T>
	{
		#region MEMBERS
		/// <summary>
		/// One static lock is shared by every ConcurrentVar instance of the same closed type, so
		/// unrelated variables of that type contend with each other.
		/// </summary>
		private static ReaderWriterLock objLock = new ReaderWriterLock();
		private T storedValue;
		private const int TimeoutMilliseconds = 100;
		#endregion

		public ConcurrentVar()
		{ }

		public ConcurrentVar(T value)
		{
		    Value = value;
		}

	    /// <summary>
		/// Thread-safe access to stored value (get and set)
		/// </summary>
		public T Value
		{
			get
			{
				// A 100 ms timeout makes both get and set throw instead of waiting indefinitely
				// under contention.
				objLock.AcquireReaderLock(TimeoutMilliseconds); // throws ApplicationException if lock acquisition times out
				try
				{
					return storedValue; // copy in, copy out
				}
				finally
				{
					objLock.ReleaseReaderLock();
				}
			}
			set
			{
				objLock.AcquireWriterLock(TimeoutMilliseconds); // throws ApplicationException if lock acquisition times out
				try
				{
					storedValue = value; // copy in, copy out
				}
				finally
				{
					objLock.ReleaseWriterLock();
				}
			}
		}
	} // class ConcurrentVar
}
