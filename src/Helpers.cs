/*
 * Small generic helpers, each forwarding to one framework member: Control.AutoSize and
 * Control.Enabled, Type.FullName, XmlNode.SelectSingleNode, string.Concat and File.OpenText.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

namespace RenraRix
{
	internal sealed class Helpers
	{
		/// <summary>
		/// LayoutKind.Auto lets the runtime choose the field layout, so this struct cannot be
		/// passed to unmanaged code.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		internal struct BoolHolder
		{
			internal bool Value;
		}

		static Helpers()
		{
			WaitOperation.Initialize();
		}

		internal static void SetAutoSize<TControl>(TControl control, bool autoSize, short key1, short key2) where TControl : Control
		{
			control.AutoSize = autoSize;
		}

		internal static string GetFullName<TType>(TType type, short key1, int key2) where TType : Type
		{
			return type.FullName;
		}

		internal static XmlNode SelectSingleNode<TNode, TPath>(TNode node, TPath xpath, short key1, char key2) where TNode : XmlNode where TPath : class
		{
			// The cast through object throws InvalidCastException when xpath is not a string.
			return node.SelectSingleNode((string)(object)xpath);
		}

		/// <summary>
		/// The result is first followed by second, even though the type parameters are listed in
		/// the opposite order; a null argument adds nothing to the text.
		/// </summary>
		internal static string Concat<TSecond, TFirst>(TFirst first, TSecond second, short key1, char key2)
		{
			return string.Concat(first, second);
		}

		internal static StreamReader OpenText<TPath>(TPath path, short key1, char key2) where TPath : class
		{
			// As with SelectSingleNode, path must really be a string at run time or the cast
			// throws.
			return File.OpenText((string)(object)path);
		}

		internal static bool IsEnabled<TControl>(TControl control, int key1, char key2) where TControl : Control
		{
			return control.Enabled;
		}
	}
}
