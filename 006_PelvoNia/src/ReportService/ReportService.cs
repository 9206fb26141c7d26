/*
 * Gives access to one shared ReportService instance, created on first access through a private
 * constructor; it has no other members.
 */
namespace PelvoNia.ReportService
{
    public class ReportService
    {
        #region Init
        private static ReportService _instance;

        public static ReportService Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ReportService();
                return _instance;
            }
        }

        private ReportService()
        {

        }
        #endregion


    }
}
