using System;
using System.Collections.Generic;

namespace Silver.Core
{
	/// <summary>
	/// The errors that a configuration reader collected, in the order they were found.
	/// </summary>
	[Serializable]
	public class Errors : List<Error>
	{
		public Errors()
		{
		}
	}

	/// <summary>
	/// One error message. The same instance may be copied from one list into another.
	/// </summary>
	[Serializable]
	public class Error
	{
		private string message = "";

		public Error()
		{
		}

		public Error(string message)
		{
			this.message = message;
		}

		public string Message
		{
			get { return message; }
			set { message = value; }
		}

		public override string ToString()
		{
			return message;
		}
	}
}
