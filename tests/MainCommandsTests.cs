/*
 * Tests MainCommands against an in-memory SQLite database built from schema.sql. xUnit creates a
 * new instance for each test, and Dispose closes the connection, so every test starts with empty
 * tables. The helpers bind values to a command's parameters by position, then either execute it or
 * gather each result row into an object array. Integer columns come back as long, which is why the
 * expected values carry the L suffix.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using com.bratanix;
using Xunit;

public class MainCommandsTests : IDisposable
{
    readonly Form form = new Form();
    /// <summary>
    /// An in-memory database belongs to its one connection and is lost when it closes, so the
    /// schema must be loaded on this same connection after Open.
    /// </summary>
    readonly SQLiteConnection db = new SQLiteConnection("Data Source=:memory:");
    readonly MainCommands mc;

    public MainCommandsTests()
    {
        db.Open();
        // schema.sql is read from the current directory.
        using (var schema = new SQLiteCommand(File.ReadAllText("schema.sql"), db))
            schema.ExecuteNonQuery();
        mc = new MainCommands(form, db);
    }

    public void Dispose()
    {
        db.Dispose();
        form.Dispose();
    }

    /// <summary>
    /// Parameters beyond the values given keep their earlier values, because the commands of mc are
    /// reused across calls.
    /// </summary>
    static SQLiteCommand Bind(SQLiteCommand c, object[] values)
    {
        for (int i = 0; i < values.Length; i++)
            c.Parameters[i].Value = values[i];
        return c;
    }

    static void Run(SQLiteCommand c, params object[] values)
    {
        Bind(c, values).ExecuteNonQuery();
    }

    static List<object[]> Rows(SQLiteCommand c, params object[] values)
    {
        var rows = new List<object[]>();
        using (var r = Bind(c, values).ExecuteReader())
            while (r.Read())
            {
                var row = new object[r.FieldCount];
                r.GetValues(row);
                rows.Add(row);
            }
        return rows;
    }

    void AddQuestion(int id, string text)
    {
        // Every field other than the ID and the text is fixed.
        Run(mc.InsertQuestion, id, text, "a1", "a2", "a3", "a4", 2, 1, 10, "q.png");
    }

    [Fact]
    public void QuestionBankAddsListsEditsAndDeletes()
    {
        // An empty table gives DBNull rather than zero.
        Assert.Equal(DBNull.Value, mc.MaximumQuestionID.ExecuteScalar());
        AddQuestion(1, "Capital of France?");
        AddQuestion(2, "Two plus two?");
        Assert.Equal(2L, mc.MaximumQuestionID.ExecuteScalar());

        // The question ID comes last here, after all the new field values; only question 1
        // changes.
        Run(mc.UpdateQuestion, "Capital of Italy?", "Rome", "Paris", "Oslo", "Bern", 1, 3, 20, "it.png", 1);
        var rows = Rows(mc.Questions);
        Assert.Equal(new object[] { 1L, "Capital of Italy?", "Rome", "Paris", "Oslo", "Bern", 1L, 3L, 20L, "it.png" }, rows[0]);
        Assert.Equal(new object[] { 2L, "Two plus two?", "a1", "a2", "a3", "a4", 2L, 1L, 10L, "q.png" }, rows[1]);

        Run(mc.DeleteQuestion, 1);
        rows = Rows(mc.Questions);
        Assert.Single(rows);
        Assert.Equal(2L, rows[0][0]);
    }

    [Fact]
    public void ScriptsAddListAndDelete()
    {
        Assert.Equal(DBNull.Value, mc.MaximumScriptID.ExecuteScalar());
        // The number 0xFF0000 is stored and read back as a long.
        Run(mc.InsertScript, 1, 7, "Friday night", "bg.png", 0xFF0000);
        Run(mc.InsertScript, 2, 8, "Saturday", "", 0);
        Assert.Equal(2L, mc.MaximumScriptID.ExecuteScalar());
        Assert.Equal(new object[] { 1L, 7L, "Friday night", "bg.png", 0xFF0000L }, Rows(mc.Scripts)[0]);

        Run(mc.DeleteScript, 1);
        var rows = Rows(mc.Scripts);
        Assert.Single(rows);
        Assert.Equal("Saturday", rows[0][2]);
    }

    [Fact]
    public void QuizzesPlaceQuestionsAndDeleteWithAllRows()
    {
        Assert.Equal(DBNull.Value, mc.MaximumQuizID.ExecuteScalar());
        // The parameters are quiz ID, ord and question ID; quiz 2 reuses question 5.
        Run(mc.InsertQuiz, 1, 0, 5);
        Run(mc.InsertQuiz, 1, 1, 6);
        Run(mc.InsertQuiz, 2, 0, 5);
        Assert.Equal(2L, mc.MaximumQuizID.ExecuteScalar());

        // Every row of quiz 1 is deleted, and quiz 2 stays.
        Run(mc.DeleteQuiz, 1);
        Assert.Empty(Rows(mc.ScriptQuestions, 1));
        Assert.Single(Rows(mc.ScriptQuestions, 2));
    }

    [Fact]
    public void ReadingAQuizFollowsOrdAndGivesNullsForAMissingQuestion()
    {
        AddQuestion(1, "First");
        AddQuestion(2, "Second");
        // The ords are inserted out of order, and question 99 does not exist, so the read must
        // sort by ord and still keep the missing question.
        Run(mc.InsertQuiz, 3, 2, 1);
        Run(mc.InsertQuiz, 3, 0, 2);
        Run(mc.InsertQuiz, 3, 1, 99);
        Run(mc.InsertQuiz, 4, 0, 1);

        var rows = Rows(mc.ScriptQuestions, 3);
        Assert.Equal(new object[] { 3L, 0L, 2L }, rows[0]);
        Assert.Equal(new object[] { 3L, 1L, 99L }, rows[1]);
        Assert.Equal(new object[] { 3L, 2L, 1L }, rows[2]);
        Assert.Equal(3, rows.Count);

        // There is one row for each placement, with the text in column 1; for question 99 every
        // column is null.
        rows = Rows(mc.ScriptFullQuestions, 3);
        Assert.Equal(3, rows.Count);
        Assert.Equal("Second", rows[0][1]);
        Assert.All(rows[1], v => Assert.Equal(DBNull.Value, v));
        Assert.Equal("First", rows[2][1]);
    }
}
