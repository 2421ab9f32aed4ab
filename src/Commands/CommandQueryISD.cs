/*
 * Searches the NITF metadata tree for a user pattern. Execute takes an object[] holding the
 * TreeView and the pattern text and walks the collections, data segments, TREs and fields of the
 * view models bound to the tree. It tests each tag, name and value as a case-insensitive regex and
 * appends every matching field, with its TreeViewItem, to the view model's Matches. While a search
 * runs, the query command is switched off and navigation is disabled; afterwards, if anything
 * matched, next and clear are enabled and the first match is selected. ExecuteAsynk and
 * ExecuteAsync run the same search through other entry points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using System.Threading;
using System.Threading.Tasks;

namespace ESRI.SensorModel.CSM.ViewModel.Commands
{
    public class CommandQueryISD
    {
        /// <summary>
        /// Each entry point sets this before the walk, because ProcessDataField needs the tree to
        /// locate a field's TreeViewItem.
        /// </summary>
        private TreeView m_treeview { get; set; }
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
        /// <summary>
        /// Starts true; ChangeCanExecute(object) toggles it rather than setting it.
        /// </summary>
        private bool canExecute = true;

        /// <summary>
        /// How long one pattern may run against one tag or value before the search gives up.
        /// </summary>
        private static readonly TimeSpan MatchTimeout = TimeSpan.FromSeconds(1);
        
        private ICommand QueryISDCmd { get; set; }
        public ICommand QueryISDCommand
        {
            get
            {
                return QueryISDCmd;
            }
            set
            {
                QueryISDCmd = value;
            }
        }

        private ISDQueryViewModel CSView { get; set; }
        public CommandQueryISD(ISDQueryViewModel csView)
        {
            CSView = csView;
            QueryISDCommand = new RelayCommand(Execute, param => canExecute);
        }

        /// <summary>
        /// Runs work on the thread pool and, once it finishes, calls
        /// CommandManager.InvalidateRequerySuggested so WPF asks every command for its CanExecute
        /// again.
        /// </summary>
        protected async Task RunTask(Action work)
        {
            await Task.Run(() => work());
            CommandManager.InvalidateRequerySuggested();
        }

        public void Execute(object obj)
        {
            try
            {
                if (!(obj is object[]))
                    return;

                object[] args = obj as object[];
                // Anything but exactly a TreeView followed by a non-blank string ends the call
                // here; the finally block then finds the command still enabled and leaves it
                // alone.
                if (args.Length != 2 || !(args[0] is TreeView) || !(args[1] is string) || string.IsNullOrEmpty((args[1] as string).Trim()))
                    return;

                m_treeview = args[0] as TreeView;
                string expr = (args[1] as string);

                // IsPreviousQuery stores the first query while none is stored and compares later
                // ones against it ignoring case. Repeating that text, for example "ABC" after
                // "abc", skips the search and keeps the existing matches; a differing query runs
                // but does not replace the stored text.
                if (!CSView.IsPreviousQuery(expr))
                {
                    CSView.Matches = new List<KeyValuePair<TreeViewItem, object>>();
                    // The argument is ignored: ChangeCanExecute(object) flips the flag, so this
                    // turns an enabled query command off.
                    CSView.QueryISD.ChangeCanExecute(false);
                    CSView.MoveToMatchPrev.ChangeCanExecute(false);
                    CSView.MoveToMatchNext.ChangeCanExecute(false);
                    CSView.ClearAllMatches.ChangeCanExecute(false);
                    CSView.ResetPosition();
                    ProcessTree(m_treeview, expr);
                    if (CSView.Matches.Count > 0)
                    {
                        CSView.MoveToMatchNext.ChangeCanExecute(true);
                        CSView.ClearAllMatches.ChangeCanExecute(true);
                        KeyValuePair<TreeViewItem, object> first = CSView.Matches.First();
                        first.Key.IsSelected = true;
                        CSView.Matches.First().Key.BringIntoView();
                    }
                }
            }
            catch (Exception e) when (e is ArgumentException || e is RegexMatchTimeoutException)
            {
                // An invalid pattern, or one that runs past MatchTimeout, ends the search with the
                // matches found so far.
            }
            finally
            {
                // The flag is flipped back only if the search block turned it off; an
                // unconditional toggle would disable the command after a skipped or rejected
                // query.
                if (!CSView.QueryISD.CanExecute)
                {
                    CSView.QueryISD.ChangeCanExecute(true);
                    // When no query is stored it stays unset; otherwise this call only compares
                    // the stored text against null and changes nothing.
                    CSView.IsPreviousQuery(null);
                }
                    
            }
        }
        /// <summary>
        /// Unlike Execute, this skips the previous-query check. The body is queued to the calling
        /// thread, which owns the TreeView, and any exception it throws is discarded by the empty
        /// catch.
        /// </summary>
        public async void ExecuteAsynk(object obj)
        {
            // This setup runs before the parameter is checked, so an invalid parameter still
            // leaves an empty match list and disabled navigation.
            CSView.Matches = new List<KeyValuePair<TreeViewItem, object>>();
            CSView.QueryISD.ChangeCanExecute(false);
            // CSView.QueryISD.CSView is the view model QueryISD was built with; for the instance
            // ISDQueryViewModel creates, that is CSView itself.
            CSView.QueryISD.CSView.MoveToMatchPrev.ChangeCanExecute(false);
            CSView.MoveToMatchNext.ChangeCanExecute(false);
            CSView.ClearAllMatches.ChangeCanExecute(false);
            CSView.ResetPosition();
            await Task.Factory.StartNew(() =>
            {
                try
                {
                    if (!(obj is object[]))
                        return;

                    object[] args = obj as object[];
                    if (args.Length != 2 || !(args[0] is TreeView) || !(args[1] is string) || string.IsNullOrEmpty((args[1] as string).Trim()))
                        return;

                    m_treeview = args[0] as TreeView;
                    string expr = (args[1] as string);

                    ProcessTree(m_treeview, expr);
                    if (CSView.Matches.Count > 0)
                    {
                        CSView.MoveToMatchNext.ChangeCanExecute(true);
                        CSView.ClearAllMatches.ChangeCanExecute(true);
                        KeyValuePair<TreeViewItem, object> first = CSView.Matches.First();
                        first.Key.IsSelected = true;
                        CSView.Matches.First().Key.BringIntoView();
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Runs whether the body returned, matched or threw, flipping the query command
                    // back on after the toggle made before the task.
                    CSView.QueryISD.ChangeCanExecute(true);
                }
            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Runs the search synchronously on the caller's thread and returns an already completed
        /// task whose result is the Matches list. It returns null when the parameter is rejected or
        /// the search throws, and in every case the finally block flips the query command back.
        /// </summary>
        public Task<object> ExecuteAsync(object obj)
        {
            try
            {
                TaskCompletionSource<object> taskCompletion = new TaskCompletionSource<object>();
                CSView.Matches = new List<KeyValuePair<TreeViewItem, object>>();
                CSView.QueryISD.ChangeCanExecute(false);
                CSView.QueryISD.CSView.MoveToMatchPrev.ChangeCanExecute(false);
                CSView.MoveToMatchNext.ChangeCanExecute(false);
                CSView.ClearAllMatches.ChangeCanExecute(false);
                CSView.ResetPosition();

                if (!(obj is object[]))
                    return null;

                object[] args = obj as object[];
                if (args.Length != 2 || !(args[0] is TreeView) || !(args[1] is string) || string.IsNullOrEmpty((args[1] as string).Trim()))
                    return null;

                m_treeview = args[0] as TreeView;
                string expr = (args[1] as string);

                ProcessTree(m_treeview, expr);
                if (CSView.Matches.Count > 0)
                {
                    CSView.MoveToMatchNext.ChangeCanExecute(true);
                    CSView.ClearAllMatches.ChangeCanExecute(true);
                    KeyValuePair<TreeViewItem, object> first = CSView.Matches.First();
                    first.Key.IsSelected = true;
                    CSView.Matches.First().Key.BringIntoView();
                }

                taskCompletion.SetResult(CSView.Matches);
                return taskCompletion.Task;

            }
            catch (Exception)
            {
            }
            finally
            {
                CSView.QueryISD.ChangeCanExecute(true);
            }
            return null;
        }

        private void ProcessTree(TreeView view, string expression)
        {
            // Only top-level items of type ISDViewModelNITFCollection are searched; other items in
            // the TreeView are skipped.
            var collections = view.Items.OfType<ISDViewModelNITFCollection>();
            foreach (var col in collections)
                ProcessNITF(col, ref expression);
            
            
        }

        private void ProcessNITF(ISDViewModelNITFCollection collection, ref string expression)
        {
            // Segments are either single data segments or collections of them; any other segment
            // type is skipped.
            foreach (var ndvm in collection.ISDNITFViewModels)
                foreach (INITFStdDataSegmentViewModel ssvm in ndvm.StdDataSegmentViewModels)
                    if (ssvm is NITFStdDataSegmentViewModel)
                        ProcessDataSegment(ssvm as NITFStdDataSegmentViewModel, ref expression);
                    else if (ssvm is NITFStdDataSegmentViewModelCollection)
                        ProcessDataSegment(ssvm as NITFStdDataSegmentViewModelCollection, ref expression);
        }
        private void ProcessDataSegment(NITFStdDataSegmentViewModelCollection collection, ref string expression)
        {
            var datasegments = collection.NITFStdDataSegmentViewModels.OfType<NITFStdDataSegmentViewModel>();
            foreach (var dsvm in datasegments)
                ProcessDataSegment(dsvm, ref expression);
        }
        private void ProcessDataSegment(NITFStdDataSegmentViewModel segment, ref string expression)
        {
            if (segment == null)
                return;

            // Fields are searched before TREs, so a segment's own field matches come before its
            // TRE field matches in Matches.
            var fields = segment.NITFDataFieldViewModels.OfType<NITFDataFieldViewModel>();
            foreach (var ndfvm in fields)
                ProcessDataField(ndfvm, ref expression);

            // A segment without a TRE list still has its own fields searched above.
            if (segment.TREDataFieldViewModels == null)
                return;

            foreach (var tvm in segment.TREDataFieldViewModels)
                if (tvm is TREViewModel)
                    ProcessTRE(tvm as TREViewModel, ref expression);
                else if (tvm is TREViewModelCollection)
                    ProcessTRE(tvm as TREViewModelCollection, ref expression);
        }
      
        private void ProcessTRE(TREViewModelCollection tres, ref string expression)
        {
            var trevms = tres.TREViewModels.OfType<TREViewModel>();
            foreach (var trevm in trevms)
                ProcessTRE(trevm, ref expression);
        }
        private void ProcessTRE(TREViewModel tre, ref string expression)
        {
            // The user text is treated as a regular expression, not a literal. An invalid pattern
            // makes Regex.IsMatch throw ArgumentException, and one that runs past MatchTimeout
            // throws RegexMatchTimeoutException. A TRE only gets its IsMatch flag set and is never
            // added to Matches; only its fields can be added.
            tre.IsMatch = Regex.IsMatch(tre.TreCERETAG, expression, RegexOptions.IgnoreCase, MatchTimeout) ||
                Regex.IsMatch(tre.TreName, expression, RegexOptions.IgnoreCase, MatchTimeout);
            // The fields are searched even when the TRE itself did not match.
            var fields = tre.DataFieldViewModels.OfType<NITFDataFieldViewModel>();
            foreach (var dfvm in fields)
                ProcessDataField(dfvm, ref expression);
        }
        private void ProcessDataField(DataFieldViewModelCollection fields, ref string expression)
        {
            var dfs = fields.DataFieldViewModels.OfType<NITFDataFieldViewModel>();
            foreach (var nfvm in dfs)
                ProcessDataField(nfvm, ref expression);
        }
        private void ProcessDataField(NITFDataFieldViewModel field, ref string expression)
        {
            // MatchText is set on every visited field, whether it matches or not.
            field.MatchText = expression;
            // Index 0 records the tag match and index 1 the value match, so a field whose value
            // alone matches gets { false, true }. A null tag or value makes Regex.IsMatch throw
            // ArgumentNullException, which the filter in Execute catches as an ArgumentException.
            bool[] Ismatch = new bool[]{ Regex.IsMatch(field.FieldTag, expression, RegexOptions.IgnoreCase, MatchTimeout),
                Regex.IsMatch(field.FieldValue,expression,RegexOptions.IgnoreCase, MatchTimeout) };

            field.IsMatch = Ismatch;

            // GetTreeViewItem expands and realizes tree nodes as it searches and returns null if
            // no container is bound to the field. The pair is added either way, and
            // CommandMoveToMatch checks Key for null before using it.
            if (Ismatch.Contains(true))
                CSView.Matches.Add(new KeyValuePair<TreeViewItem, object>(CSView.GetTreeViewItem(m_treeview, field), field));
        }
        private void ProcessTFRD() {  }

        public void ChangeCanExecute(object obj)
        {
            // The argument is ignored and the flag is flipped, so an off call must be paired with
            // an on call; ChangeCanExecute(false) on a disabled command enables it.
            canExecute = !canExecute;
        }

    }
}
