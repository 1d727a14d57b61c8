/*
 * Opens the SQLite file named by the first argument, running schema.sql from the program's folder
 * only when that file did not exist beforehand. Every read and write then goes through the
 * prepared commands of MainCommands. New IDs are each table's maximum plus one, so running it
 * again on the same file adds further rows with fresh IDs.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using com.bratanix;

/// <summary>
/// Adds two questions, a quiz placing them and a script over it to a database file through
/// MainCommands, then prints every script with its quiz's questions in order.
/// </summary>
static class Example
{
    /// <summary>
    /// An empty table yields DBNull, so IDs start at 1; a maximum of 7 gives 8.
    /// </summary>
    static int NextID(SQLiteCommand maximum)
    {
        object max = maximum.ExecuteScalar();
        return max == DBNull.Value ? 1 : Convert.ToInt32(max) + 1;
    }

    static void Main(string[] args)
    {
        // Checked before Open, since opening the connection creates the file.
        bool isNew = !File.Exists(args[0]);
        using (var db = new SQLiteConnection("Data Source=" + args[0]))
        {
            db.Open();
            if (isNew)
                using (var schema = new SQLiteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")), db))
                    schema.ExecuteNonQuery();
            var mc = new MainCommands(new Form(), db);

            int question = NextID(mc.MaximumQuestionID);
            int quiz = NextID(mc.MaximumQuizID);
            int script = NextID(mc.MaximumScriptID);
            // Values follow InsertQuestion's parameter order: ID, text, four answers, three
            // numbers and an image name.
            object[][] questions =
            {
                new object[] { question, "How many legs has a spider?", "6", "8", "10", "12", 2, 1, 10, "" },
                new object[] { question + 1, "Which planet is largest?", "Mars", "Venus", "Jupiter", "Earth", 3, 1, 20, "" },
            };
            for (int ord = 0; ord < questions.Length; ord++)
            {
                Execute(mc.InsertQuestion, questions[ord]);
                // The loop index becomes ord, so the quiz keeps these questions in array order.
                Execute(mc.InsertQuiz, quiz, ord, questions[ord][0]);
            }
            Execute(mc.InsertScript, script, quiz, "Quiz night " + script, "", 0);

            using (var scripts = mc.Scripts.ExecuteReader())
                while (scripts.Read())
                {
                    Console.WriteLine(scripts["TITLE"]);
                    SQLiteCommand full = mc.ScriptFullQuestions;
                    // The shared command is rebound to each script's quiz ID before it runs.
                    full.Parameters[0].Value = scripts["QUIZID"];
                    using (var rows = full.ExecuteReader())
                        while (rows.Read())
                            Console.WriteLine("  " + rows["QUESTION"]);
                }
        }
    }

    /// <summary>
    /// Binding is by position, so values must follow the command's parameter order.
    /// </summary>
    static void Execute(SQLiteCommand command, params object[] values)
    {
        for (int i = 0; i < values.Length; i++)
            command.Parameters[i].Value = values[i];
        command.ExecuteNonQuery();
    }
}
