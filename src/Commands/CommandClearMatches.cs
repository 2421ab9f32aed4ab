/*
 * Resets a search: the command clears the search TextBox, blanks the MatchText of every matched
 * field view model, replaces the view model's match list with an empty one, disables the clear,
 * next and previous commands and puts the position back at zero. Whether it is enabled is a plain
 * flag that the owning view model switches through ChangeCanExecute.
 */
using System;
using System.Windows.Input;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ESRI.SensorModel.CSM.ViewModel.Commands
{
    public class CommandClearMatches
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
        private ICommand ClearMatchesCmd { get; set; }
        public ICommand ClearMatchesCommand
        {
            get
            {
                return ClearMatchesCmd;
            }
            set
            {
                ClearMatchesCmd = value;
            }
        }
        private ISDQueryViewModel CSView { get; set; }
        public CommandClearMatches(ISDQueryViewModel csView)
        {
            CSView = csView;
            // The predicate reads the canExecute field on each call, so ChangeCanExecute takes
            // effect the next time WPF asks.
            ClearMatchesCommand = new RelayCommand(Execute, param => canExecute);
        }

        public void ChangeCanExecute(bool isEnabled)
        {
            canExecute = isEnabled;
        }
        public void Execute(object obj)
        {
            // Any other parameter, including null, makes the command do nothing.
            if (obj is TextBox)
            {
                (obj as TextBox).Clear();

                foreach (KeyValuePair<TreeViewItem, object> match in CSView.Matches)
                {
                    // Only MatchText is blanked; the IsMatch flags set by the search are left as
                    // they are, and a value of neither type is left untouched.
                    if (match.Value is NITFDataFieldViewModel)
                    {
                        (match.Value as NITFDataFieldViewModel).MatchText = String.Empty;
                    }
                    else if (match.Value is DataFieldViewModel)
                    {
                        (match.Value as DataFieldViewModel).MatchText = String.Empty;
                    }
                }
                CSView.Matches = new List<KeyValuePair<TreeViewItem, object>>();
                CSView.ClearAllMatches.ChangeCanExecute(false);
                CSView.MoveToMatchNext.ChangeCanExecute(false);
                CSView.MoveToMatchPrev.ChangeCanExecute(false);
                CSView.ResetPosition();
            }
        }
    }
}
