/*
 * Keeps a SQLite file of project history and the last open session under the user's Personal
 * folder, reached through one lazily created instance. Each public method opens a fresh connection
 * through ConnectDataBase into the shared conn field, runs parameterized statements against the
 * project or session table, and closes it again. The database file and both tables must exist
 * before inserts or queries; GetDatas creates the tables itself. Every value is stored as text:
 * keys as Guid strings, dates through WallClock.Value, and enums by name. The readers parse that
 * text back, and GetSession and GetDatas drop duplicate projects while loading.
 */
namespace PelvoNia.DataBase
{
    using DalmeDor.Model.History;
    using DalmeDor.Model.ProjectData;
    using DalmeDor.Platform;
    using DalmeDor.Platform.FileSystem;
    using DalmeDor.Utility;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.SQLite;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// DB 저장 및 로딩에 관련된 메서드 모음
    /// (SQLITE 사용하여 구현)
    /// 예제: 
    /// 1. HistoryService.Instance ~~~~ 
    ///  ~~~~ HistoryService.Instance.CreateDatabase();
    /// 2.  HistoryService service = HistoryService.Instance ~~~~
    ///  ~~~~ service.CreateDatabase();
    /// </summary>
    public class HistoryService
    {
        #region Fields
        /// <summary>
        /// DB 명칭
        /// </summary>
        private const string _dbName = "suakit_info.dbs";

        /// <summary>
        /// DB 경로
        /// </summary>
        private string _dbPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\SuaKIT\suakit_info.dbs";

        /// <summary>
        /// SQLite 커넥션 개체
        /// </summary>
        private SQLiteConnection conn;

        /// <summary>
        /// 인스턴스 캐싱용 변수
        /// </summary>
        private static HistoryService _instance;
        #endregion

        #region Properties
        /// <summary>
        /// 싱글톤 인스턴스
        /// </summary>
        public static HistoryService Instance
        {
            get
            {
                // The instance is built on the first read and the cached one is returned on every
                // later read.
                if (_instance == null)
                {
                    _instance = new HistoryService();
                }

                return _instance;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The constructor is private, so the only way to get an instance is through Instance.
        /// </summary>
        private HistoryService()
        {
        }
        #endregion

        #region DataBase
        /// <summary>
        /// 데이터베이스를 생성합니다.
        /// </summary>
        public void CreateDatabase()
        {
            // This message is printed before the existence check, so it appears even when the file
            // already exists or creation fails.
            Console.WriteLine("Database Created");
            try
            {
                // An existing file is left as it is, so repeated calls keep the stored rows.
                if (new FileInfo(this._dbPath).Exists)
                {
                    return;
                }

                SQLiteConnection.CreateFile(this._dbPath);
            }
            catch (Exception e)
            {
                // A failure, such as a missing parent folder, is only printed and is not rethrown
                // to the caller.
                Console.WriteLine(e.Message);   
            }
        }

        /// <summary>
        /// DB에 연결합니다.
        /// </summary>
        private void ConnectDataBase()
        {
            try
            {
                // Every call replaces conn with a new connection. Errors are printed and not
                // thrown, so callers carry on and run their commands against whatever conn then
                // holds.
                this.conn = new SQLiteConnection($"Data Source={this._dbPath};Version=3;");
                this.conn.Open();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// 사용 DB 테이블을 생성합니다.
        /// </summary>
        public void CreateTables()
        {
            // The "if not exists" clause lets this run on every GetDatas call. Both tables have
            // the same seven text columns, and the insert statements fill them by position in this
            // order, so the column order must match.
            string project_sql = "create table if not exists project (primarykey varchar(255), name varchar(255), path varchar(255), creationDate varchar(255), loadedDate varchar(255), type varchar(255), mode varchar(255))";
            string session_sql = "create table if not exists session (primarykey varchar(255), name varchar(255), path varchar(255), creationDate varchar(255), loadedDate varchar(255), type varchar(255), mode varchar(255))";

            // One connection serves both statements and is closed after the second one.
            this.ConnectDataBase();
            {
                using (var command = new SQLiteCommand(project_sql, this.conn))
                {
                    var result = command.ExecuteNonQuery();
                    Logger.Info($"Project Table Create SQL Result is {result}");
                }

                using (var command = new SQLiteCommand(session_sql, this.conn))
                {
                    var result = command.ExecuteNonQuery();
                    Logger.Info($"Session Table Create SQL SQL Result is {result}");
                }
            }

            this.conn.Close();
        }

        /// <summary>
        /// 데이터 베이스 히스토리 유닛
        /// </summary>
        /// <param name="rdr">For DB Reader</param>
        private HistoryUnitModel CreateHistory(SQLiteDataReader rdr) =>
            new HistoryUnitModel
            {
                CreationDate = new WallClock.Value(rdr["creationDate"].ToString()).ToString(),
                LoadedDate = new WallClock.Value(rdr["loadedDate"].ToString()).ToString(),
                InputType = (ImageInputType)Enum.Parse(typeof(ImageInputType), rdr["mode"].ToString()),
                ProjectType = (ProjectType)Enum.Parse(typeof(ProjectType), rdr["type"].ToString()),
                ProjectName = rdr["name"].ToString(),
                ProjectPath = rdr["path"].ToString()
            };

        /// <summary>
        /// 프로젝트 정보
        /// </summary>
        /// <param name="rdr">For DB Reader</param>
        private ProjectInfoModel CreateProjectInfo(SQLiteDataReader rdr)
        {
            // Enum.Parse and Guid.Parse throw when the stored text is not a valid name or Guid, so
            // one malformed row stops the whole read. Enum names are written with ToString, which
            // is the form Enum.Parse accepts.
            var projectInfo = new ProjectInfoModel
            {
                CreateDate = Convert.ToDateTime(rdr["creationDate"].ToString()),
                InputType = (ImageInputType)Enum.Parse(typeof(ImageInputType), rdr["mode"].ToString()),
                ProjectType = (ProjectType)Enum.Parse(typeof(ProjectType), rdr["type"].ToString()),
                ProjectName = rdr["name"].ToString(),
                ProjectPath = rdr["path"].ToString(),
                PrimaryKey = Guid.Parse(rdr["primarykey"].ToString())
            };

            // The relative directory and the file name both come from the project name; for
            // example, the name Demo gives directory Demo and file Demo.sua. GetSession hashes the
            // resulting FullPath to find duplicates.
            projectInfo.LongProjectPath = new LongPathUri(projectInfo.ProjectPath, LongPathUri.Type.File);
            projectInfo.LongProjectPath.SetRelativeDirectory(projectInfo.ProjectName);
            projectInfo.LongProjectPath.SetFileName(projectInfo.ProjectName + ".sua");
            return projectInfo;
        }

        /// <summary>
        /// 프로젝트 정보를 업데이트.
        /// </summary>
        /// <param name="model">정보를 가지고 있는 ProjectInfoModel 객체</param>
        public void UpdateData(ProjectInfoModel model)
        {
            // Only loadedDate, path and name are rewritten; creationDate, type and mode keep their
            // stored values. If no row has this key, nothing changes and no error is raised.
            string sql = "update project set loadedDate=@loadedDate, path=@path, name=@name where primarykey=@primarykey";

            this.ConnectDataBase();

            SQLiteCommand command = new SQLiteCommand(sql, this.conn);
            // loadedDate is set to the current WallClock time, not to a value taken from the
            // model.
            command.Parameters.AddWithValue("@loadedDate", WallClock.Now().ToString());
            command.Parameters.AddWithValue("@path", model.ProjectPath);
            command.Parameters.AddWithValue("@name", model.ProjectName);
            command.Parameters.AddWithValue("@primarykey", model.PrimaryKey.ToString());
            command.ExecuteNonQuery();

            this.conn.Close();
        }

        /// <summary>
        /// 세션 정보를 DB에 저장합니다.
        /// </summary>
        /// <param name="session">세션 정보가 들어있는 List 객체</param>
        public void MakeSession(List<ProjectInfoModel> session)
        {
            // Duplicates are found by the first 8 bytes of the SHA-256 of
            // LongProjectPath.FullPath, read as a long, so every item must have LongProjectPath
            // set. The first item with a given path is kept and later ones are skipped.
            Dictionary<long, ProjectInfoModel> sanitizedMap = new Dictionary<long, ProjectInfoModel>();
            session.ForEach((data) =>
            {
                using (SHA256 hash256 = SHA256.Create())
                {
                    long numHash = BitConverter.ToInt64(hash256.ComputeHash(Encoding.UTF8.GetBytes(data.LongProjectPath.FullPath)), 0);
                    if (sanitizedMap.ContainsKey(numHash) == true)
                    {
                        Logger.Error($"Session has the same project, ignoring: path={data.LongProjectPath.FullPath}");
                        // This return leaves only the lambda for the current item, so it works
                        // like continue.
                        return;
                    }
                    sanitizedMap.Add(numHash, data);
                }
            });

            // A single connection is used for every insert. Each row is its own statement with no
            // transaction around them.
            this.ConnectDataBase();

            foreach (ProjectInfoModel value in sanitizedMap.Values)
            {
                // The session table has no unique constraint, so rows from earlier calls stay
                // until ClearSession deletes them.
                var sql = "insert into session values (@primarykey, @name, @path, @creationDate, @loadedDate, @type, @mode)";

                Logger.Debug($"Saving session: query={sql}");
                SQLiteCommand command = new SQLiteCommand(sql, this.conn);
                command.Parameters.AddWithValue("@primarykey", value.PrimaryKey.ToString());
                command.Parameters.AddWithValue("@name", value.ProjectName);
                command.Parameters.AddWithValue("@path", value.ProjectPath);
                // creationDate comes from the model's CreateDate, written in WallClock form;
                // loadedDate is always the time of the save.
                command.Parameters.AddWithValue("@creationDate", new WallClock.Value(value.CreateDate).ToString());
                command.Parameters.AddWithValue("@loadedDate", WallClock.Now().ToString());
                command.Parameters.AddWithValue("@type", value.ProjectType.ToString());
                command.Parameters.AddWithValue("@mode", value.InputType.ToString());
                int result = command.ExecuteNonQuery();
                Logger.Info($"project session has been saved: path={value.LongProjectPath.FullPath}, result={result}");
            }

            this.conn.Close();
        }

        /// <summary>
        /// 세션 정보를 DB에서 지웁니다.
        /// </summary>
        public void ClearSession()
        {
            // Every session row is deleted, but the table itself stays.
            string sql = @"DELETE FROM session";

            this.ConnectDataBase();

            SQLiteCommand command = new SQLiteCommand(sql, this.conn);
            command.ExecuteNonQuery();

            this.conn.Close();
        }

        /// <summary>
        /// 세션 정보를 로드합니다.
        /// </summary>
        public List<ProjectInfoModel> GetSession()
        {
            // Each row is rebuilt by CreateProjectInfo and checked with the same 64-bit path hash
            // that MakeSession uses. If the table holds the same project more than once, only the
            // first row read is returned.
            Dictionary<long, ProjectInfoModel> sanitizedMap = new Dictionary<long, ProjectInfoModel>();
            List<ProjectInfoModel> session = new List<ProjectInfoModel>();

            this.ConnectDataBase();

            SQLiteDataReader rdr = new SQLiteCommand("select * from session", this.conn).ExecuteReader();
            while (rdr.Read())
            {
                ProjectInfoModel data = this.CreateProjectInfo(rdr);
                using (SHA256 hash256 = SHA256.Create())
                {
                    long numHash = BitConverter.ToInt64(hash256.ComputeHash(Encoding.UTF8.GetBytes(data.LongProjectPath.FullPath)), 0);
                    if (sanitizedMap.ContainsKey(numHash) == true)
                    {
                        Logger.Error($"Session database has the same project, ignoring: path={data.LongProjectPath.FullPath}");
                        continue;
                    }
                    sanitizedMap.Add(numHash, data);
                }
            }

            // The connection is closed once every row has been read; the list is then filled from
            // the deduplicated map.
            this.conn.Close();

            foreach (ProjectInfoModel value in sanitizedMap.Values)
            {
                Logger.Info($"project session found: path={value.LongProjectPath.FullPath}");
                session.Add(value);
            }

            // The logged count is the number left after duplicates were removed.
            Logger.Debug($"Session history({session.Count}) has been loaded.");
            return session;
        }

        /// <summary>
        /// 프로젝트의 정보를 DB에서 찾습니다.
        /// </summary>
        /// <param name="info">데이터 정보 모델</param>
        public bool CheckData(ProjectInfoModel info)
        {
            this.ConnectDataBase();

            // This counts the project rows that hold the given key.
            SQLiteCommand command = new SQLiteCommand("select count(*) from project where primarykey=@primarykey", this.conn);
            command.Parameters.AddWithValue("@primarykey", info.PrimaryKey.ToString());
            var count = Convert.ToInt32(command.ExecuteScalar());

            this.conn.Close();

            // Any count above zero returns true, including a key that appears in several rows.
            if (count == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// DB에 저장된 히스토리 데이터를 받아옵니다.
        /// </summary>
        public ObservableCollection<HistoryModel> GetDatas()
        {
            // This makes sure both tables exist before the select runs on a new database file.
            // CreateTables opens and closes its own connection before this method opens one.
            this.CreateTables();

            List<HistoryModel> datas = new List<HistoryModel>();

            string sql = "select * from project";

            this.ConnectDataBase();

            SQLiteDataReader rdr = new SQLiteCommand(sql, this.conn).ExecuteReader();
            while (rdr.Read())
            {
                // Rows are grouped by whole weeks since the last load: the days between today's
                // date and the loaded date, divided by 7. For example, 10 days gives Week 1, 6
                // days gives Week 0, and today gives Week 0. Integer division truncates toward
                // zero, so a date 3 days ahead (−3 days) also lands in Week 0.
                DateTime loadedDate = new WallClock.Value(rdr["loadedDate"].ToString()).DateTime;
                DateTime now = DateTime.Now;
                now = now.Date;
                TimeSpan diff = now.Subtract(loadedDate.Date);
                // The first row read for a given week creates that week's group.
                if (datas.Any(element => element.Week == (diff.Days / 7)) == false)
                {
                    var historyModel = new HistoryModel
                    {
                        Week = (diff.Days / 7),
                        Histories = new List<HistoryUnitModel>()
                    };

                    HistoryUnitModel data = CreateHistory(rdr);
                    historyModel.Histories.Insert(0, data);
                    datas.Add(historyModel);
                }
                else
                {
                    var existing = datas.FirstOrDefault(element => element.Week == (diff.Days / 7));
                    HistoryUnitModel data = CreateHistory(rdr);

                    // A project is matched by path plus backslash plus name, so each week lists it
                    // once. The row kept is the first one read, not necessarily the most recent.
                    if (!existing.Histories.Any(item => item.ProjectPath + "\\" + item.ProjectName == data.ProjectPath + "\\" + data.ProjectName))
                    {
                        existing.Histories.Insert(0, data);
                    }
                }
            }

            foreach (var history in datas)
            {
                // LoadedDate holds the WallClock text, so this sorts by string order of that text.
                // The week groups themselves stay in the order their first row was read.
                history.Histories = new List<HistoryUnitModel>(history.Histories.OrderByDescending(h => h.LoadedDate));
            }

            Console.WriteLine("History Service GetDatas() Called");

            // The connection is closed only after every row has been read and grouped.
            this.conn.Close();

            return new ObservableCollection<HistoryModel>(datas);
        }

        /// <summary>
        /// 리비전 정보를 DB에 저장합니다.
        /// </summary>
        public void InsertVersionData()
        { }

        /// <summary>
        /// 프로젝트 정보를 DB에 저장합니다.
        /// </summary>
        public void InsertProjectData(ProjectInfoModel data)
        {
            // The values fill the columns by position in the CreateTables order. Nothing checks
            // for an existing primarykey here, and the table has no unique constraint.
            string sql = "insert into project values (@primarykey, @name, @path, @creationDate, @loadedDate, @type, @mode)";
            this.ConnectDataBase();

            SQLiteCommand command = new SQLiteCommand(sql, this.conn);
            command.Parameters.AddWithValue("@primarykey", data.PrimaryKey.ToString());
            command.Parameters.AddWithValue("@name", data.ProjectName);
            command.Parameters.AddWithValue("@path", data.ProjectPath);
            command.Parameters.AddWithValue("@creationDate", new WallClock.Value(data.CreateDate).ToString());
            // loadedDate is set to the time of the insert; creationDate comes from the model.
            command.Parameters.AddWithValue("@loadedDate", WallClock.Now().ToString());
            command.Parameters.AddWithValue("@type", data.ProjectType.ToString());
            command.Parameters.AddWithValue("@mode", data.InputType.ToString());
            command.ExecuteNonQuery();

            this.conn.Close();
        }

        /// <summary>
        /// DB의 project 테이블 데이터를 삭제합니다.
        /// </summary>
        public void ClearTableData()
        {
            // Every row of the project table is deleted; the table and the session rows stay.
            string sql = @"DELETE FROM project";

            this.ConnectDataBase();

            SQLiteCommand command = new SQLiteCommand(sql, this.conn);
            command.ExecuteNonQuery();

            this.conn.Close();
        }
        #endregion
    }
}
