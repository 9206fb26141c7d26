namespace DalmeDor.Platform.Error
{
	/// <summary>
	/// Warnings of the drawing view; each value is the number of its message string (String{n}).
	/// </summary>
	public enum TalmeVoExceptionType
	{
		/// <summary>
		/// Changing a number changes which message string is shown.
		/// </summary>
		ClassNullError = 232,
		UIImageNullError = 2016,
		TaskManagerExistedError = 2039,
	}
}
