/*
 * Shared constants; project files carry the extension below.
 */
namespace CyteVel
{
    public static class Define
    {
        public const string PROJECT_EXTENTION = ".sua";
    }
}
