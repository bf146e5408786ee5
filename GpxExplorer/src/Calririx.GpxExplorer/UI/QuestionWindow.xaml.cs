/*
 * Modal prompt that shows a question and the given answers, then reports the ID of the chosen
 * answer through Result.
 */
using System;
using System.Collections.Generic;
using Calririx.GpxExplorer.UI;
using System.Windows;
using System.Windows.Controls;

namespace Calririx.GpxExplorer.UI
{
    /// <summary>
    /// Interaction logic for QuestionWindow.xaml
    /// </summary>
    public partial class QuestionWindow
    {
        Question question;
        IEnumerable<Answer> answers;
        Object result;

        public QuestionWindow(Question question, IEnumerable<Answer> answers)
        {
            InitializeComponent();

            this.question = question;
            this.answers = answers;

            this.Loaded += QuestionWindow_Loaded;
        }

        void QuestionWindow_Loaded(Object sender, RoutedEventArgs e)
        {
            questionTxbl.DataContext = question;
            // The answers sequence is handed to the items control as is, so a lazy sequence is
            // enumerated by the binding.
            answersIc.DataContext = answers;
        }

        void ButtonClicked(Object sender, RoutedEventArgs e)
        {
            // The clicked button's DataContext is cast to Answer. Result stays null if the window
            // closes without a click.
            this.result = ((e.Source as Button).DataContext as Answer).ID;

            this.DialogResult = true;
        }

        public Object Result
        {
            get
            {
                return result;
            }
        }
    }
}
