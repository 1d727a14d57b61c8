using System.Data.SQLite;
using System.Windows.Forms;

namespace com.bratanix
{
    /// <summary>
    /// Holds what the caller hands the command collection: its main form and an open connection.
    /// </summary>
    public class MainCommandsBase
    {
        protected Form form;
        protected SQLiteConnection db;

        public MainCommandsBase(Form f, SQLiteConnection s)
        {
            form = f;
            db = s;
        }
    }
}
