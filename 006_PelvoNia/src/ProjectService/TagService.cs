/*
 * Declares an internal TagService whose only member is an empty constructor, with no state or
 * behavior.
 */
namespace PelvoNia.ProjectService {
    using DalmeDor.Model.ProjectData;
    using Newtonsoft.Json;
    using TalmeVo.Localization;
    internal class TagService   {

        /// <summary>
        /// Tag 생성자
        /// </summary>
        public TagService()  {



        }

    }
}
