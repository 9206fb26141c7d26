/*
 * Lists the application's view modes; Project is first, so it is the default.
 */
namespace CyteVel
{
    public enum ViewMode
    {
        Project,
        Resize,
        Report,
        VisualLabeler,
        FeatureVisualizer,
        ModelCenter,
    }
}
