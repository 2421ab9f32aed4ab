/*
 * Steps the selection through the match list held by ISDQueryViewModel. The int parameter is added
 * to the current position, and the result is clamped to the first or last match. The previous and
 * next commands are enabled or disabled to suit the new position, and the matched TreeViewItem is
 * then selected and scrolled into view. The same class serves both directions; the view model
 * holds one instance for next and one for previous.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ESRI.SensorModel.CSM.ViewModel.Commands
{
    public class CommandMoveToMatch
    {
        public bool CanExecute
        {
            get
            {
                return canExecute;
            }
            set
            {
                if (canExecute == value)
                    return;

                canExecute = value;
            }
        }
        private bool canExecute = false;
        private ICommand MoveToMatchCmd { get; set; }
        public ICommand MoveToMatchCommand
        {
            get
            {
                return MoveToMatchCmd;
            }
            set
            {
                MoveToMatchCmd = value;
            }
        }
        private ISDQueryViewModel CSView { get; set; }
        public CommandMoveToMatch(ISDQueryViewModel csView)
        {
            CSView = csView;
            MoveToMatchCommand = new RelayCommand(Execute, param => canExecute); 
        }

        public void ChangeCanExecute(bool isEnabled)
        {
            if (canExecute == isEnabled)
                return;

            canExecute = isEnabled;
        }

        public void Execute(object obj)
        {
            if (CSView.Matches == null || CSView.Matches.Count == 0)
                return;

            // Only a boxed int is accepted. A string such as "1" is rejected here.
            if (!(obj is int))
                return;

            int step = (int)obj;
            int next = CSView.CurrentPosition + step;

            // With five matches at position 3 and step 1, next is 4, which is not below Count - 1,
            // so the last branch sets position 4 and disables next; from position 1 with step -1,
            // next is 0, so this branch resets to 0 and disables previous.
            if (next <= 0 && CSView.Matches.Count > 0)
            {
                CSView.MoveToMatchPrev.ChangeCanExecute(false);
                CSView.MoveToMatchNext.ChangeCanExecute(true);
                CSView.ResetPosition(false);
            }
            else if (next > 0 && next < CSView.Matches.Count - 1)
            {
                CSView.MoveToMatchPrev.ChangeCanExecute(true);
                CSView.MoveToMatchNext.ChangeCanExecute(true);
                CSView.ChangePosition(step);
            }
            else
            {
                CSView.MoveToMatchPrev.ChangeCanExecute(true);
                CSView.MoveToMatchNext.ChangeCanExecute(false);
                CSView.ResetPosition(true);
            }
            // Each branch leaves CurrentPosition within 0 to Count - 1, and Count is known to be
            // positive here, so this index is in range.
            var currentitem = CSView.Matches[CSView.CurrentPosition];
            if (currentitem.Key != null)
            {
                // for auto moving
                CSView.Matches[CSView.CurrentPosition].Key.BringIntoView();
                CSView.Matches[CSView.CurrentPosition].Key.IsSelected = true;
            }
        }

    }
}
