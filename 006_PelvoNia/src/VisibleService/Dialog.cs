/*
 * Enumerates dialog kinds; the blank lines only group members and do not change their values.
 */
namespace PelvoNia.VisibleService
{
	public enum Dialog
	{
		Run,
		Multi,
		Comparison,

		ExportImage,
		ImportMask,
		ImportLabel,

		AutoSet,
		SetByFileName,
		LabelingByFileName,

		LabelNoise
	}
}
