/*
 * Declares a class whose only member is an empty parameterless constructor.
 */
using DalmeDor.Platform.FileSystem;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;

namespace PelvoNia.ProjectService
{
    public class ClassService
    {
        public ClassService()
        {

        }
    }
}
