/*
 * Maps values of enum type T to optional texts, starting with an empty dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RenraRix.Multilang
{
	public class BaseEnumAssoc<T> where T : struct
	{
		public Dictionary<T, string?> Texts { get; } = new Dictionary<T, string>();

		public Type EnumType { get; }

		public BaseEnumAssoc()
		{
			EnumType = typeof(T);
			// The struct constraint also admits non-enum types such as int, so this runtime check
			// rejects them.
			if (!EnumType.IsEnum)
			{
				throw new Exception("Passed type is not an enum");
			}
			TypeDescriptor.GetConverter(EnumType).GetStandardValues().CopyTo(Enum.GetValues(EnumType), 0);
		}
	}
}
