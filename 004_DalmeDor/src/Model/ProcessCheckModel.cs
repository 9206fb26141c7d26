/*
 * Declares an empty model class with no state or behavior.
 */
namespace DalmeDor.Model
{
	public class ProcessCheckModel
	{
	}
}
