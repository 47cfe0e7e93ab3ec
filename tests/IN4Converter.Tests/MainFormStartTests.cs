/*
 * Opens the main window through MainFormDriver.Run and, inside its callback, checks that the
 * window is shown and that its named controls exist: three tab pages with tabPage3 last, the files
 * tree, three error grids each with a main view, and a status strip of nonzero height.
 */
using System.Windows.Forms;
using Xunit;

namespace IN4Converter.Tests
{
    public class MainFormStartTests
    {
        [Fact]
        public void MainWindow_OpensWithItsTabsGridsAndStatusBars_AndClosesCleanly()
        {
            MainFormDriver.Run(driver =>
            {
                Assert.True(driver.Form.Visible);
                TabControl tabs = driver.Get<TabControl>("tabControl");
                Assert.Equal(3, tabs.TabPages.Count);
                Assert.Same(driver.Get<TabPage>("tabPage3"), tabs.TabPages[2]);
                Assert.NotNull(driver.Get<TreeView>("treeViewFiles"));
                Assert.NotNull(driver.Get<DevExpress.XtraGrid.GridControl>("gridControlIn4Errors").MainView);
                Assert.NotNull(driver.Get<DevExpress.XtraGrid.GridControl>("gridControlXmlErrors").MainView);
                Assert.NotNull(driver.Get<DevExpress.XtraGrid.GridControl>("gridControlGeometryErrors").MainView);
                Assert.True(driver.Get<StatusStrip>("statusStripIn4").Height > 0);
            });
        }
    }
}
