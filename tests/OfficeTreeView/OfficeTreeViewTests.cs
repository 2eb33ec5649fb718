/*
 * Builds a one-level tree and checks that SortByType puts the SortGroup 1 node ahead of the group
 * 2 nodes, then orders nodes of equal group by their text.
 */
using System.Linq;
using System.Windows.Forms;
using BRINENOR.EngineComponents.OfficeTreeView;
using Xunit;

namespace Tests.OfficeTreeView
{
    public class OfficeTreeViewTests
    {
        [Fact]
        public void SortByType_orders_every_level_by_sort_group_then_text()
        {
            var tree = new BRINENOR.EngineComponents.OfficeTreeView.OfficeTreeView();
            var root = new OfficeNode { Text = "Videos" };
            tree.Nodes.Add(root);
            root.Nodes.Add(new OfficeNode { Text = "b.mp4", SortGroup = 2 });
            root.Nodes.Add(new OfficeNode { Text = "Zoo", SortGroup = 1 });
            root.Nodes.Add(new OfficeNode { Text = "a.mp4", SortGroup = 2 });

            tree.SortByType();

            Assert.Equal(new[] { "Zoo", "a.mp4", "b.mp4" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
        }
    }
}
