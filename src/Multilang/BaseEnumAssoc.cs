using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RenraRix.Multilang
{
	public class BaseEnumAssoc<T> where T : struct
	{
		public Dictionary<T, string?> D { get; } = new Dictionary<T, string>();

		public Type E { get; }

		public BaseEnumAssoc()
		{
			// Gets the type object for T from a boxed default value.
			E = ((T?)(object)default(T)).GetType();
			// The struct constraint still admits non-enum types, so check at runtime.
			if (!E.IsEnum)
			{
				throw new Exception("Passed type is not an enum");
			}
			TypeDescriptor.GetConverter(E).GetStandardValues().CopyTo((Array)Enum.GetValues(E), 0);
		}
	}
}
