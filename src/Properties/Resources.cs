using System.Windows.Forms;

namespace RenraRix.Properties
{
	internal partial class Resources
	{
		#region hidden strings
		// The code hides its own strings behind these calls. These stand-ins decode nothing: each
		// returns its key as decimal text.
		internal static string Ⴈ(int iKey, int iArg1, int iArg2)
		{
			return iKey.ToString();
		}

		internal static string GetKey(int iKey, int iArg1, int iArg2)
		{
			return iKey.ToString();
		}
		#endregion

		/// <summary>
		/// Sets the form's border style; the other arguments are never read.
		/// </summary>
		internal static void ႣႷ<TForm>(TForm form, FormBorderStyle style, char key1, int key2) where TForm : Form
		{
			form.FormBorderStyle = style;
		}
	}
}
