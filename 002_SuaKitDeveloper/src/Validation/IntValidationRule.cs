/*
 * Accepts a value only when its text form is one or more ASCII digits, otherwise failing with
 * ErrorMessage.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace CyteVel.Validation
{
	public class IntValidationRule : ValidationRule
	{
		public string ErrorMessage { get; set; }

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			string var_str = value.ToString();

			// So "007" passes, while "-5", "1,000" and empty text fail.
			if (Regex.IsMatch(var_str, "^[0-9]+$") == false)
				return new ValidationResult(false, ErrorMessage);

			return new ValidationResult(true, null);
		}
	}
}
