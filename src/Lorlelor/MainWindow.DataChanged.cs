using System.Windows;

namespace Lorlelor
{
    public partial class MainWindow : Window
    {
        //do scene data changed
        #region Scene, text & shape data changes
        private void OnShowTextChanged(object sender, RoutedEventArgs e)
        {
            // Every edit from the scene, text and shape panels only raises the shared
            // unsaved-changes flag. Nothing here clears it, so it stays set until some other code
            // resets it.
            mblnDataChanged = true;
        }

        private void OnShowShapeChanged(object sender, RoutedEventArgs e)
        {
            mblnDataChanged = true;
        }

        private void OnShowSceneChanged(object sender, RoutedEventArgs e)
        {
            mblnDataChanged = true;
        }
        #endregion

        //do customer data changed
        #region Customer data changes
        private void OnCustomerGroupChanged(object sender, RoutedEventArgs e)
        {
            mblnDataChanged = true;
        }
        #endregion

        //do datablock data changed
        #region Data block data changes
        private void OnDataBlockChanged(object sender, RoutedEventArgs e)
        {
            mblnDataChanged = true;
        }

        /// <summary>
        /// Block and column edits set the same flag, so the window cannot tell which of the two
        /// panels changed.
        /// </summary>
        private void OnDataBlockColumnChanged(object sender, RoutedEventArgs e)
        {
            mblnDataChanged = true;
        }
        #endregion
        //do house data changed
        #region House data changes
        private void OnHouseGroupChanged(object sender, RoutedEventArgs e)
        {
            mblnDataChanged = true;
        }

        /// <summary>
        /// These three handlers serve the scene page's shape, data block and scene panels. Like the
        /// rest, they only mark the window as having unsaved edits.
        /// </summary>
        private void OnSceneShapeChanged(object sender, RoutedEventArgs e)
        {
            mblnDataChanged = true;
        }

        private void OnSceneDataBlockChanged(object sender, RoutedEventArgs e)
        {
            mblnDataChanged = true;
        }

        private void OnSceneChanged(object sender, RoutedEventArgs e)
        {
            mblnDataChanged = true;
        }
        #endregion
        //do rule data changed
        #region Rule data changes
        private void OnRuleChanged(object sender, RoutedEventArgs e)
        {
            mblnDataChanged = true;
        }
        #endregion

        //for print data handlers
        #region Print setting data changes
        private void OnPrintTemplateChanged(object sender, RoutedEventArgs e)
        {
            mblnDataChanged = true;
        }
        #endregion
    }
}
