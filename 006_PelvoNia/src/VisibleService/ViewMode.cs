/*
 * Enumerates single and multi view modes; Single is the default value.
 */
namespace PelvoNia.VisibleService
{
	public enum ViewMode
	{
		Single,
		Multi
	}
}
