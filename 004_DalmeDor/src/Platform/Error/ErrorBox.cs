/*
 * Immutable pair of an OK or ERROR outcome and a numeric dialog code, made through Create.
 */
namespace DalmeDor.Platform.Error
{
	public class ErrorBox
	{
		public enum Result {
			OK,
			ERROR
		}

		public Result Error { get; }

		public int DialogCode { get; }

		internal ErrorBox(Result error, int dialogCode) {
			Error = error;
			DialogCode = dialogCode;
		}

		public static ErrorBox Create(Result error, int dialogCode) {
			return new ErrorBox(error, dialogCode);
		}
	}
}
