/*
 * Builds an edit window in code, with controls of several kinds: a DotNetBar button, a link label,
 * a panel nesting a group box that holds another button, a DotNetBar tab control with its panel, a
 * PanelEx and a DevExpress grid. All of them are created in the constructor, so they are already
 * in place by the time the form loads.
 */
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using LorriNo;

namespace Examples
{
    /// <summary>
    /// An edit window as the library's users write one: FormEditBase themes it on load.
    /// </summary>
    public class ThemedForm : FormEditBase
    {
        public ThemedForm()
        {
            Text = "Themed edit window";
            ClientSize = new Size(420, 300);
            // Sits at the lower right of the 420×300 client area: 300+100 = 400 across and 255+30
            // = 285 down.
            ButtonX save = new ButtonX { Name = "save", Text = "Save", Location = new Point(300, 255), Size = new Size(100, 30) };
            LinkLabel link = new LinkLabel { Name = "link", Text = "More settings", Location = new Point(12, 262), AutoSize = true };
            Panel panel = new Panel { Name = "panel", Location = new Point(12, 12), Size = new Size(190, 110) };
            // Its location is relative to the panel; at 5,5 with size 180×100 it fits inside
            // 190×110.
            GroupBox group = new GroupBox { Name = "group", Text = "Door", Location = new Point(5, 5), Size = new Size(180, 100) };
            group.Controls.Add(new ButtonX { Name = "open", Text = "Open door", Location = new Point(20, 40), Size = new Size(120, 30) });
            panel.Controls.Add(group);
            // The name is fully qualified because both imported namespaces declare a TabControl,
            // and a bare name would be ambiguous.
            DevComponents.DotNetBar.TabControl tabs = new DevComponents.DotNetBar.TabControl { Name = "tabs", Text = "General", Location = new Point(215, 12), Size = new Size(190, 110) };
            // Placed below the tab strip: 1+188 = 189 and 23+86 = 109, which fit inside the
            // 190×110 control.
            TabControlPanel tabPanel = new TabControlPanel { Name = "tabPanel", Location = new Point(1, 23), Size = new Size(188, 86) };
            tabs.Controls.Add(tabPanel);
            PanelEx panelEx = new PanelEx { Name = "panelEx", Location = new Point(12, 130), Size = new Size(190, 110) };
            DevExpress.XtraGrid.GridControl grid = new DevExpress.XtraGrid.GridControl { Name = "grid", Location = new Point(215, 130), Size = new Size(190, 110) };
            // Only top-level controls are added here; the nested group, its button and the tab
            // panel reach the form through their parents.
            Controls.AddRange(new Control[] { save, link, panel, tabs, panelEx, grid });
        }
    }
}
