/*
 * Reads an old project file and extracts only the object stored under its first property whose
 * name, upper-cased, equals `PROJECTINFO`, deserializing it into a `ProjectInfoModel`.
 * `LoadOldProjectInfo` wraps the parse so that any error yields null after printing its message.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using PelvoNia.ProjectService.ProjectLoader.OldModels.ProjectModels;

namespace PelvoNia.ProjectService.ProjectLoader.Loader
{
    public class OldProjectLoader : IOldProjectLoader
    {
        private const string OLD_PROJECT_INFO_JSON_PROPERTY = "PROJECTINFO";

        public string ProjectFullPath { get; set; }

        public OldProjectLoader(string projectFullPath)
        {
            ProjectFullPath = projectFullPath;
        }

        public ProjectInfoModel LoadOldProjectInfo()
        {
            try
            {
                return ParseProjectInfoJson();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        private ProjectInfoModel ParseProjectInfoJson()
        {
            // Stays null when no matching property is found, so a file without one also gives null
            // without an error.
            ProjectInfoModel result = null;
            using (var sr = new StreamReader(ProjectFullPath))
            using (var reader = new JsonTextReader(sr))
            {
                // The streaming reader visits property names at any nesting depth, the first match
                // wins, and the rest of the file is not read.
                while (reader.Read())
                {
                    if (reader.TokenType.Equals(JsonToken.PropertyName) && reader.Value != null && reader.Value.ToString().ToUpper().Equals(OLD_PROJECT_INFO_JSON_PROPERTY))
                    {
                        var serializer = new JsonSerializer();
                        // Moves from the property-name token onto its value, which is where
                        // `Deserialize` must start. If the file ends there, the result stays null.
                        if (!reader.Read())
                        {
                            break;
                        }

                        result = serializer.Deserialize<ProjectInfoModel>(reader);
                        break;
                    }
                }
            }

            return result;
        }
    }
}
