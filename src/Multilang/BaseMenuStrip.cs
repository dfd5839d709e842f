using System.Windows.Forms;

namespace RenraRix.Multilang
{
	public class BaseMenuStrip : MenuStrip, ITranslatable
	{
		/// <summary>
		/// Defaults to true, so menu texts are translated unless switched off.
		/// </summary>
		private bool translatable = true;
		
		public bool Translatable
		{
			get { return translatable; }
			set { translatable = value; }
		}
		
		/// <summary>
		/// Stands where the code hid a value: gives the default buttons and reads no argument.
		/// </summary>
		internal static MessageBoxButtons GetValue(int key1, char key2)
		{
			return default(MessageBoxButtons);
		}

		public BaseMenuStrip()
		{
		}
	}
}
