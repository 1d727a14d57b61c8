/*
 * Builds parameterized SQLite commands on the connection db the first time each is asked for, and
 * keeps each in its own field so later calls return the same command object. Callers fill in the
 * parameter values and then execute. Parameters are added in the same order as the ? placeholders
 * in each statement. Two helper methods share the question columns and the script columns between
 * commands. Most getters catch any build error, leave their field null and return null, so the
 * next access tries again; the two quiz-join getters let exceptions through.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Windows.Forms;
using Ionic.Utils.Zip;

namespace com.bratanix
{
    /// <summary>
    /// The Command Collection for Main MVP Program
    /// </summary>
    public class MainCommands : MainCommandsBase
    {
        /// <summary>
        /// This is a scratch reference shared by the getters that add parameters; only the
        /// per-command fields keep a command.
        /// </summary>
        SQLiteCommand cmd;

        /// <summary>
        /// Cached commands for the QUESTIONS table, each null until its getter first builds it.
        /// </summary>
        SQLiteCommand mQ;
        SQLiteCommand minsQ;
        SQLiteCommand mupdQ;
        SQLiteCommand mdelQ;
        SQLiteCommand mmaxQ;

        /// <summary>
        /// Cached commands for the SCRIPTS table, built on first access like the question commands.
        /// </summary>
        SQLiteCommand mS;
        SQLiteCommand minsS;
        SQLiteCommand mdelS;
        SQLiteCommand mmaxS;

        /// <summary>
        /// Cached commands for the QUIZ link table and the two per-quiz selects.
        /// </summary>
        SQLiteCommand minsQz;
        SQLiteCommand mmaxQz;
        SQLiteCommand mdelQz;
        SQLiteCommand mSQ;
        SQLiteCommand mSFQ;

        /// <summary>
        /// No command is built here; each one is created only when its property is first read.
        /// </summary>
        public MainCommands(Form f, SQLiteConnection s)
            : base(f, s)
        {
        }

        public SQLiteCommand MaximumQuestionID
        {
            get
            {
                // On an empty table MAX(ID) yields NULL rather than a number, so a scalar read of
                // this command gets a null value, not 0.
                if (mmaxQ == null)
                    try
                    {
                        mmaxQ = new SQLiteCommand("SELECT MAX(ID) FROM QUESTIONS", db);
                    }
                    catch { }
                return mmaxQ;
            }
        }

        public SQLiteCommand MaximumScriptID
        {
            get
            {
                if (mmaxS == null)
                    try
                    {
                        mmaxS = new SQLiteCommand("SELECT MAX(ID) FROM SCRIPTS", db);
                    }
                    catch { }
                return mmaxS;
            }
        }

        public SQLiteCommand MaximumQuizID
        {
            get
            {
                if (mmaxQz == null)
                    try
                    {
                        mmaxQz = new SQLiteCommand("SELECT MAX(ID) FROM QUIZ", db);
                    }
                    catch { }
                return mmaxQz;
            }
        }

        public SQLiteCommand Questions
        {
            get
            {
                if (mQ == null)
                    try
                    {
                        mQ = new SQLiteCommand("SELECT * FROM QUESTIONS", db);
                    }
                    catch { }
                return mQ;
            }
        }

        public SQLiteCommand InsertQuestion
        {
            get
            {
                if (minsQ == null)
                    try
                    {
                        // ID is added before the nine shared parameters because it is the first
                        // placeholder, so the ten parameters line up one-to-one with the ten ?
                        // marks.
                        cmd = new SQLiteCommand("INSERT INTO QUESTIONS (ID, QUESTION,ANSWER1,ANSWER2,ANSWER3,ANSWER4,CORRECT,Q5050,POINTS,IMAGE) VALUES (?,?,?,?,?,?,?,?,?,?)", db);
                        cmd.Parameters.Add("ID", DbType.Int32);
                        AddStdQParameters(cmd.Parameters);
                        // The field is set only after every parameter is added, so an exception
                        // midway leaves minsQ null and the half-built command in cmd is dropped.
                        minsQ = cmd;
                    }
                    catch { }
                return minsQ;
            }
        }

        public SQLiteCommand UpdateQuestion
        {
            get
            {
                if (mupdQ == null)
                    try
                    {
                        cmd = new SQLiteCommand("UPDATE QUESTIONS SET QUESTION=?, ANSWER1=?, ANSWER2=?, ANSWER3=?, ANSWER4=?, CORRECT=?, Q5050=?, POINTS=?, IMAGE=? WHERE ID=?", db);
                        SQLiteParameterCollection p = cmd.Parameters;
                        AddStdQParameters(p);
                        // ID goes last here because WHERE ID=? is the tenth placeholder, after the
                        // nine SET values; for example Parameters[9] is the row key and
                        // Parameters[0] is the question text.
                        p.Add("ID", DbType.Int32);
                        mupdQ = cmd;
                    }
                    catch { }
                return mupdQ;
            }
        }

        /// <summary>
        /// Adds the nine question columns in a fixed order, and both InsertQuestion and
        /// UpdateQuestion rely on that order matching their column lists. The three Byte parameters
        /// hold values from 0 to 255.
        /// </summary>
        private void AddStdQParameters(SQLiteParameterCollection p)
        {
            p.Add("QUESTION", DbType.String);
            p.Add("ANSWER1", DbType.String);
            p.Add("ANSWER2", DbType.String);
            p.Add("ANSWER3", DbType.String);
            p.Add("ANSWER4", DbType.String);
            p.Add("CORRECT", DbType.Byte);
            p.Add("Q5050", DbType.Byte);
            p.Add("POINTS", DbType.Byte);
            p.Add("IMAGE", DbType.String);
        }

        public SQLiteCommand DeleteQuestion
        {
            get
            {
                if (mdelQ == null)
                    try
                    {
                        // Takes a single ID parameter and removes at most the one question with
                        // that key.
                        cmd = new SQLiteCommand("DELETE FROM QUESTIONS WHERE ID=?", db);
                        cmd.Parameters.Add("ID", DbType.Int32);
                        mdelQ = cmd;
                    }
                    catch { }
                return mdelQ;
            }
        }

        public SQLiteCommand Scripts
        {
            get
            {
                if (mS == null)
                    try
                    {
                        mS = new SQLiteCommand("SELECT * FROM SCRIPTS", db);
                    }
                    catch { }
                return mS;
            }
        }

        public SQLiteCommand InsertQuiz
        {
            get
            {
                if (minsQz == null)
                    try
                    {
                        // Each QUIZ row links one quiz ID to one question QID at position ORD. A
                        // quiz with three questions therefore takes three inserts that share ID
                        // and differ in ORD.
                        cmd = new SQLiteCommand("INSERT INTO QUIZ (ID, ORD, QID) VALUES (?,?,?)", db);
                        cmd.Parameters.Add("ID", DbType.Int32);
                        cmd.Parameters.Add("ORD", DbType.Int32);
                        cmd.Parameters.Add("QID", DbType.Int32);
                        minsQz = cmd;
                    }
                    catch { }
                return minsQz;
            }
        }

        public SQLiteCommand InsertScript
        {
            get
            {
                if (minsS == null)
                    try
                    {
                        // As with questions, ID is the first placeholder, so it is added before
                        // the four shared script parameters.
                        cmd = new SQLiteCommand("INSERT INTO SCRIPTS (ID, QUIZID,TITLE,IMAGE,COLOR) VALUES (?,?,?,?,?)", db);
                        cmd.Parameters.Add("ID", DbType.Int32);
                        AddStdSParameters(cmd.Parameters);
                        minsS = cmd;
                    }
                    catch { }
                return minsS;
            }
        }

        /// <summary>
        /// Adds the four script columns in the order QUIZID, TITLE, IMAGE, COLOR, which must match
        /// the column list in InsertScript.
        /// </summary>
        private void AddStdSParameters(SQLiteParameterCollection p)
        {
            p.Add("QUIZID", DbType.Int32);
            p.Add("TITLE", DbType.String);
            p.Add("IMAGE", DbType.String);
            p.Add("COLOR", DbType.Int32);
        }

        public SQLiteCommand DeleteQuiz
        {
            get
            {
                if (mdelQz == null)
                    try
                    {
                        // This removes every QUIZ row with the given ID, which is every question
                        // link of one quiz, but it leaves the questions themselves in place.
                        cmd = new SQLiteCommand("DELETE FROM QUIZ WHERE ID=?", db);
                        cmd.Parameters.Add("ID", DbType.Int32);
                        mdelQz = cmd;
                    }
                    catch { }
                return mdelQz;
            }
        }

        public SQLiteCommand DeleteScript
        {
            get
            {
                if (mdelS == null)
                    try
                    {
                        cmd = new SQLiteCommand("DELETE FROM SCRIPTS WHERE ID=?", db);
                        cmd.Parameters.Add("ID", DbType.Int32);
                        mdelS = cmd;
                    }
                    catch { }
                return mdelS;
            }
        }

        public SQLiteCommand ScriptQuestions
        {
            get
            {
                // This getter has no try, so an error while building the command reaches the
                // caller. Because WHERE fixes ID, the ORDER BY in effect sorts the rows by ORD.
                if (mSQ == null)
                {
                    cmd = new SQLiteCommand("SELECT * FROM QUIZ WHERE ID=? ORDER BY ID,ORD", db);
                    cmd.Parameters.Add("ID", DbType.Int32);
                    mSQ = cmd;
                }
                return mSQ;
            }
        }

        public SQLiteCommand ScriptFullQuestions
        {
            get
            {
                if (mSFQ == null)
                {
                    // The LEFT JOIN keeps every QUIZ row. If QID points to a missing question, the
                    // row still appears with all QUESTIONS columns NULL, so the result has one row
                    // per link, in ORD order.
                    cmd = new SQLiteCommand("SELECT QUESTIONS.* FROM QUIZ LEFT JOIN QUESTIONS ON QID=QUESTIONS.ID WHERE QUIZ.ID=? ORDER BY QUIZ.ID,ORD", db);
                    cmd.Parameters.Add("ID", DbType.Int32);
                    mSFQ = cmd;
                }
                return mSFQ;
            }
        }
    }
}
