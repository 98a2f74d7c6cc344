using System;
using System.Linq;
using System.Globalization;
using Android.Widget;

namespace Melvalio.Android.Helpers
{
	public class EditTextDecimalHelper
	{
		public EditTextDecimalHelper()
		{
		}
		
		public void AdjustDecimalIfNecessary(EditText sender, bool setSelection = true)
		{
			var text = sender;
			// Text is rewritten only under a comma-decimal culture. With setSelection, the caret
			// is moved to the end of the replaced text.
			if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == "," && text.Text.Contains("."))
			{
				//Culture/Region has comma as decimal separator but for some odd reason has period...swap that shit out
				text.Text = text.Text.Replace(".", ",");
				if (setSelection) text.SetSelection(text.Text.Length);
			}
		}
	}
}
