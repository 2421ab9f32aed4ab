/*
 * Makes the protected BringIndexIntoView public so GetTreeViewItem can realize a container by its
 * index.
 */
using System.Windows.Controls;

namespace ESRI.SensorModel.CSM.ViewModel
{
    public class MyVirtualizingStackPanel : VirtualizingStackPanel
    {
        public void BringIntoView(int index)
        {
            this.BringIndexIntoView(index);
        }
    }
}
