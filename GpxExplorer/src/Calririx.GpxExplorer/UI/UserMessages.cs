/*
 * Helpers for user prompts. ShowError shows a plain message box, and Question builds a
 * QuestionWindow whose answers carry their position as ID.
 */
using System;
using System.Linq;
using Calririx.GpxExplorer.UI;
using System.Windows;

namespace Calririx.GpxExplorer.UI
{
    public static class UserMessages
    {
        public static void ShowError(string message)
        {
            MessageBox.Show(message);
        }

        public static int? Question(string question, params string[] answers)
        {
            var win = new QuestionWindow(
                new Question()
                {
                    Text = question
                },
                answers.Select((a, i) => new Answer(i) { Text = a })
            );

            // For example, Question("Save?", "Yes", "No") returns 0 for Yes and 1 for No. Closing
            // the window without choosing leaves Result null, so null is returned.
            if (!win.ShowDialog().HasValue) return null;
            if (!(win.Result is int)) return null;

            return (int)win.Result;
        }
    }

    public class Question
    {
        public Question()
        {

        }

        public String Text
        {
            get;
            set;
        }
    }

    public class Answer
    {
        public Answer(Object id)
        {
            this.ID = id;
        }

        public String Text
        {
            get;
            set;
        }

        public Object ID
        {
            get;
            private set;
        }
    }
}
