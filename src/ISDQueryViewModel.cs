/*
 * Holds the search state behind the NITF metadata tree: the match list, the current position
 * within it, the first query text and the four commands. The commands are created with a reference
 * back to this object and read and change that state through its public members. Matches pairs
 * each matched field view model with the TreeViewItem that GetTreeViewItem finds for it by walking
 * and expanding the WPF tree so containers are realized under virtualization. Only some properties
 * raise change notifications through INotifyPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Media;
using ESRI.SensorModel.CSM.ViewModel.Commands;

namespace ESRI.SensorModel.CSM.ViewModel
{
    public class ISDQueryViewModel : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        private string m_queryExpression;
        private TreeView m_isdNITFMetadataTreeView;
        private List<KeyValuePair<TreeViewItem, object>> m_matches = new List<KeyValuePair<TreeViewItem, object>>();
        /// <summary>
        /// This is -1 until the first ResetPosition; ResetPosition(true) on an empty list also
        /// yields -1.
        /// </summary>
        private int m_currentPosition = -1;
        private bool m_showLabel;

        public ISDQueryViewModel()
        {
            QueryISD = new CommandQueryISD(this);
            // Next and previous are two instances of the same command; the direction comes from
            // the int each one is given when it runs.
            MoveToMatchNext = new CommandMoveToMatch(this);
            MoveToMatchPrev = new CommandMoveToMatch(this);
            ClearAllMatches = new CommandClearMatches(this);
        }
        public int CurrentPosition
        {
            get {return m_currentPosition;}
        }
        public bool ShowLabel
        {
            get { return m_showLabel; }
            set 
            {
                m_showLabel = value;
                NotifyPropertyChanged("ShowLabel");    
            }
        }

        public TreeView NITFTreeView
        {
            get { return m_isdNITFMetadataTreeView; }
            set
            {
                m_isdNITFMetadataTreeView = value;
                NotifyPropertyChanged("NITFTreeView");
            }
        }
        private void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            
        }
        public string QueryExpression
        {
            get { return m_queryExpression; }
            // Unlike the other setters, this raises no PropertyChanged.
            set { m_queryExpression = value; }
        }
        public string MatchLabel
        {
            // The word is pluralized by count: 0 gives "0 matches found...", 1 gives "1 match
            // found..." and 3 gives "3 matches found...".
            get { return String.Format("{0} match{1} found...", m_matches.Count, m_matches.Count != 1 ? "es" : ""); }
            // The assigned value is ignored; setting the property only tells bindings to read the
            // computed text again.
            set { NotifyPropertyChanged("MatchLabel");}

        }
        public List<KeyValuePair<TreeViewItem, object>> Matches
        {
            get { return m_matches; }
            // Replacing the list raises PropertyChanged, but adding to the list already held does
            // not.
            set { m_matches = value; NotifyPropertyChanged("Matches"); }
        }

        private string PreviousQuery { get; set; }
        public bool IsPreviousQuery(string query)
        {
            // For example, with nothing stored, "abc" is saved and false is returned; after that
            // "ABC" returns true, "def" returns false, and "abc" stays stored.
            if (String.IsNullOrEmpty(PreviousQuery))
            {
                PreviousQuery = query;
                return false;
            }

            return PreviousQuery.Equals(query, StringComparison.OrdinalIgnoreCase);
        }

        #region Commands

        public CommandQueryISD QueryISD { get; private set; }
        public CommandMoveToMatch MoveToMatchPrev { get; private set; }
        public CommandMoveToMatch MoveToMatchNext { get; private set; }
        public CommandClearMatches ClearAllMatches { get; private set; }

        public void ChangePosition(int step)
        {
            // There is no range check here; CommandMoveToMatch calls this only when the new
            // position falls strictly between the first and last match.
            m_currentPosition += step;
        }
        public void ResetPosition(bool last = false)
        {
            // With five matches, last gives 4 and otherwise 0.
            m_currentPosition = last == false ? 0 : (Matches.Count - 1);
        }
        #endregion
        public TreeViewItem GetTreeViewItem(ItemsControl container, object item)
        {
            if (container != null)
            {
                // DataContext is compared by reference, so the search ends at the container bound
                // to that exact view model object.
                if (container.DataContext == item)
                    return container as TreeViewItem;

                // Expand the current container
                if (container is TreeViewItem && !((TreeViewItem)container).IsExpanded)
                    container.SetValue(TreeViewItem.IsExpandedProperty, true);

                // Try to generate the ItemsPresenter and the ItemsPanel.
                // by calling ApplyTemplate.  Note that in the
                // virtualizing case even if the item is marked
                // expanded we still need to do this step in order to
                // regenerate the visuals because they may have been virtualized away.

                container.ApplyTemplate();
                // It looks up a template part named ItemsHost first, then falls back to a
                // depth-first search of the visual tree, forcing a layout pass if nothing is found
                // yet.
                ItemsPresenter itemsPresenter =
                    (ItemsPresenter)container.Template.FindName("ItemsHost", container);
                if (itemsPresenter != null)
                    itemsPresenter.ApplyTemplate();
                else
                {
                    itemsPresenter = FindVisualChild<ItemsPresenter>(container);
                    if (itemsPresenter == null)
                    {
                        container.UpdateLayout();
                        itemsPresenter = FindVisualChild<ItemsPresenter>(container);
                    }
                }

                // The presenter's first visual child is taken as the panel that hosts the item
                // containers.
                Panel itemsHostPanel = (Panel)VisualTreeHelper.GetChild(itemsPresenter, 0);
                // Ensure that the generator for this panel has been created.
                UIElementCollection children = itemsHostPanel.Children;

                MyVirtualizingStackPanel myVirtualizingPanel =
                itemsHostPanel as MyVirtualizingStackPanel;
                for (int i = 0, count = container.Items.Count; i < count; i++)
                {
                    TreeViewItem subContainer;
                    // With the custom virtualizing panel, BringIndexIntoView realizes the
                    // container at index i before it is asked for; otherwise the container may not
                    // exist yet and is brought into view only if it does.
                    if (myVirtualizingPanel != null)
                    {
                        myVirtualizingPanel.BringIntoView(i);
                        subContainer =
                            (TreeViewItem)container.ItemContainerGenerator.
                            ContainerFromIndex(i);
                    }
                    else
                    {
                        subContainer =
                            (TreeViewItem)container.ItemContainerGenerator.
                            ContainerFromIndex(i);

                        // Bring the item into view so
                        // that the container will be generated.
                        if (subContainer != null)
                            subContainer.BringIntoView();
                    }
                    if (subContainer != null)
                    {
                        // Search the next level for the object.
                        TreeViewItem resultContainer = GetTreeViewItem(subContainer, item);
                        // Subtrees that do not hold the item are collapsed again, so only the path
                        // to a found item stays expanded.
                        if (resultContainer != null)
                            return resultContainer;
                        else
                            // The object is not under this TreeViewItem
                            // so collapse it.
                            subContainer.IsExpanded = false;
                    }
                }
            }

            // This is reached when container is null or no descendant is bound to item.
            return null;
        }

        private T FindVisualChild<T>(Visual visual) where T : Visual
        {
            // Depth first: each child is tested before its own descendants, so the first match in
            // that order is returned.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
            {
                Visual child = (Visual)VisualTreeHelper.GetChild(visual, i);
                if (child != null)
                {
                    T correctlyTyped = child as T;
                    if (correctlyTyped != null)
                    {
                        return correctlyTyped;
                    }

                    T descendent = FindVisualChild<T>(child);
                    if (descendent != null)
                    {
                        return descendent;
                    }
                }
            }

            return null;
        }

    }
}
